// The host's part: the player's hands on the device, playing a play. A play is a list of commands, one a line ('#'
// starts a comment, blank lines are skipped), each logged as "[Player] > command" (README, "Play"): wait, until, tap,
// aim, type, swipe, back, pause, resume, quit, network, push, location, tilt, start, screen. They reach the game as the device and its
// plug-ins give them: NGUI's camera events for a UI object, FingerGestures' events for any other, Input's touches and
// keys, the rays the game casts (Physics.target), the GUI buttons drawn in OnGUI, the log the game writes (for until).
// Frames run at 30 a second, in real time too (the game's sockets and real-time clock need it).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;

public sealed class Play
{
	public const float FrameTime = 1f / 30f;
	// How long until waits for its line: 60 s of game time.
	const int UntilFrames = 60 * 30;
	static readonly Vector2 Middle = new Vector2(Screen.width / 2f, Screen.height / 2f);
	static readonly Type[] UITypes =
	{
		typeof(UIWidget), typeof(UIPanel), typeof(UIRoot), typeof(UIEventListener), typeof(UIButton), typeof(UIInput), typeof(UICheckbox),
		typeof(HNViewController), typeof(HNNGUIScene)
	};

	readonly int maxFrames;
	readonly System.Diagnostics.Stopwatch sinceFrame = System.Diagnostics.Stopwatch.StartNew();
	string command, aim;
	// While the app is in the background a push shows in the tray: the last one opens the app again at resume.
	bool paused;
	string pushedInBackground;
	GameObject touched;
	volatile bool heard;
	// The lines logged during the last tap, which an until right after it also hears (an answer may come within the tap's frames).
	readonly List<string> tapLog = new List<string>();

	public Play(int maxFrames = int.MaxValue)
	{
		this.maxFrames = maxFrames;
		EngineHost.NetworkOff = false;
		Physics.target = null;
		GUI.tapped = null;
		Input.SetTouch(null);
		Input.SetKey(null, null);
	}

	// Frames run so far.
	public int Frames { get; private set; }
	// True once the play is over: quit, the game quit, the frame limit, or a command failed (Failed).
	public bool Ended { get; private set; }
	public bool Failed { get; private set; }

	// Plays a play from the start of the game: its first level (the play's "start LEVEL", or LoadingScene), its
	// commands, then frames until the game quits, all within maxFrames frames. Gives 1 when a command failed, else 0.
	public static int Run(string[] lines, int maxFrames)
	{
		Play play = new Play(maxFrames);
		string first = lines.Select(Strip).FirstOrDefault(l => l.Length > 0);
		if (first == null || !first.StartsWith("start "))
			play.Start("LoadingScene");
		foreach (string line in lines)
			if (!play.Do(line))
				break;
		while (!play.Ended)
			play.Frame();
		return play.Failed ? 1 : 0;
	}

	// Loads the first level, as the player does at launch.
	public void Start(string level)
	{
		EngineHost.LoadLevel(level);
	}

