// The host's part (stand-in for Unity's player): the build's scene table, each level with the
// MonoBehaviours its root object carries (the level's script, and its view where the script
// uses one of its own), in build order (AppController.levelNames), then the levels the game
// loads by name outside that list. The behaviours are named, as some of them are internal to
// the game's assembly.
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class SceneTable
{
	public static void Register()
	{
		Level("LoadingScene", "ObbDownloaderControllor");
		Level("SignUpScene", "SignUp3DScene");
		Level("SaloonScene", "SaloonSceneManager");
		Level("WildcatScene", "WildcatScene");
		Level("ChallengeScene", "ChallengeScene");
		Level("HolsterScene", "HolsterScene");
		Level("DuelScene", "DuelManager");
		Level("DuelSceneHK", "DuelManager");
		Level("DuelSceneLA", "DuelManager");
		Level("DuelScene1920s", "DuelManager");
		Level("DuelSceneBikers", "DuelManager");
		Level("DuelSceneMerc", "DuelManager");
		Level("StoreScene", "StoreScene");
		Level("PreSaloonScene", "PreSaloonScene");
		Level("AccountManageScene", "AccountManageScene", "SplashPageController");
		Level("DebugScene", "DebugGui");
		Level("InstructionsScene", "InstructionsScene");
		Level("CityScene", "CityScene");
	}

	static void Level(string name, params string[] rootBehaviours)
	{
		Assembly game = typeof(AppController).Assembly;
		EngineHost.RegisterLevel(name, rootBehaviours.Select(b => game.GetType(b, true)).ToArray());
	}
}
