/*
 * Handles the duel's Run button. It listens for the "Run" UI press message and, when allowed,
 * flees by sending the escape message and stopping the duel scene, or loads the pre-saloon scene
 * when no duel scene exists. EnableBtn keeps the view's button state, the canRun flag and the
 * message subscription in step.
 */
using UnityEngine;

public class RunButton : HNBaseBehaviour 
{ 
	/// <summary>
	/// Holds the instance created by Open; a later Open destroys it before creating a new one.
	/// </summary>
	public static GameObject 		go 				= null;
	
	public AudioClip 				chickenSound 	= null;
	public RunButtonController		viewController 	= null;
	private bool 					isRunning 		= false;
	private bool					canRun			= true;
	
	public void Awake()
	{
		viewController = (RunButtonController) gameObject.GetComponent<HNViewController>();
	}
	
	// Use this for initialization
	public void Start () 
	{
		AddEventListener();
	}
	
	public void AddEventListener ()
	{
		Messenger.AddListener<string, bool>(MessengerEventType.UI_PRESS_EVENT, HandleUIPressEvent);
	}
	
	public void RemoveEventListener ()
	{
		Messenger.RemoveListener<string, bool>(MessengerEventType.UI_PRESS_EVENT, HandleUIPressEvent);
	}
	
	public void HandleUIPressEvent( string eventName, bool isPressed)
	{
		if (eventName != "Run")
		{
			return;
		}
		
		if (isPressed)
		{
			OnRun();
		}
	}

	
	public void OnRun()
	{ 
		GameObject holsterScene = GameObject.Find ("HolsterScene");
		// Presses are ignored while a run is in progress, while running is disabled, or while an
		// object named "HolsterScene" exists.
		if (isRunning || !canRun || holsterScene != null)
		{
			return;
		}
		
        if (DuelManager.isPractice)
        {
            AudioController.PlaySoundClip(chickenSound, AppController.instance.gameObject, true);
        }
		
		isRunning = true;
		// Disabling also removes the listener, so repeated presses cannot start a second escape.
		EnableBtn (false);
		if (DuelManager.duelScene != null)
		{
			DuelManager.duelScene.SendEscapeMessage();
			DuelManager.duelScene.Stop();
		}
		else
		{
			HNSceneManager.instance.LoadLevel("PreSaloonScene");
		}
	}

	public void EnableBtn (bool enabled)
	{ 		
		viewController.EnableBtn(enabled);
		canRun = enabled;
		if (enabled)
		{
			AddEventListener();
		}
		else
		{
			RemoveEventListener();
		}
	}
	
	public bool HitBtn (Ray ray)
	{ 
		RaycastHit hit;
		// True only when the first collider hit by the ray belongs to the view's button.
		if (Physics.Raycast (ray, out hit) && hit.transform.gameObject == viewController.btn.gameObject)
		{	return true; 	}
		return false;
	}

	#region static method 
	
	public static RunButton Open ()
	{
		if (go != null)
		{
			GameObject.Destroy (go);
		}
		go = GameObject.Instantiate(Resources.Load("NGUI/DuelScene/Run")) as GameObject;
		return go.GetComponent<RunButton>();
	}
	
	#endregion
	
}
