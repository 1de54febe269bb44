// Stand-in for the game's download host (CDN): a minimal HTTP/1.1 server on 127.0.0.1 that answers GET and HEAD with the files of the cdn folder.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace GameServerStandIn
{
	public class CdnServer : IDisposable
	{
		readonly string root;
		readonly TcpListener listener;
		readonly TextWriter log;
		volatile bool stopped;

		public int Port { get; private set; }

		public CdnServer(string root, int port, TextWriter log)
		{
			this.root	= Path.GetFullPath(root);
			this.log	= log;
			listener	= new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			ServerHost.StartThread("cdn accept", AcceptLoop);
		}

		public void Dispose()
		{
			stopped = true;
			listener.Stop();
		}

		void AcceptLoop()
		{
			while (!stopped)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				ServerHost.StartThread("cdn request", () =>
				{
					try
					{
						using (client)
						{
							Serve(client.GetStream());
						}
					}
					catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
					{
					}
				});
			}
		}

		// One request per connection (Connection: close).
		void Serve(NetworkStream stream)
		{
			string requestLine = ReadLine(stream);
			if (string.IsNullOrEmpty(requestLine))
			{
				return;
			}
			while (!string.IsNullOrEmpty(ReadLine(stream)))
			{
				// headers are not needed
			}
			string[] parts = requestLine.Split(' ');
			if (parts.Length < 2 || (parts[0] != "GET" && parts[0] != "HEAD"))
			{
				Answer(stream, "405 Method Not Allowed", null, false);
				return;
			}
			string path = parts[1];
			int query = path.IndexOfAny(new[] { '?', '#' });
			if (query >= 0)
			{
				path = path.Substring(0, query);
			}
			path = Uri.UnescapeDataString(path).TrimStart('/');
			string file = Path.GetFullPath(Path.Combine(root, path));
			if (!file.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(file))
			{
				log.WriteLine("[cdn] 404 /" + path);
				Answer(stream, "404 Not Found", null, parts[0] == "GET");
				return;
			}
			log.WriteLine("[cdn] 200 /" + path);
			Answer(stream, "200 OK", File.ReadAllBytes(file), parts[0] == "GET");
		}

		static void Answer(NetworkStream stream, string status, byte[] body, bool sendBody)
		{
			if (body == null)
			{
				body = Encoding.ASCII.GetBytes(status);
			}
			string head = "HTTP/1.1 " + status + "\r\nContent-Type: application/octet-stream\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
			byte[] headBytes = Encoding.ASCII.GetBytes(head);
			stream.Write(headBytes, 0, headBytes.Length);
			if (sendBody)
			{
				stream.Write(body, 0, body.Length);
			}
			stream.Flush();
		}

		// A line of the request head, without its CR LF; null at the end of the stream.
		static string ReadLine(NetworkStream stream)
		{
			StringBuilder line = new StringBuilder();
			while (true)
			{
				int b = stream.ReadByte();
				if (b < 0)
				{
					return line.Length == 0 ? null : line.ToString();
				}
				if (b == '\n')
				{
					return line.ToString().TrimEnd('\r');
				}
				line.Append((char)b);
			}
		}
	}
}
