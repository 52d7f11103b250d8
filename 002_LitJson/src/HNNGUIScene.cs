/*
 * NGUI scene that, while enabled, listens for UI event messages and dispatches each one by
 * reflection to a public method named "On" plus the event name. Enabling also lets the view
 * controller respond and restores the highlighted button, and disabling reverses both. Lifecycle
 * overrides show or hide the optional detail tab around transitions, and the game object is
 * destroyed once the scene has closed.
 */
using UnityEngine;
using System.Reflection;

public class HNNGUIScene : HNScene
{	
	public HNViewController viewController;
	
	public bool bDisableAutoDeleted = false;

	protected bool needMyDetailTab = false;
	protected HNNGUIiHud mMyDetailTab;
	
	public HNNGUIScene ()
	{
	}
	
	public override bool Enable {
		get {
			return isEnabled;
		}
		set {
			if (isEnabled == value) {
				return;
			}
			base.Enable = value;

			// Without a view controller, only the base state and finger gestures change. Listeners
			// and buttons are left alone.
			if (viewController == null) {
				return;
			}
			viewController.ShouldResponse = isEnabled;
			if (isEnabled) {
				AddEventListener ();
				EnableButton ();
			} else {
				RemoveEventListener ();
				DisableButton ();
			}
		}
	}
	
	// override me to add event
	public virtual void AddEventListener ()
	{
		Messenger.MarkAsPermanent(MessengerEventType.UI_EVENT);
		Messenger.MarkAsPermanent(MessengerEventType.UI_EVENT_WITH_OBJECT);

		Messenger.AddListener<string> (MessengerEventType.UI_EVENT, HandleUIEvent);
		Messenger.AddListener<string, GameObject> (MessengerEventType.UI_EVENT_WITH_OBJECT, HandleUIEventWithObject);
	}
	
	// override me to remove event
	public virtual void RemoveEventListener ()
	{
		Messenger.RemoveListener<string> (MessengerEventType.UI_EVENT, HandleUIEvent);
		Messenger.RemoveListener<string, GameObject> (MessengerEventType.UI_EVENT_WITH_OBJECT, HandleUIEventWithObject);
	}
	
	// override me to handle event
	public virtual void HandleUIEvent (string eventName)
	{			
		// For example, the event "Back" invokes a public OnBack with no arguments. GetMethod finds
		// public methods only, and a name with no match is ignored.
		MethodInfo methodInfo = GetType ().GetMethod ("On" + eventName);
		HNDebug.Log ("[HNNGUIScene HandleUIEvent] " + methodInfo);
		HNDebug.Log ("[HNNGUIScene HandleUIEvent] " + eventName);
		if (methodInfo != null) {
			methodInfo.Invoke (this, null);
		}
	}
	
	public virtual void HandleUIEventWithObject (string eventName, GameObject sender)
	{	
		MethodInfo methodInfo = GetType ().GetMethod ("On" + eventName);
		HNDebug.Log ("[HNNGUIScene HandleUIEventWithObject] " + methodInfo);

		if (methodInfo != null) {
			// Only a handler with exactly one parameter receives the sender. A matched method with
			// any other signature is logged with the stack trace and is not called.
			if (methodInfo.GetParameters ().Length == 1) {
				object[] param = new object[] { sender };
				methodInfo.Invoke (this, param);
			}
			else {
				LogSystem.LogDebugPurposes (StackTraceUtility.ExtractStackTrace(), methodInfo.ToString());
			}
		}
	}
	
	public override void Awake ()
	{
		// The controller is looked up before base Awake, which pushes this scene onto the scene
		// manager when isBaseScene is set.
		viewController = gameObject.GetComponentInChildren<HNViewController> ();
		base.Awake();
	}
	
	public override void SceneDidClose ()
	{
		base.SceneDidClose ();
		Destroy (gameObject);
	}
	
	/// <summary>
	/// The isEnable flag ensures the button colors are saved only once. EnableButton later restores
	/// those saved colors and clears activeButton, so each disable and enable pair acts once.
	/// </summary>
	protected void DisableButton ()
	{				
		if (viewController.activeButton != null && viewController.isEnable) {
			viewController.isEnable = false;
			viewController.oldBtnColors = HNSceneManager.DisableButton (viewController.activeButton);
		}
	}
	
	protected void EnableButton ()
	{
		if (viewController.activeButton != null && !viewController.isEnable) {
			viewController.isEnable = true;
			HNSceneManager.EnableButton (viewController.activeButton, viewController.oldBtnColors);
			viewController.activeButton = null;
		}
	}
	
	public override void SceneWillDisappear ()
	{
		// The base call disables the scene first, which removes listeners and dims the button. The
		// DisableButton call after it then finds isEnable already false and does nothing.
		base.SceneWillDisappear ();
		DisableButton ();
		if (needMyDetailTab) {
			HideMyDetailTab ();
		}
	}
	
	public override void SceneDidDisappear ()
	{
		base.SceneDidDisappear ();
		EnableButton ();
	}
	
	public override void SceneDidAppear ()
	{
		base.SceneDidAppear ();
		if (needMyDetailTab) {
			ShowMyDetailTab ();
		}
	}
	
	/// <summary>
	/// The tab is created on the first show only. Its parent and local position are set again on
	/// every show, not just at creation.
	/// </summary>
	private void ShowMyDetailTab ()
	{
		HNDebug.Log ("[HNNGUIScene ShowMyDetailTab]");
		
		if (mMyDetailTab == null) {
			mMyDetailTab = HNSceneDelegates.openMyDetailTab (false);
			mMyDetailTab.transform.parent = transform;
			
			mMyDetailTab.transform.localPosition = Vector3.zero;
		}
		NGUITools.SetActive (mMyDetailTab.gameObject, true);
		mMyDetailTab.SendMessage ("RefreshAppearance");
		mMyDetailTab.Enable = true;
		
		mMyDetailTab.transform.parent = transform;
		mMyDetailTab.transform.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Keeps the tab object for reuse and only disables and hides it.
	/// </summary>
	private void HideMyDetailTab ()
	{
		HNDebug.Log ("[HNNGUIScene HideMyDetailTab]");
		
		if (mMyDetailTab != null) {
			mMyDetailTab.Enable = false;
			NGUITools.SetActive (mMyDetailTab.gameObject, false);
		}
	}
}
