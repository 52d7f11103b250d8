using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GameServerStandIn;
using UnityEngine;
using Xunit;

// The boot to the lobby as ./start.sh runs it, in one process: the server stand-in, the engine
// stand-in with the player's scene table, and a new player's play who taps Later at the login
// choice; then a player starting again, on the data the player and the server kept.
public class BootTests
{
	[Fact]
	public void NewPlayerBootsThroughSignUpToTheSaloon()
	{
		Environment.SetEnvironmentVariable("UNITY_STANDIN_DATA", Directory.CreateTempSubdirectory().FullName);
		EngineHost.Reset();
		using (GameServer.Start(GameServer.DefaultHttpPort, FreePort()))
		{
			SceneTable.Register();
			Play play = new Play(1800);
			play.Start("LoadingScene");
			foreach (string line in new[] { "until ProceedSSO", "wait 5", "tap LoginLater", "until loading level SaloonScene" })
				Assert.True(play.Do(line), line);
			Assert.True(SaloonScene.instance != null, "SaloonScene not reached");
			Assert.Equal(AccountUtils.SITUATION.NEED_GENDER_PICK, AccountManageScene.situation);
		}
		EngineHost.Reset();
	}

	[Fact]
	public void ReturningPlayerSignsInToTheSaloon()
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		int socketPort = FreePort();
		Assert.Contains("OnSSOSignUpResponseMessage=======SUCCEED", StartPlayer(folder, socketPort));
		string second = StartPlayer(folder, socketPort);
		Assert.Contains("OnSSOSignInResponseMessage=======SUCCEED", second);
		Assert.Contains("loading level SaloonScene", second);
		Assert.DoesNotContain("SSOSignUp", second);
	}

	// A start as ./start.sh runs it, on the data folder: the server stand-in here, the Player program in its own
	// process (a new start of the game), on the server's same ports, which the game keeps; the player's log.
	static string StartPlayer(string folder, int socketPort)
	{
		using (GameServer.Start(GameServer.DefaultHttpPort, socketPort, folder))
		{
			ProcessStartInfo player = new ProcessStartInfo("dotnet", "Player.dll 300") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true };
			player.Environment["UNITY_STANDIN_DATA"] = folder;
			using (Process process = Process.Start(player))
			{
				string log = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return log;
			}
		}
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
