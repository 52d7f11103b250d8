// Game-server stand-in: the server the client reaches through LocalSettings, on 127.0.0.1. Over HTTP it serves the
// broker list (at the path of LocalSettings.ServerListUrl) and the account service (under /sso); on its socket port
// the game's protocol. Accounts and players live in memory, and in a file of the data folder it is given between runs;
// the game content comes from content.json.
// In-process: GameServer.Start(), then Stop() or Dispose().
using System;
using System.IO;

namespace GameServerStandIn
{
	public sealed class GameServer : IDisposable
	{
		public static readonly Uri ServerListUrl = new Uri(LocalSettings.ServerListUrl);

		// The HTTP port the client looks for; the socket port is the one after it unless given.
		public static int DefaultHttpPort { get { return ServerListUrl.Port; } }

		// Every request, over HTTP or the socket, is answered under this lock.
		internal readonly object Gate = new object();
		internal readonly Accounts Accounts = new Accounts();
		internal readonly Content Content = Content.Load();
		internal readonly MessageHandlers Handlers;
		internal readonly SocketService Sockets;
		readonly HttpService http;
		readonly string accountsFile;

		public int HttpPort { get; private set; }
		public int SocketPort { get; private set; }

		GameServer(int httpPort, int socketPort, string dataFolder)
		{
			HttpPort = httpPort;
			SocketPort = socketPort;
			if (dataFolder != null)
				Accounts.Load(accountsFile = Path.Combine(dataFolder, "accounts.json"));
			Handlers = new MessageHandlers(this);
			Sockets = new SocketService(this);
			http = new HttpService(this);
		}

		public static GameServer Start()
		{
			return Start(DefaultHttpPort, DefaultHttpPort + 1);
		}

		// dataFolder: where the accounts and players are kept between runs; none, in memory only.
		public static GameServer Start(int httpPort, int socketPort, string dataFolder = null)
		{
			GameServer server = new GameServer(httpPort, socketPort, dataFolder);
			server.Sockets.Start();
			server.http.Start();
			Log("broker list on " + server.BaseUrl + ServerListUrl.AbsolutePath + ", game socket on " + server.SocketAddress);
			return server;
		}

		public void Stop()
		{
			http.Stop();
			Sockets.Stop();
			if (accountsFile != null)
				lock (Gate)
					Accounts.Save(accountsFile);
			Log("stopped");
		}

		public void Dispose()
		{
			Stop();
		}

		internal string BaseUrl { get { return "http://127.0.0.1:" + HttpPort; } }

		internal string SocketAddress { get { return "127.0.0.1:" + SocketPort; } }

		internal static void Log(string line)
		{
			Console.WriteLine("[GameServer] " + line);
		}

		// Seconds since 1970 (UTC), the client's time format.
		internal static double Epoch(DateTime utc)
		{
			return (utc - DateTime.UnixEpoch).TotalSeconds;
		}
	}
}
