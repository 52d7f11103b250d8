// Stand-in for UnityEngine.Application: the running player as an Android device would report it; levels load through
// the scene table of EngineHost; the network is there unless the host takes it away (EngineHost.NetworkOff). The
// installed package (dataPath) is the folder Data beside the host program; the player's own files lie under the
// player's data folder.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static LogCallback logCallback;

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static string unityVersion { get { return "4.3.4f1"; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability
		{
			get { return EngineHost.NetworkOff ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static string persistentDataPath { get { return Folder("files"); } }
		// On Android, the path of the installed package (the APK); here a folder holding the package's files unpacked,
		// its assets/ the game's streaming assets (the repo's StreamingAssets, copied there by the build).
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
		public static string temporaryCachePath { get { return Folder("cache"); } }

		static string Folder(string name) { return Directory.CreateDirectory(Path.Combine(StandInData.Folder, name)).FullName; }

		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel { get { return EngineHost.IsLoading; } }

		public static void LoadLevel(string name) { EngineHost.RequestLoad(EngineHost.LevelIndex(name), false, null); }
		public static void LoadLevel(int index) { EngineHost.RequestLoad(index, false, null); }
		public static void LoadLevelAdditive(string name) { EngineHost.RequestLoad(EngineHost.LevelIndex(name), true, null); }
		public static void LoadLevelAdditive(int index) { EngineHost.RequestLoad(index, true, null); }
		public static AsyncOperation LoadLevelAsync(string name) { return Request(EngineHost.LevelIndex(name), false); }
		public static AsyncOperation LoadLevelAsync(int index) { return Request(index, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Request(EngineHost.LevelIndex(name), true); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Request(index, true); }

		static AsyncOperation Request(int index, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			EngineHost.RequestLoad(index, additive, op);
			return op;
		}

		public static void Quit() { EngineHost.QuitRequested = true; }

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

		// An exception the player loop caught, as the log callback hears it.
		internal static void Logged(Exception e) { logCallback?.Invoke(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception); }
	}
}
