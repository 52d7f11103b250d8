// Stand-in for the FingerGestures touch-gesture plug-in: the FingerGestures component with the
// static finger events the game listens to (finger down, finger up, tap, drag move), fed each frame
// from the engine's touches while the component is enabled, and the SampleBase/SampleUI pair of the
// plug-in's sample scenes. The finger index is the touch's index.
using System.Collections.Generic;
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
	readonly Dictionary<int, float> downTimes = new Dictionary<int, float>();
	readonly HashSet<int> dragged = new HashSet<int>();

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

	void Update()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Began)
			{
				downTimes[i] = Time.time;
				dragged.Remove(i);
				if (OnFingerDown != null)
				{
					OnFingerDown(i, touch.position);
				}
			}
			else if (touch.phase == TouchPhase.Moved)
			{
				dragged.Add(i);
				if (OnDragMove != null)
				{
					OnDragMove(i, touch.position, touch.deltaPosition);
				}
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				float downTime;
				downTimes.TryGetValue(i, out downTime);
				if (OnFingerUp != null)
				{
					OnFingerUp(i, touch.position, Time.time - downTime);
				}
				if (touch.phase == TouchPhase.Ended && !dragged.Contains(i) && OnTap != null)
				{
					OnTap(i, touch.position, touch.tapCount);
				}
			}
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
