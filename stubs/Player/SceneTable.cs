// The host's part (stand-in for Unity's player): the build's scene table, each level with the
// MonoBehaviours its root object carries (the level's script, and its view where the script
// uses one of its own), in build order (AppController.levelNames), then the levels the game
// loads by name outside that list, and the values a level file saves on its root's behaviours
// where the code shows them. The behaviours are named, as some of them are internal to the
// game's assembly.
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class SceneTable
{
	public static void Register()
	{
		Level("LoadingScene", "ObbDownloaderControllor");
		Level("SignUpScene", "SignUp3DScene");
		// The saloon's main camera with its controller: SaloonScene.Start (SaloonScene.cs:230) uses SaloonCameraController.instance.
		Level("SaloonScene", SaloonCamera, "SaloonSceneManager");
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
		// A base scene: on the scene stack from its Awake (HNScene.Awake), as AccountManageScene.IsTopScene expects.
		Level("AccountManageScene", BaseScene, "AccountManageScene", "SplashPageController");
		Level("DebugScene", "DebugGui");
		Level("InstructionsScene", "InstructionsScene");
		Level("CityScene", "CityScene");

		// The saloon's scene is the base scene on the stack once the account scene has gone (SaloonScene.cs:347), and its
		// wildcat carries the tag its tap is told by (SaloonScene.cs:946).
		EngineHost.RegisterPrefab("Saloon/SaloonScene", prefab => {
			BaseScene(prefab);
			prefab.GetComponent<SaloonScene>().wildcatPrefab.tag = "Wildcat";
		});
		// The practice stand holds its target, whose collider a tap hits (SaloonScene.cs:940 tells it by its parent).
		EngineHost.RegisterPrefab("Saloon/Practice", prefab => prefab.transform.Find("Target").gameObject.AddComponent<BoxCollider>());
	}

	static void Level(string name, params string[] rootBehaviours) { Level(name, null, rootBehaviours); }

	static void Level(string name, System.Action<GameObject> saved, params string[] rootBehaviours)
	{
		Assembly game = typeof(AppController).Assembly;
		EngineHost.RegisterLevel(name, saved ?? (root => { }), rootBehaviours.Select(b => game.GetType(b, true)).ToArray());
	}

	static void BaseScene(GameObject root) { root.GetComponent<HNScene>().isBaseScene = true; }

	static void SaloonCamera(GameObject root)
	{
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.parent = root.transform;
		camera.AddComponent<Camera>();
		camera.AddComponent<SaloonCameraController>();
	}
}
