// The host's part (stand-in for Unity's player): registers the scene table and runs the game at 30 frames a second,
// the log going to standard output, until the game quits or the frame count given on the command line is reached
// (Player [frames] [play]). With a play file, the play is played (Play); without one, the game runs from LoadingScene
// and a new player's login choice is made for the player (NewPlayer).
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
		int status = 0;
		SceneTable.Register();
		if (args.Length > 1)
			status = Play.Run(File.ReadAllLines(args[1]), frames);
		else
		{
			Play play = new Play(frames);
			play.Start("LoadingScene");
			while (!play.Ended)
			{
				play.Frame();
				NewPlayer.Step();
			}
		}
		EngineHost.ApplicationQuit();
		return status;
	}
}
