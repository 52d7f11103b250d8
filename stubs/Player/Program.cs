// The host's part (stand-in for Unity's player): registers the scene table, loads the first
// level and runs frames at 30 a second, the log going to standard output, until the game quits
// or the frame count given on the command line is reached; a new player's login choice is made
// for the player (NewPlayer).
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
	const float FrameTime = 1f / 30f;

	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
		SceneTable.Register();
		EngineHost.LoadLevel("LoadingScene");
		Stopwatch clock = Stopwatch.StartNew();
		for (int frame = 1; frame <= frames && !EngineHost.QuitRequested; frame++)
		{
			EngineHost.Step(FrameTime);
			NewPlayer.Step();
			int wait = (int)(frame * FrameTime * 1000 - clock.ElapsedMilliseconds);
			if (wait > 0)
				Thread.Sleep(wait);
		}
		EngineHost.ApplicationQuit();
		return 0;
	}
}
