// Game-server stand-in: the console program. Usage: GameServer [httpPort [socketPort]]; by default the port of
// LocalSettings.ServerListUrl and the one after it. It stops on Ctrl+C or at the end of standard input. It keeps its
// accounts and players in the player's data folder, UNITY_STANDIN_DATA, where that is set.
using System;
using System.Threading;

namespace GameServerStandIn
{
	static class Program
	{
		static void Main(string[] args)
		{
			int httpPort = args.Length > 0 ? int.Parse(args[0]) : GameServer.DefaultHttpPort;
			int socketPort = args.Length > 1 ? int.Parse(args[1]) : httpPort + 1;
			using (GameServer.Start(httpPort, socketPort, Environment.GetEnvironmentVariable("UNITY_STANDIN_DATA")))
			{
				ManualResetEventSlim stop = new ManualResetEventSlim();
				Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
				new Thread(() => { while (Console.In.ReadLine() != null) { } stop.Set(); }) { IsBackground = true }.Start();
				stop.Wait();
			}
		}
	}
}
