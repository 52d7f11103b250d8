using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading.Tasks;
using GameServerStandIn;
using Xunit;

// A game as ./start.sh starts it, in this process: the server stand-in on the data folder, and the game with the
// engine and player stand-ins loaded anew in a load context of their own (so the game's statics start empty, as at
// a launch), playing its play through the Player's own runner. The same folder again is a player starting again.
sealed class World : IDisposable
{
	// What a new player plays to the lobby (README, Play).
	public static readonly string[] NewPlayer = { "until ProceedSSO", "wait 5", "tap LoginLater", "until loading level SaloonScene" };

	// The game keeps the socket address it was given, so every game of the run finds its server on the same port.
	static readonly int SocketPort = FreePort();

	sealed class Context : AssemblyLoadContext
	{
		static readonly string[] Own = { "Player", "UnityEngine", "Game", "LitJSON", "DotNetZip" };

		public Context() : base(true) { }

		protected override Assembly Load(AssemblyName name)
		{
			return Own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
		}
	}

	public readonly string Folder;
	public readonly GameServer Server;
	readonly Context context = new Context();
	readonly Assembly player;
	readonly dynamic play;

	public World(string folder = null, params string[] lines)
	{
		Folder = folder ?? Directory.CreateTempSubdirectory().FullName;
		Environment.SetEnvironmentVariable("UNITY_STANDIN_DATA", Folder);
		Server = GameServer.Start(GameServer.DefaultHttpPort, SocketPort, Folder);
		player = context.LoadFromAssemblyName(new AssemblyName("Player"));
		player.GetType("SceneTable").GetMethod("Register").Invoke(null, null);
		play = Activator.CreateInstance(player.GetType("Play"), 3600);
		play.Start("LoadingScene");
		Play(lines);
	}

	// A player past the tutorial in the saloon: a new player's first game, its record then given the tutorial's end
	// (and what the test changes), and a second game, in which the player signs in to the saloon.
	public static World Veteran(Action<PlayerRecord> change = null)
	{
		string folder;
		using (World first = new World(null, NewPlayer))
		{
			folder = first.Folder;
			PlayerRecord me = first.Server.Accounts.Players().Single();
			me.TutorialStep = "END";
			if (change != null)
				change(me);
		}
		return new World(folder, "until loading level SaloonScene", "wait 30");
	}

	// Another player's game, as ./start.sh runs it: the Player in a process of its own on its own device folder, against
	// this world's server (the same port), playing the lines and then quitting. Gives what waits for its end and gives its log.
	public static Func<string> Second(string device, params string[] lines)
	{
		string play = Path.Combine(device, "play");
		File.WriteAllLines(play, lines.Append("quit"));
		ProcessStartInfo start = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "9000", play }) { RedirectStandardOutput = true };
		start.Environment["UNITY_STANDIN_DATA"] = device;
		Task<string> log = Process.Start(start).StandardOutput.ReadToEndAsync();
		return () => log.Result;
	}

	public void Play(params string[] lines)
	{
		foreach (string line in lines)
			Assert.True((bool)play.Do(line), line);
	}

	// The screen as the play's `screen` logs it: levels, scenes, buttons, labels.
	public string Screen { get { return string.Join("\n", (string[])play.Look()); } }

	// A static property or field of the game, e.g. Static("UserContext", "instance").
	public dynamic Static(string type, string member)
	{
		Type t = context.Assemblies.Select(a => a.GetType(type)).First(found => found != null);
		PropertyInfo property = t.GetProperty(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
		return property != null ? property.GetValue(null) : t.GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	}

	// Sets a static field of the game before the play reaches it, e.g. the push data the app is opened with.
	public void SetStatic(string type, string member, object value)
	{
		context.Assemblies.Select(a => a.GetType(type)).First(found => found != null).GetField(member).SetValue(null, value);
	}

	public void Dispose()
	{
		Type host = context.Assemblies.Select(a => a.GetType("UnityEngine.EngineHost")).First(t => t != null);
		host.GetMethod("Reset").Invoke(null, null);
		Server.Dispose();
		context.Unload();
	}

	static int FreePort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}
}
