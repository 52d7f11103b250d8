// The host side of the engine stand-in, used by the player program and the tests in place of Unity's player:
// the scene table, level loading, the player loop (one frame per Step), a reset to a clean state, the log as it is
// written and the device's network.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace UnityEngine
{
	public static class EngineHost
	{
		// The assemblies loaded beside the engine: a test may run several games, each in its own load context.
		internal static IEnumerable<Assembly> Assemblies()
		{
			AssemblyLoadContext world = AssemblyLoadContext.GetLoadContext(typeof(EngineHost).Assembly);
			return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && AssemblyLoadContext.GetLoadContext(a) == world);
		}

		internal sealed class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float at, repeat;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Component> ticking = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, Type[]>> levels = new List<KeyValuePair<string, Type[]>>();
		static readonly Dictionary<string, Action<GameObject>> savedValues = new Dictionary<string, Action<GameObject>>();
		static readonly List<KeyValuePair<int, bool>> pendingLoads = new List<KeyValuePair<int, bool>>();
		static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// The levels loaded now: the last one loaded alone and those added to it.
		public static readonly List<string> LoadedLevels = new List<string>();

		// True once the game called Application.Quit.
		public static bool QuitRequested { get; internal set; }

		// Adds a level to the scene table, in build order: its name and the MonoBehaviours its root object carries.
		public static void RegisterLevel(string name, params Type[] rootBehaviours) { levels.Add(new KeyValuePair<string, Type[]>(name, rootBehaviours)); }

		// The same, with the values the level file saves on its root's behaviours, set before their Awake.
		public static void RegisterLevel(string name, Action<GameObject> saved, params Type[] rootBehaviours)
		{
			RegisterLevel(name, rootBehaviours);
			savedValues[name] = saved;
		}

		// Values a prefab file saves, set on its blank placeholder when Resources first loads it (its path).
		public static void RegisterPrefab(string path, Action<GameObject> saved) { savedPrefabs[path] = saved; }

		internal static readonly Dictionary<string, Action<GameObject>> savedPrefabs = new Dictionary<string, Action<GameObject>>();

		// Loads a level now, as Application.LoadLevel does: every object not kept by DontDestroyOnLoad is destroyed.
		public static void LoadLevel(string name)
		{
			int index = LevelIndex(name);
			if (index >= 0)
				Load(index, false);
		}

		// Runs one frame of the player loop with the given (unscaled) delta time.
		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			// Start before the frame's Updates, for the behaviours another's Start made too (as Unity's start pass); one
			// destroyed before its Start gets none.
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (!mb.started && mb.onEnableSent && mb && !destroys.Any(d => d.Key == mb && d.Value <= Time.time))
					{
						any = mb.started = true;
						Call(mb, "Start", null);
					}
			}
			StepCoroutines(false);
			foreach (Invocation i in invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToArray())
			{
				if (!invokes.Contains(i))
					continue;
				if (i.repeat > 0f)
					i.at += i.repeat;
				else
					invokes.Remove(i);
				if (i.target)
					Call(i.target, i.method, null);
			}
			foreach (Component c in ticking.ToArray())
				if (c)
					c.Tick(Time.deltaTime);
			Broadcast("Update");
			Broadcast("LateUpdate");
			StepCoroutines(true);
			foreach (KeyValuePair<Object, float> d in destroys.Where(d => d.Value <= Time.time).ToArray())
			{
				destroys.Remove(d);
				if (d.Key)
					d.Key.DestroyNow();
			}
			KeyValuePair<int, bool>[] loads = pendingLoads.ToArray();
			AsyncOperation[] ops = pendingOps.ToArray();
			pendingLoads.Clear();
			pendingOps.Clear();
			foreach (KeyValuePair<int, bool> load in loads)
				Load(load.Key, load.Value);
			foreach (AsyncOperation op in ops)
				op.Complete();
		}

		// Sends OnApplicationPause, OnApplicationFocus and OnApplicationQuit to the objects, as the device would.
		public static void ApplicationPause(bool paused) { SendToAll("OnApplicationPause", paused); }
		public static void ApplicationFocus(bool focused) { SendToAll("OnApplicationFocus", focused); }
		public static void ApplicationQuit() { SendToAll("OnApplicationQuit", null); }

		// Destroys every object and clears the scene table, time and the loaded resources; the PlayerPrefs are read again
		// from the player's data folder, as at a new start.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go && go.transform.parent == null)
					go.DestroyNow();
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			ticking.Clear();
			destroys.Clear();
			levels.Clear();
			LoadedLevels.Clear();
			savedValues.Clear();
			savedPrefabs.Clear();
			pendingLoads.Clear();
			pendingOps.Clear();
			QuitRequested = false;
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			Time.Reset();
			Resources.Reset();
			PlayerPrefs.Unload();
		}

		internal static int LevelIndex(string name)
		{
			int index = levels.FindIndex(l => l.Key == name);
			if (index < 0)
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return index;
		}

		// Whether the name is that of a level's root object (named after its first behaviour).
		internal static bool IsLevelRoot(string name) { return levels.Any(l => l.Value[0].Name == name); }

		internal static bool IsLoading { get { return pendingLoads.Count > 0; } }

		// Asks for a level load at the end of the frame; the operation, if any, is done then.
		internal static void RequestLoad(int index, bool additive, AsyncOperation op)
		{
			if (index < 0 || index >= levels.Count)
			{
				if (index >= 0)
					Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				op?.Complete();
				return;
			}
			pendingLoads.Add(new KeyValuePair<int, bool>(index, additive));
			if (op != null)
				pendingOps.Add(op);
		}

		static void Load(int index, bool additive)
		{
			Debug.Log("[Player] loading level " + levels[index].Key + (additive ? " (additive)" : ""));
			if (!additive)
				LoadedLevels.Clear();
			LoadedLevels.Add(levels[index].Key);
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
					if (go && go.transform.parent == null && !go.keepOnLoad)
						go.DestroyNow();
				Application.loadedLevel = index;
				Application.loadedLevelName = levels[index].Key;
				Time.LevelLoaded();
			}
			// As a scene file is read: the whole root object first, then Awake and OnEnable.
			GameObject root = new GameObject(levels[index].Value[0].Name) { blank = true };
			root.SetActive(false);
			foreach (Component script in levels[index].Value.Select(root.AddComponent).ToArray())
				Resources.Fill(script);
			if (savedValues.TryGetValue(levels[index].Key, out Action<GameObject> saved))
				saved(root);
			root.SetActive(true);
			if (!additive)
				SendToAll("OnLevelWasLoaded", index);
		}

		internal static void ScheduleDestroy(Object obj, float at) { destroys.Add(new KeyValuePair<Object, float>(obj, at)); }

		static void StepCoroutines(bool endOfFrame)
		{
			coroutines.RemoveAll(c => c.done || !c.owner);
			foreach (Coroutine c in coroutines.ToArray())
				c.Step(endOfFrame);
		}

		static void Broadcast(string method)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.onEnableSent && mb)
					Call(mb, method, null);
		}

		static void SendToAll(string method, object value)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb && mb.gameObject.activeInHierarchy)
					Call(mb, method, value);
		}

		// Calls a method by name on a behaviour, as Unity's messages do: public or not, with the value if it takes one;
		// a method returning IEnumerator is started as a coroutine. Exceptions are logged. Returns whether it exists.
		internal static bool Call(MonoBehaviour target, string methodName, object value)
		{
			object result = Invoke(target, methodName, value, out bool found);
			if (result is IEnumerator routine)
				target.StartCoroutine(routine);
			return found;
		}

		internal static object Invoke(MonoBehaviour target, string methodName, object value, out bool found)
		{
			MethodInfo m = Find(target.GetType(), methodName);
			found = m != null;
			if (m == null)
				return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (methods.TryGetValue(key, out MethodInfo found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition);
			return methods[key] = found;
		}

		// The host's part of the device: the log as it is written (each line Debug writes, from any thread), and the
		// network: while NetworkOff, Application.internetReachability is NotReachable and WWW's HTTP requests fail (the
		// host fails the game's sockets itself).
		public static event Action<string> Logged;

		public static bool NetworkOff { get; set; }

		// The device's position (the play's `location`); without one the user keeps the location service off.
		public static LocationInfo? Location { get; set; }

		// The device's tilt (the play's `tilt`): Input.acceleration, zero while the device lies still.
		public static Vector3 Acceleration { get; set; }

		internal static void Write(string line)
		{
			Console.WriteLine(line);
			Logged?.Invoke(line);
		}
	}
}