	// Does one line of a play. Returns false once the play is over.
	public bool Do(string line)
	{
		string c = Strip(line);
		if (c.Length == 0 || Ended)
			return !Ended;
		Debug.Log("[Player] > " + c);
		command = c;
		string[] words = c.Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		if (words[0] != "until")
			lock (tapLog)
				tapLog.Clear();
		switch (words[0])
		{
			case "wait":
				if (!int.TryParse(arg, out int frames))
					Fail("wait how many frames?");
				for (int i = frames; i > 0 && !Ended; i--)
					Frame();
				break;
			case "until":
				Until(arg);
				break;
			case "tap":
				EngineHost.Logged += KeepTapLog;
				try
				{
					Tap(arg);
				}
				finally
				{
					EngineHost.Logged -= KeepTapLog;
				}
				break;
			case "aim":
				aim = arg.Length > 0 ? arg : null;
				Point();
				break;
			case "type":
				TypeText(arg);
				break;
			case "swipe":
				Swipe(arg);
				break;
			case "back":
				Step(null, KeyCode.Escape, null);
				Step(null, null, KeyCode.Escape);
				break;
			case "pause":
				paused = true;
				EngineHost.ApplicationPause(true);
				EngineHost.ApplicationFocus(false);
				break;
			case "resume":
				com.elletro.daysofcrime.HNUnityPlayerActivity.notificationData = pushedInBackground;
				pushedInBackground = null;
				paused = false;
				EngineHost.ApplicationFocus(true);
				EngineHost.ApplicationPause(false);
				break;
			case "quit":
				Ended = true;
				break;
			case "network":
				if (arg != "on" && arg != "off")
					Fail("network on or off?");
				EngineHost.NetworkOff = arg == "off";
				FailSockets();
				break;
			case "push":
				Push(arg);
				break;
			case "location":
				string[] at = arg.Split(' ');
				EngineHost.Location = new LocationInfo { latitude = float.Parse(at[0], CultureInfo.InvariantCulture),
					longitude = float.Parse(at[1], CultureInfo.InvariantCulture), horizontalAccuracy = 10,
					timestamp = (DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds };
				break;
			case "tilt":
				float[] g = arg.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
				EngineHost.Acceleration = new Vector3(g[0], g[1], g[2]);
				break;
			case "start":
				if (Frames > 0)
					Fail("start is a play's first line");
				else
					Start(arg);
				break;
			case "screen":
				foreach (string s in Look())
					Debug.Log("[Player] " + s);
				break;
			default:
				Fail("no such command");
				break;
		}
		command = null;
		return !Ended;
	}

	// Runs one frame of the game, with the touch and keys set for it, and waits for the rest of its 1/30 s.
	public void Frame()
	{
		if (Ended)
			return;
		if (Frames >= maxFrames)
		{
			if (command != null)
				Fail("frame limit " + maxFrames + " reached");
			Ended = true;
			return;
		}
		FailSockets();
		Point();
		EngineHost.Step(FrameTime);
		Frames++;
		if (EngineHost.QuitRequested)
		{
			Debug.Log("[Player] the game quit");
			Ended = true;
		}
		int wait = (int)(FrameTime * 1000 - sinceFrame.ElapsedMilliseconds);
		if (wait > 0)
			Thread.Sleep(wait);
		sinceFrame.Restart();
	}

	// What a look at the screen shows: the loaded levels, the scene stack (top first), the top scene's active buttons
	// (objects with colliders) and its labels' texts.
	public string[] Look()
	{
		List<string> seen = new List<string>();
		seen.Add("levels: " + string.Join(", ", EngineHost.LoadedLevels));
		HNSceneManager manager = HNSceneManager.instance;
		HNScene[] scenes = manager != null ? manager.sceneList.Where(s => s).Reverse().ToArray() : new HNScene[0];
		seen.Add("scenes: " + string.Join(", ", scenes.Select(s => s.name)));
		if (scenes.Length > 0)
		{
			seen.Add("buttons: " + string.Join(", ", scenes[0].GetComponentsInChildren<Collider>().Where(c => c.enabled).Select(c => c.gameObject.name).Distinct()));
			seen.Add("labels: " + string.Join(", ", scenes[0].GetComponentsInChildren<UILabel>().Select(l => l.text).Where(t => !string.IsNullOrEmpty(t)).Select(t => "\"" + t.Replace("\n", "\\n") + "\"")));
		}
		return seen.ToArray();
	}

	void KeepTapLog(string line)
	{
		lock (tapLog)
			tapLog.Add(line);
	}

	void Until(string text)
	{
		lock (tapLog)
		{
			heard = tapLog.Any(line => line.Contains(text));
			tapLog.Clear();
		}
		Action<string> hear = line =>
		{
			if (line.Contains(text))
				heard = true;
		};
		EngineHost.Logged += hear;
		try
		{
			for (int i = 0; !heard && !Ended; i++)
			{
				if (i == UntilFrames)
				{
					EngineHost.Logged -= hear;
					Fail("not seen in 60 s");
				}
				else
					Frame();
			}
		}
		finally
		{
			EngineHost.Logged -= hear;
		}
	}

	// A tap on the object named name: NGUI's press, release and click for a UI object, else FingerGestures' finger down,
	// up and tap; either way a finger on the screen (Input) for two frames, the rays hitting the object meanwhile. With
	// no such object, a GUI button of that text, else a link of that text in a shown web view, else a blank button of
	// that name in the top scene.
	void Tap(string name)
	{
		GameObject go = Find(name);
		if (go == null && TapGui(name))
		{
			Frame();
			return;
		}
		if (go == null && UnityEngine.Object.FindObjectsOfType(typeof(WebViewObject)).Cast<WebViewObject>().Any(web => web.Tap(name)))
		{
			Frame();
			return;
		}
		if (go == null)
			go = BlankButton(name);
		if (go == null)
			return;
		bool ui = IsUI(go.transform);
		// Looked at without making a blank part hold one.
		Collider collider = (Collider)go.GetComponents(typeof(Collider)).FirstOrDefault();
		bool live = collider == null || collider.enabled;
		Vector2 pos = ScreenPoint(go);
		touched = go;
		Point();
		if (ui && live)
		{
			UICamera.hoveredObject = go;
			UICamera.selectedObject = go;
			UICamera.Notify(go, "OnPress", true);
		}
		else if (!ui)
			Raise(() => FingerGestures.RaiseFingerDown(0, pos));
		Step(new Touch { position = pos, phase = TouchPhase.Began, tapCount = 1 }, null, null);
		if (ui && live)
		{
			UICamera.Notify(go, "OnPress", false);
			UICamera.Notify(go, "OnClick", null);
			UICamera.hoveredObject = null;
		}
		else if (!ui)
		{
			Raise(() => FingerGestures.RaiseFingerUp(0, pos, FrameTime));
			Raise(() => FingerGestures.RaiseTap(0, pos));
		}
		Step(new Touch { position = pos, phase = TouchPhase.Ended, tapCount = 1 }, null, null);
		touched = null;
		Point();
	}

	// A UI object: NGUI's, or in a view or an NGUI scene, but not in the world of a 3D scene.
	static bool IsUI(Transform t)
	{
		return t != null && !InWorld(t) && (UITypes.Any(type => t.gameObject.GetComponents(type).Length > 0) || IsUI(t.parent));
	}

	// In an NGUI scene that the game laid into a 3D scene's own object on its layer (SaloonMap.Open adds the map to the
	// saloon), where the scene camera's rays hit it, and NGUI's camera does not.
	static bool InWorld(Transform t)
	{
		return t != null && t.parent != null && (t.gameObject.GetComponents(typeof(HNNGUIScene)).Length > 0 && t.gameObject.layer == t.parent.gameObject.layer
			&& t.parent.gameObject.GetComponents(typeof(HN3DScene)).Length > 0 && t.parent.gameObject.GetComponents(typeof(UIRoot)).Length == 0
			|| InWorld(t.parent));
	}

	// Calls OnGUI on the enabled behaviours, as the engine's GUI pass does, with the player's finger on the button of
	// this text; tells whether one was drawn.
	static bool TapGui(string text)
	{
		GUI.tapped = text;
		foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>())
		{
			MethodInfo onGui = null;
			for (Type t = mb.GetType(); t != typeof(MonoBehaviour) && onGui == null; t = t.BaseType)
				onGui = t.GetMethod("OnGUI", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (GUI.tapped != null && onGui != null && mb && mb.enabled)
				Raise(() => onGui.Invoke(mb, null));
		}
		bool drawn = GUI.tapped == null;
		GUI.tapped = null;
		return drawn;
	}

	// A blank placeholder holds no buttons of its own: a button of that name (with its collider) under the top scene's
	// view (or the scene itself where it has none), where the saved prefab would hold it; the view registers it as it
	// does its own buttons (HNViewController.AddUIEventListenerForCollider).
	GameObject BlankButton(string name)
	{
		HNScene top = HNSceneManager.instance != null ? HNSceneManager.instance.currentScene : null;
		// A level whose scene stays off the scene stack (DebugGui, whose Awake pushes nothing) holds it as its screen.
		if (top == null)
			top = (HNScene)UnityEngine.Object.FindObjectOfType(typeof(HNScene));
		if (top == null)
		{
			Fail("nothing named " + name + " on the screen");
			return null;
		}
		if (top.GetComponentsInChildren<Transform>(true).Any(t => Named(t, name)))
		{
			Fail(name + " is there but not shown");
			return null;
		}
		HNViewController view = top is HNNGUIScene ? ((HNNGUIScene)top).viewController : null;
		if (view == null)
			view = top.GetComponentsInChildren<HNViewController>(true).FirstOrDefault();
		Transform parent = view != null ? view.transform : top.transform;
		foreach (string part in name.Split('/'))
		{
			Transform child = parent.Find(part);
			if (child == null)
			{
				child = new GameObject(part).transform;
				child.gameObject.layer = parent.gameObject.layer;
				child.parent = parent;
				child.localPosition = Vector3.zero;
			}
			parent = child;
		}
		BoxCollider collider = parent.gameObject.AddComponent<BoxCollider>();
		if (view != null)
			typeof(HNViewController).GetMethod("AddUIEventListenerForCollider", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { collider });
		Debug.Log("[Player] blank button " + name + " under " + (view != null ? view.name : top.name));
		return parent.gameObject;
	}

	// Text into a text field, as the keyboard puts it there once the field is selected; then return submits it.
	void TypeText(string arg)
	{
		string[] words = arg.Split(new[] { ' ' }, 2);
		GameObject go = Find(words[0]);
		UIInput input = go != null ? go.GetComponentsInChildren<UIInput>().FirstOrDefault() : null;
		if (input == null)
		{
			Fail("no text field " + words[0] + " on the screen");
			return;
		}
		string text = words.Length > 1 ? words[1] : "";
		input.selected = true;
		Frame();
		input.text = input.maxChars > 0 && text.Length > input.maxChars ? text.Substring(0, input.maxChars) : text;
		UICamera.Notify(input.gameObject, "OnInput", "\n");
		Frame();
	}

	// A finger dragged across the middle of the screen, 300 pixels in 5 frames.
	void Swipe(string direction)
	{
		Vector2 step = direction == "left" ? new Vector2(-60f, 0f) : direction == "right" ? new Vector2(60f, 0f)
			: direction == "up" ? new Vector2(0f, 60f) : direction == "down" ? new Vector2(0f, -60f) : Vector2.zero;
		if (step == Vector2.zero)
		{
			Fail("swipe left, right, up or down?");
			return;
		}
		Vector2 pos = Middle - step * 2.5f;
		Raise(() => FingerGestures.RaiseFingerDown(0, pos));
		Step(new Touch { position = pos, phase = TouchPhase.Began, tapCount = 1 }, null, null);
		for (int i = 0; i < 5; i++)
		{
			pos += step;
			Raise(() => FingerGestures.RaiseDragMove(0, pos, step));
			Step(new Touch { position = pos, deltaPosition = step, phase = TouchPhase.Moved, tapCount = 1 }, null, null);
		}
		Raise(() => FingerGestures.RaiseFingerUp(0, pos, 6 * FrameTime));
		Step(new Touch { position = pos, phase = TouchPhase.Ended, tapCount = 1 }, null, null);
	}

	// A push notification's data, as the push plug-in sends it to its receiver object (GCMController's); in the background
	// it waits in the tray for the resume.
	void Push(string json)
	{
		if (paused)
			pushedInBackground = json;
		else if (GCMController.instance == null)
			Fail("no push receiver (GCMController)");
		else
			GCMController.instance.gameObject.SendMessage("OnGCMMessage", json);
	}

	// Without network the game's connected sockets fail as a lost network fails them (those it opens fail at the next
	// frame): the connection is reset, so the socket's reads and sends get a SocketException; the socket stays the game's to close.
	static void FailSockets()
	{
		object manager = EngineHost.NetworkOff && SocketsManager.instance != null ? SocketsManager.instance.curSocket : null;
		for (Type t = manager != null ? manager.GetType() : null; t != null; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (f.GetValue(manager) is Socket socket && socket.Connected && failed.Add(socket))
					connect((int)socket.Handle, new byte[16], 16);
	}

	static readonly HashSet<Socket> failed = new HashSet<Socket>();

	// libc's connect: to an address of family AF_UNSPEC (all zeros), it dissolves a TCP connection with a reset (ECONNRESET).
	[DllImport("libc", SetLastError = true)]
	static extern int connect(int socket, byte[] address, int length);

	void Step(Touch? touch, KeyCode? down, KeyCode? up)
	{
		Input.SetTouch(touch);
		Input.SetKey(down, up);
		Frame();
		Input.SetTouch(null);
		Input.SetKey(null, null);
	}

	// Points the device: at the touched object while a finger is on it, else at the aimed one.
	void Point()
	{
		Physics.target = touched != null ? touched : aim != null ? Find(aim) : null;
	}

	void Fail(string why)
	{
		Debug.Log("[Player] " + command + ": " + why);
		Failed = true;
		Ended = true;
	}

	// An exception in a handler is logged, as the engine logs one from a message.
	static void Raise(Action handlers)
	{
		try
		{
			handlers();
		}
		catch (Exception e)
		{
			Debug.LogError(e is TargetInvocationException ? e.InnerException : e);
		}
	}

	// The active object of that name or path suffix (Parent/Name) not scaled to nothing, in the top scene first, then anywhere.
	static GameObject Find(string name)
	{
		HNScene top = HNSceneManager.instance != null ? HNSceneManager.instance.currentScene : null;
		Func<Transform, bool> shown = t => Named(t, name) && t.lossyScale != Vector3.zero;
		Transform found = top != null ? top.GetComponentsInChildren<Transform>().FirstOrDefault(shown) : null;
		if (found == null)
			found = UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().FirstOrDefault(shown);
		return found != null ? found.gameObject : null;
	}

	// The object's whole name (which may hold '/', as a journal entry's link does), else a path suffix.
	static bool Named(Transform t, string path)
	{
		if (t.name == path)
			return true;
		string[] parts = path.Split('/');
		for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
			if (t == null || t.name != parts[i])
				return false;
		return true;
	}

	// Where the object shows on the screen (the main camera's view), or the middle of the screen.
	static Vector2 ScreenPoint(GameObject go)
	{
		Camera camera = Camera.main;
		Vector3 p = camera != null ? camera.WorldToScreenPoint(go.transform.position) : Vector3.zero;
		return p.z > 0f && p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height ? (Vector2)p : Middle;
	}

	static string Strip(string line)
	{
		int hash = line.IndexOf('#');
		return (hash >= 0 ? line.Substring(0, hash) : line).Trim();
	}
}
