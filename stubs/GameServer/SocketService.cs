// Game-server stand-in: the game socket on 127.0.0.1. Each client gets a Connection on its own thread; a player is
// online while a connection of it is signed in, and the players the server plays always are.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServerStandIn
{
	sealed class SocketService
	{
		readonly GameServer server;
		readonly TcpListener listener;
		readonly List<Connection> connections = new List<Connection>();
		Thread thread;
		long lastId;

		public SocketService(GameServer server)
		{
			this.server = server;
			listener = new TcpListener(IPAddress.Loopback, server.SocketPort);
		}

		public void Start()
		{
			listener.Start();
			thread = new Thread(Accept) { IsBackground = true, Name = "GameServer socket" };
			thread.Start();
		}

		public void Stop()
		{
			listener.Stop();
			thread.Join();
			lock (server.Gate) {
				foreach (Connection connection in connections)
					connection.Close();
			}
		}

		// The count and players below are read under server.Gate.
		public int Count { get { return connections.Count; } }

		public List<PlayerRecord> OnlinePlayers()
		{
			return connections.Where(c => c.Player != null).Select(c => c.Player).Concat(server.Accounts.Played).Distinct().ToList();
		}

		public IEnumerable<Connection> ConnectionsOf(PlayerRecord player)
		{
			return connections.Where(c => c.Player == player).ToList();
		}

		public void Closed(Connection connection)
		{
			connections.Remove(connection);
		}

		void Accept()
		{
			while (true) {
				TcpClient client;
				try {
					client = listener.AcceptTcpClient();
				}
				catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException) {
					return;
				}
				Connection connection;
				lock (server.Gate) {
					connection = new Connection(server, client, ++lastId);
					connections.Add(connection);
				}
				new Thread(connection.Run) { IsBackground = true, Name = "GameServer client " + lastId }.Start();
			}
		}
	}
}
