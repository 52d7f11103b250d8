// Stand-in for the FingerGestures touch-gesture plug-in: the FingerGestures component (one per
// scene, made on first use of Instance) with the static finger events the game listens to (finger
// down, finger up, tap, drag move), and the SampleBase/SampleUI pair of the plug-in's sample
// scenes. The engine stand-in's touch screen is the host's play (Play in the Player), which raises
// the events for a finger tap or swipe through its Raise methods; as the plug-in only raises them from an
// enabled FingerGestures component, none is raised while the scene's one is disabled.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
	public delegate void FingerTapEventHandler(int fingerIndex, Vector2 fingerPos, int tapCount);
	public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);

	public static event FingerDownEventHandler OnFingerDown;
	public static event FingerUpEventHandler OnFingerUp;
	public static event FingerTapEventHandler OnTap;
	public static event FingerDragMoveEventHandler OnDragMove;

	static FingerGestures instance;

	// The scene's FingerGestures object; one is made when the scene has none.
	public static FingerGestures Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("FingerGestures").AddComponent<FingerGestures>();
			}
			return instance;
		}
	}

	// The host's part: a finger event as the plug-in raises it (finger up, then tap, when a finger lifts).
	public static void RaiseFingerDown(int finger, Vector2 pos)
	{
		if (Raising && OnFingerDown != null)
		{
			OnFingerDown(finger, pos);
		}
	}

	public static void RaiseFingerUp(int finger, Vector2 pos, float timeHeldDown)
	{
		if (Raising && OnFingerUp != null)
		{
			OnFingerUp(finger, pos, timeHeldDown);
		}
	}

	public static void RaiseTap(int finger, Vector2 pos)
	{
		if (Raising && OnTap != null)
		{
			OnTap(finger, pos, 1);
		}
	}

	public static void RaiseDragMove(int finger, Vector2 pos, Vector2 delta)
	{
		if (Raising && OnDragMove != null)
		{
			OnDragMove(finger, pos, delta);
		}
	}

	static bool Raising
	{
		get { return instance == null || instance.enabled; }
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}

// Base of the plug-in's sample scripts: at Start it finds (or adds) the SampleUI beside it and
// hands it the sample's help text.
public class SampleBase : MonoBehaviour
{
	protected SampleUI UI { get; private set; }

	protected virtual string GetHelpText()
	{
		return string.Empty;
	}

	protected virtual void Start()
	{
		UI = GetComponent<SampleUI>();
		if (UI == null)
		{
			UI = gameObject.AddComponent<SampleUI>();
		}
		UI.HelpText = GetHelpText();
	}
}

// The sample scenes' text panel: it keeps the help and status texts.
public class SampleUI : MonoBehaviour
{
	public string HelpText = string.Empty;
	public string StatusText = string.Empty;
}
