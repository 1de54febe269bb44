// The game's own networking library (missing from the first commit): the client's connections to the login server and the game server.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace BRIVONOR
{
	/// <summary>
	/// Login opens the login-server connection (SelectServer.inst.CONNECT_HOST, LoginPort) and sends C2L_Login.
	/// A successful L2C_LoginAck gives the game server's address (hostIp, port read as unsigned) and the
	/// connectionKey; the login connection is then closed. The game-server connection is opened by the first
	/// packet sent to it (and again after it was closed or marked not Connected); its first bytes are the
	/// connectionKey. Received packets and disconnects are handed to the game on the main thread by NetworkPump.
	/// </summary>
	public class Network : Singleton<Network>
	{
		/// <summary>Port of the login server on CONNECT_HOST; a setting of the start.</summary>
		public static int LoginPort;

		/// <summary>How long the game server keeps a silent connection.</summary>
		public static TimeSpan PingCheckTime = TimeSpan.FromSeconds( 60 );

		public Action<eResultCode, string> DisconnectedCallback;

		readonly ServerConnection loginServer;
		readonly ServerConnection gameServer;
		readonly ConcurrentQueue<Action> received = new ConcurrentQueue<Action>();
		NetworkPump pump;

		IPAddress gameServerAddress;
		int gameServerPort;
		long connectionKey;

		public Network()
		{
			loginServer	= new ServerConnection( this, ServerType.LoginServer );
			gameServer	= new ServerConnection( this, ServerType.GameServer );
		}

		public ServerConnection LoginServer
		{
			get { return loginServer; }
		}

		public ServerConnection GameServer
		{
			get { return gameServer; }
		}

		public void Login( C2L_Login packet )
		{
			EnsurePump();
			Log( "send", packet );
			try
			{
				loginServer.Connect( SelectServer.inst.CONNECT_HOST, LoginPort );
				loginServer.Send( packet );
			}
			catch( Exception e ) when ( e is IOException || e is SocketException )
			{
				loginServer.Fail( e.Message );
			}
		}

		/// <summary>Sends a packet: a C2L one to the login server, any other to the game server.</summary>
		public void SendPacket( object packet )
		{
			PacketAttribute attribute = PacketCodec.GetAttribute( packet.GetType() );
			if( attribute == null )
			{
				throw new ArgumentException( packet.GetType() + " has no [Packet] attribute" );
			}
			ServerConnection connection = attribute.pidType == typeof(PID_C2L) ? loginServer : gameServer;
			EnsurePump();
			Log( "send", packet );
			try
			{
				if( connection == gameServer && !gameServer.Connected )
				{
					if( gameServerAddress == null )
					{
						throw new IOException( "No game server address: not logged in" );
					}
					gameServer.Connect( gameServerAddress, gameServerPort );
					gameServer.SendConnectionKey( connectionKey );
				}
				connection.Send( packet );
			}
			catch( Exception e ) when ( e is IOException || e is SocketException )
			{
				connection.Fail( e.Message );
			}
		}

		public void DisconnectTo( ServerType serverType )
		{
			( serverType == ServerType.LoginServer ? loginServer : gameServer ).Close();
		}

		/// <summary>Hands the packets and disconnects received so far to the game. Called by NetworkPump each frame.</summary>
		public void Pump()
		{
			Action next;
			while( received.TryDequeue( out next ) )
			{
				next();
			}
		}

		// On a connection's reader thread.
		internal void OnReceived( ServerConnection connection, object packet )
		{
			L2C_LoginAck loginAck = packet as L2C_LoginAck;
			if( loginAck != null && loginAck.return_code == 0 )
			{
				gameServerAddress	= loginAck.hostIp;
				gameServerPort		= (ushort)loginAck.port;
				connectionKey		= loginAck.connectionKey;
				// The next game-server packet connects with this key.
				gameServer.Connected	= false;
				// The login server's part is done; its SUCCESS disconnect comes before the ack.
				connection.Close();
			}
			received.Enqueue( () =>
			{
				Log( "recv", packet );
				NetworkHandler.Instance.Dispatch( packet );
			} );
		}

		// On any thread.
		internal void ReportDisconnect( eResultCode resultCode, string errorMsg )
		{
			received.Enqueue( () =>
			{
				if( DisconnectedCallback != null )
				{
					DisconnectedCallback( resultCode, errorMsg );
				}
			} );
		}

		void EnsurePump()
		{
			if( pump == null )
			{
				GameObject obj = new GameObject( "Network" );
				UnityEngine.Object.DontDestroyOnLoad( obj );
				pump = obj.AddComponent<NetworkPump>();
			}
		}

		static void Log( string direction, object packet )
		{
			PacketAttribute attribute = PacketCodec.GetAttribute( packet.GetType() );
			if( attribute != null && attribute.logType != PacketLogType.None )
			{
				Debug.Log( "Network " + direction + " " + packet.GetType().Name );
			}
		}
	}
}
