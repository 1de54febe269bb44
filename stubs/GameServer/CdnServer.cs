// Stand-in for the game's download host (CDN): the files of the cdn folder over HTTP on 127.0.0.1, handed on to HttpListener.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace GameServerStandIn
{
	public class CdnServer : IDisposable
	{
		readonly string root;
		readonly HttpListener listener = new HttpListener();
		readonly TextWriter log;

		public int Port { get; private set; }

		public CdnServer(string root, int port, TextWriter log)
		{
			this.root	= Path.GetFullPath(root);
			this.log	= log;
			if (port == 0)
			{
				// HttpListener takes no port 0: ask the system for a free one
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Port = port;
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			ServerHost.StartThread("cdn accept", AcceptLoop);
		}

		public void Dispose()
		{
			listener.Close();
		}

		void AcceptLoop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					return;
				}
				ServerHost.StartThread("cdn request", () => Serve(context));
			}
		}

		void Serve(HttpListenerContext context)
		{
			string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
			string file = Path.GetFullPath(Path.Combine(root, path));
			HttpListenerResponse response = context.Response;
			try
			{
				if (!file.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(file))
				{
					log.WriteLine("[cdn] 404 /" + path);
					response.StatusCode = 404;
					return;
				}
				log.WriteLine("[cdn] 200 /" + path);
				byte[] body = File.ReadAllBytes(file);
				response.ContentType = "application/octet-stream";
				response.ContentLength64 = body.Length;
				response.OutputStream.Write(body, 0, body.Length);
			}
			// the host stopping in the middle of an answer disposes it
			catch (Exception e) when (e is IOException || e is HttpListenerException || e is ObjectDisposedException)
			{
			}
			finally
			{
				response.Close();
			}
		}
	}
}
