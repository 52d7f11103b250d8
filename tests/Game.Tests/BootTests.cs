using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameServerStandIn;
using UnityEngine;
using Xunit;

// The boot to the lobby as ./start.sh runs it, in one process: the server stand-in, the engine
// stand-in with the player's scene table, and a new player who answers the login choice Later.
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
			EngineHost.LoadLevel("LoadingScene");
			Stopwatch clock = Stopwatch.StartNew();
			while (SaloonScene.instance == null && clock.Elapsed < TimeSpan.FromSeconds(60))
			{
				EngineHost.Step(1f / 30f);
				NewPlayer.Step();
				Thread.Sleep(30);
			}
			Assert.True(SaloonScene.instance != null, "SaloonScene not reached");
			Assert.Equal(AccountUtils.SITUATION.NEED_GENDER_PICK, AccountManageScene.situation);
		}
		EngineHost.Reset();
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
