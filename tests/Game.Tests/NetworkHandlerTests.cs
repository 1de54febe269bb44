/*
 * Tests NetworkHandler's dispatch by packet type and one whole login hop. The first two tests use
 * their own handler and record calls in a list. The third starts two loopback listeners that act
 * as a login server and a game server, each on its own thread. It points the client's Network
 * singleton at them and pumps Headless frames until the expected events arrive, then removes
 * everything it set on the shared singletons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BRIVONOR;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class NetworkHandlerTests
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so this list and the handler start empty
		/// every time.
		/// </summary>
		readonly List<string> calls = new List<string>();
		NetworkHandler handler = new NetworkHandler();

		void OnMailA(G2C_RequestGetMailDataAck p)
		{
			calls.Add("A");
		}

		void OnMailB(G2C_RequestGetMailDataAck p)
		{
			calls.Add("B");
			// Removing itself while a packet is being dispatched still lets that dispatch finish,
			// and the next packet skips it: first A,B, then only A.
			handler.Remove_G2C_Handler<G2C_RequestGetMailDataAck>(OnMailB);
		}

		[Fact]
		public void HandlersOfThePacketTypeRunInOrderAndMayRemoveThemselves()
		{
			handler.Add_G2C_Handler<G2C_RequestGetMailDataAck>(OnMailA);
			handler.Add_G2C_Handler<G2C_RequestGetMailDataAck>(OnMailB);
			handler.Add_L2C_Handler<L2C_LoginAck>(p => calls.Add("L" + p.userIndex));

			handler.Dispatch(new G2C_RequestGetMailDataAck());
			Assert.Equal(new[] { "A", "B" }, calls);
			calls.Clear();
			handler.Dispatch(new G2C_RequestGetMailDataAck());
			Assert.Equal(new[] { "A" }, calls);
			calls.Clear();
			handler.Dispatch(new L2C_LoginAck { userIndex = 7 });
			Assert.Equal(new[] { "L7" }, calls);
		}

		[Fact]
		public void APacketWithoutHandlerIsDropped()
		{
			handler.Add_G2C_Handler<G2C_RequestGetMailDataAck>(OnMailA);
			// No handler is registered for this type, so nothing runs and no exception is thrown.
			handler.Dispatch(new G2C_RequestGameConfigAck());
			Assert.Empty(calls);
		}

		// A fake server: takes one connection on a thread and talks over it; a failure shows in the client's asserts.
		static Thread Serve(TcpListener listener, Action<NetworkStream> talk)
		{
			Thread thread = new Thread(() =>
			{
				// Catching every exception keeps an unhandled exception on this background thread
				// from ending the test process.
				try
				{
					using (TcpClient c = listener.AcceptTcpClient())
					{
						talk(c.GetStream());
					}
				}
				catch (Exception)
				{
				}
			});
			thread.Start();
			return thread;
		}

		[Fact]
		public void LoginAckLeadsTheClientToTheGameServerWithItsKey()
		{
			Headless.Reset();
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "net-" + Guid.NewGuid().ToString("N"));
			MainSystemManager manager = Headless.CreateRoot("MainSystemManager").AddComponent<MainSystemManager>();
			manager.startPrefabIndex = MainSystemManager.PREFAB_INDEX.BATTLE;
			Headless.CreateRoot("SelectServer").AddComponent<SelectServer>();
			SelectServer.inst.CONNECT_HOST = "127.0.0.1";

			// Port 0 lets the OS pick a free port; the real port is read back from LocalEndpoint.
			TcpListener login = new TcpListener(IPAddress.Loopback, 0);
			TcpListener game = new TcpListener(IPAddress.Loopback, 0);
			login.Start();
			game.Start();
			string serverSaw = "";
			Thread loginServer = Serve(login, s =>
			{
				C2L_Login req = (C2L_Login)PacketCodec.Read(s);
				L2C_LoginAck ack = new L2C_LoginAck();
				ack.hostIp = IPAddress.Loopback;
				// The ack's port field is a short, so unchecked keeps ports above 32767 as their
				// bit pattern instead of overflowing: 50000 is sent as -15536.
				ack.port = unchecked((short)((IPEndPoint)game.LocalEndpoint).Port);
				ack.connectionKey = 424242;
				ack.nickname = req.usn;
				PacketCodec.Write(s, ack);
				// Reading once more keeps the connection open until the client sends again or
				// closes it.
				PacketCodec.Read(s);
			});
			Thread gameServer = Serve(game, s =>
			{
				// The game server expects the connection key before the first packet and records
				// them as "key:TypeName" for the check below.
				long key = PacketCodec.ReadConnectionKey(s);
				serverSaw = key + ":" + PacketCodec.Read(s).GetType().Name;
				PacketCodec.Write(s, new G2C_RequestGameConfigAck());
				PacketCodec.Read(s);
			});

			Network net = Network.Instance;
			List<string> events = new List<string>();
			NetworkHandler.delegateOnReceivedPacket<L2C_LoginAck> onLogin = p =>
			{
				events.Add("loginAck:" + p.nickname);
				// The packet sent from inside the login-ack handler must reach the game server,
				// after the key from the ack.
				net.SendPacket(new C2G_RequestGameConfig());
			};
			NetworkHandler.delegateOnReceivedPacket<G2C_RequestGameConfigAck> onConfig = p => events.Add("configAck");
			NetworkHandler.Instance.Add_L2C_Handler(onLogin);
			NetworkHandler.Instance.Add_G2C_Handler(onConfig);
			net.DisconnectedCallback = (code, msg) => events.Add("disc:" + code);
			try
			{
				Network.LoginPort = ((IPEndPoint)login.LocalEndpoint).Port;
				net.Login(new C2L_Login { usn = "tester" });
				DateTime until = DateTime.Now.AddSeconds(5);
				// Polls for up to 5 s and runs a Headless frame on each pass, so the client's
				// per-frame work can deliver the three events.
				while (DateTime.Now < until && events.Count < 3)
				{
					Headless.Frame();
					Thread.Sleep(10);
				}
				Assert.Equal(new[] { "disc:SUCCESS", "loginAck:tester", "configAck" }, events);
				Assert.Equal("424242:C2G_RequestGameConfig", serverSaw);
			}
			finally
			{
				// Disconnecting and removing the handlers and callback first leaves no trace on
				// the singletons for later tests. The joins are limited to 5 s, so a stuck server
				// thread cannot hang the run.
				net.DisconnectTo(ServerType.LoginServer);
				net.DisconnectTo(ServerType.GameServer);
				net.DisconnectedCallback = null;
				NetworkHandler.Instance.Remove_L2C_Handler(onLogin);
				NetworkHandler.Instance.Remove_G2C_Handler(onConfig);
				loginServer.Join(5000);
				gameServer.Join(5000);
				login.Stop();
				game.Stop();
			}
		}
	}
}
