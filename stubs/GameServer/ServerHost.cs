// Stand-in for the game's servers: the login server and the game server (TCP, the game's PacketCodec) and the CDN (HTTP), on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BRIVONOR;

namespace GameServerStandIn
{
	public class ServerHost : IDisposable
	{
		public static string DefaultDataDir
		{
			get { return Path.Combine(AppContext.BaseDirectory, "data"); }
		}

		public static string DefaultCdnDir
		{
			get { return Path.Combine(AppContext.BaseDirectory, "cdn"); }
		}

		readonly string dataDir;
		readonly string cdnDir;
		readonly int[] askedPorts;
		readonly List<TcpClient> clients = new List<TcpClient>();
		TcpListener loginListener;
		TcpListener gameListener;
		CdnServer cdn;
		volatile bool stopped;

		/// <summary>Where the server writes what it does (default: the console).</summary>
		public TextWriter Log { get; set; }

		/// <summary>The accounts and answers; set by Start.</summary>
		public GameLogic Logic { get; private set; }

		/// <summary>The file the accounts are kept in between runs (set before Start; null: in memory only).</summary>
		public string StateFile { get; set; }

		public int LoginPort { get; private set; }
		public int GamePort { get; private set; }
		public int CdnPort { get; private set; }

		public string CdnUrl
		{
			get { return "http://127.0.0.1:" + CdnPort + "/"; }
		}

		/// <summary>Ports of 0 take a free port.</summary>
		public ServerHost(string dataDir, string cdnDir, int loginPort = 0, int gamePort = 0, int cdnPort = 0)
		{
			this.dataDir	= dataDir;
			this.cdnDir		= cdnDir;
			askedPorts		= new int[] { loginPort, gamePort, cdnPort };
			Log				= Console.Out;
		}

		/// <summary>Reads the data files, makes the CDN's generated files (songs, blank assets) and starts listening.</summary>
		public void Start()
		{
			Log = TextWriter.Synchronized(Log ?? TextWriter.Null);
			GameData data = GameData.Load(dataDir);
			CdnFiles.Make(data, dataDir, cdnDir, Log);
			Logic = new GameLogic(data);
			if (StateFile != null)
			{
				// The phone's data folder holds the state file and the store's paid orders.
				Logic.PaidOrdersFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(StateFile)), "device-store-orders.txt");
			}
			if (StateFile != null && File.Exists(StateFile))
			{
				Logic.LoadState(StateFile);
			}

			loginListener = Listen(askedPorts[0]);
			gameListener = Listen(askedPorts[1]);
			LoginPort	= ((IPEndPoint)loginListener.LocalEndpoint).Port;
			GamePort	= ((IPEndPoint)gameListener.LocalEndpoint).Port;
			Logic.GamePort = GamePort;
			cdn = new CdnServer(cdnDir, askedPorts[2], Log);
			CdnPort = cdn.Port;
			Logic.CdnUrl = CdnUrl;
			Logic.SetNoticePictureUrls();

			StartThread("login accept", () => AcceptLoop(loginListener, ServeLogin));
			StartThread("game accept", () => AcceptLoop(gameListener, ServeGame));
			Log.WriteLine("[server] login " + LoginPort + ", game " + GamePort + ", cdn " + CdnUrl);
		}

		public void Dispose()
		{
			stopped = true;
			if (loginListener != null)
			{
				loginListener.Stop();
			}
			if (gameListener != null)
			{
				gameListener.Stop();
			}
			if (cdn != null)
			{
				cdn.Dispose();
			}
			lock (clients)
			{
				foreach (TcpClient client in clients)
				{
					client.Close();
				}
				clients.Clear();
			}
		}

		static TcpListener Listen(int port)
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			return listener;
		}

		internal static void StartThread(string name, ThreadStart run)
		{
			Thread thread = new Thread(run);
			thread.IsBackground	= true;
			thread.Name			= name;
			thread.Start();
		}

		void AcceptLoop(TcpListener listener, Action<NetworkStream> serve)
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
				client.NoDelay = true;
				lock (clients)
				{
					clients.Add(client);
				}
				StartThread("connection", () =>
				{
					try
					{
						serve(client.GetStream());
					}
					catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException || e is InvalidDataException)
					{
						if (!stopped)
						{
							Log.WriteLine("[server] connection dropped: " + e.Message);
						}
					}
					finally
					{
						client.Close();
						lock (clients)
						{
							clients.Remove(client);
						}
					}
				});
			}
		}

		// The login server: C2L_Login is answered with L2C_LoginAck; the client then closes the connection.
		void ServeLogin(NetworkStream stream)
		{
			object packet;
			while ((packet = PacketCodec.Read(stream)) != null)
			{
				C2L_Login login = packet as C2L_Login;
				if (login == null)
				{
					Log.WriteLine("[server] login server: unknown packet " + packet.GetType().Name);
					continue;
				}
				L2C_LoginAck ack = Logic.Login(login);
				Log.WriteLine("[server] login " + (string.IsNullOrEmpty(login.usn) ? login.device_serial : login.usn) + " -> user " + ack.userIndex
					+ (ack.bCreateNew ? " (new)" : " '" + ack.nickname + "'") + ", language '" + login.language + "'");
				SaveState();
				PacketCodec.Write(stream, ack);
			}
		}

		// The game server: the connection key of a login, then packets, each answered by its ack.
		void ServeGame(NetworkStream stream)
		{
			long key = PacketCodec.ReadConnectionKey(stream);
			Account account = Logic.AccountByKey(key);
			if (account == null)
			{
				Log.WriteLine("[server] game server: unknown connection key, closing");
				return;
			}
			object packet;
			while ((packet = PacketCodec.Read(stream)) != null)
			{
				if (!Logic.Handles(packet.GetType()))
				{
					Log.WriteLine("[server] game server: no answer for " + packet.GetType().Name + " (user " + account.userIndex + ")");
					continue;
				}
				object ack = Logic.Handle(account, packet);
				// An answer may be several packets (an ack and what the server sends along with it).
				object[] answers = ack as object[] ?? new object[] { ack };
				Log.WriteLine("[server] user " + account.userIndex + ": " + packet.GetType().Name + (ack == null ? "" : " -> " + string.Join(", ", Array.ConvertAll(answers, a => a.GetType().Name))));
				SaveState();
				foreach (object answer in answers)
				{
					if (answer != null)
					{
						PacketCodec.Write(stream, answer);
					}
				}
			}
		}

		void SaveState()
		{
			if (StateFile != null)
			{
				Logic.SaveState(StateFile);
			}
		}
	}
}
