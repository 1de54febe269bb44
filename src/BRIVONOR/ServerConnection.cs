// The game's own networking library (missing from the first commit): one TCP connection to a server, its frames read on a background thread.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace BRIVONOR
{
	public class ServerConnection
	{
		public readonly ServerType serverType;

		readonly Network network;
		readonly object sync = new object();
		TcpClient client;
		NetworkStream stream;

		public ServerConnection( Network network, ServerType serverType )
		{
			this.network	= network;
			this.serverType	= serverType;
		}

		/// <summary>
		/// True from a successful connect until the connection is closed or lost. Setting it to false makes
		/// the next packet for the game server open a new connection.
		/// </summary>
		public bool Connected { get; set; }

		/// <summary>How long the server keeps a silent connection (Network.PingCheckTime).</summary>
		public TimeSpan GetPingCheckTime()
		{
			return Network.PingCheckTime;
		}

		/// <summary>Closes any earlier connection quietly, connects and starts reading. Throws SocketException.</summary>
		public void Connect( string host, int port )
		{
			TcpClient newClient = new TcpClient();
			newClient.NoDelay = true;
			newClient.Connect( host, port );
			Start( newClient );
		}

		public void Connect( IPAddress address, int port )
		{
			TcpClient newClient = new TcpClient( address.AddressFamily );
			newClient.NoDelay = true;
			newClient.Connect( address, port );
			Start( newClient );
		}

		void Start( TcpClient newClient )
		{
			TcpClient old;
			lock( sync )
			{
				old			= client;
				client		= newClient;
				stream		= newClient.GetStream();
				Connected	= true;
			}
			if( old != null )
			{
				old.Close();
			}
			Thread reader = new Thread( () => ReadLoop( newClient ) );
			reader.IsBackground	= true;
			reader.Name			= "Network " + serverType;
			reader.Start();
		}

		/// <summary>Writes one packet. Throws IOException when not connected or the write fails.</summary>
		public void Send( object packet )
		{
			lock( sync )
			{
				if( stream == null )
				{
					throw new IOException( "Not connected to the " + serverType );
				}
				PacketCodec.Write( stream, packet );
			}
		}

		public void SendConnectionKey( long connectionKey )
		{
			lock( sync )
			{
				if( stream == null )
				{
					throw new IOException( "Not connected to the " + serverType );
				}
				PacketCodec.WriteConnectionKey( stream, connectionKey );
			}
		}

		/// <summary>Closes the connection on purpose; a connection that was open is reported with SUCCESS.</summary>
		public void Close()
		{
			if( Drop( null ) )
			{
				network.ReportDisconnect( eResultCode.SUCCESS, string.Empty );
			}
		}

		/// <summary>Closes the connection after an error and reports it with INVALID_ERROR.</summary>
		public void Fail( string errorMsg )
		{
			Drop( null );
			network.ReportDisconnect( eResultCode.INVALID_ERROR, errorMsg );
		}

		// Forgets the current connection (or only the given one, when it is still current) and closes it.
		bool Drop( TcpClient only )
		{
			TcpClient old;
			lock( sync )
			{
				if( client == null || ( only != null && client != only ) )
				{
					return false;
				}
				old			= client;
				client		= null;
				stream		= null;
				Connected	= false;
			}
			old.Close();
			return true;
		}

		void ReadLoop( TcpClient readClient )
		{
			string errorMsg;
			try
			{
				NetworkStream readStream = readClient.GetStream();
				while( true )
				{
					object packet = PacketCodec.Read( readStream );
					if( packet == null )
					{
						errorMsg = "The " + serverType + " closed the connection";
						break;
					}
					network.OnReceived( this, packet );
				}
			}
			catch( Exception e )
			{
				errorMsg = e.Message;
			}
			// A connection closed on purpose or replaced by a newer one is not reported.
			if( Drop( readClient ) )
			{
				network.ReportDisconnect( eResultCode.INVALID_ERROR, errorMsg );
			}
		}
	}
}
