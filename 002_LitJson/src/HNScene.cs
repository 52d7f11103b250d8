/*
 * Base scene behaviour. Enable tracks whether the scene takes input and toggles every active
 * FingerGestures component, keeping them off while an alert is showing. Appearing enables the
 * scene and registers it as a socket message handler, while disappearing or unloading unregisters
 * it. The Block methods show the block mask and disable input until Unblock hides the mask.
 */
using UnityEngine;
using System.Collections;

public class HNScene : HNBaseBehaviour
{
    public bool isBaseScene = false;
	protected bool isEnabled = false;
    public bool canGoBack = false;
    public Transform backButton;
    public bool allowShowNotification = false;
    public bool isReadyToShow = true;
    
	public HNScene ()
	{
	}
	
	public virtual bool Enable {
		get {
			return isEnabled;
		}
		set { 
			if (isEnabled == value) {
				return;
			}
			isEnabled = value;
			SetFingerGestures ();
		}
	}
	
	public virtual void SetFingerGestures ()
	{
		// Gestures stay off while an alert is up, even for an enabled scene. This check runs only
		// when Enable changes or when a subclass calls it again.
		if (isEnabled && !AlertDialogModule.Alerting) {
			EnableFingerGestures ();
		} else {
			DisableFingerGestures ();
		}
	}
	
	protected void EnableFingerGestures ()
	{
		foreach (FingerGestures formGestures in NGUITools.FindActive<FingerGestures>()) {
			formGestures.enabled = true;
		}
	}
	
	protected void DisableFingerGestures ()
	{
		foreach (FingerGestures formGestures in NGUITools.FindActive<FingerGestures>()) {
			formGestures.enabled = false;
		}
	}
	
	public virtual void Awake()
	{
		if (isBaseScene)
		{
			HNSceneManager.instance.PushScene(this);
		}
	}
	
	public virtual void Update ()
	{
        // Runs every frame, but only when the current scene allows notifications. The launch flag
        // is cleared before the list opens, so the first enabled scene to see it is the only one
        // that acts.
        if (HNSceneManager.instance.currentScene == null || !HNSceneManager.instance.currentScene.allowShowNotification)
	    {
	        return;
	    }

		if (isEnabled) {
			if (AppController.instance != null && AppController.instance.isLaunchForTelegram) {
				AppController.instance.isLaunchForTelegram = false;
				AppController.instance.remoteNotification = null;
				AppController.instance.localNotification = null;
				openTelListScene ();
			}
		}
	}
	
	protected void openTelListScene ()
	{
		// When a message is pending, the chat list is requested over the socket instead of the
		// list scene being opened directly.
		if (AppController.instance.hasPendingMessage) {
            SocketsManager.instance.Send(new ListChatMessage());
		} else {
			HNSceneDelegates.openTelegramListScene (HNSceneManager.SCENE_TRANSITION.TOP_TO_BOTTOM, false);
		}
	}

    public virtual void SceneClosed()
    {
        
    }
	
	public virtual void BlockWithReason (string reason)
	{
		BlockWithReason (reason, null);
	}
	
	public virtual void BlockWithReason (string reason, System.Action callback)
	{
		BlockMask.Instance.ShowWithText (reason, callback);
		Enable = false;
	}
	
	public virtual void Block ()
	{
		BlockMask.Instance.Show ();
		Enable = false;
	}
	
	public virtual void BlockWithLoading ()
	{
		BlockMask.Instance.ShowWithLoading ();
		Enable = false;
	}
	
	public virtual void Unblock (bool isEnable)
	{
		BlockMask.Instance.Hide ();
		Enable = isEnable;
	}
	
	public virtual void Unblock ()
	{
		Unblock (true);
	}
	
	public virtual void SceneWillAppear ()
	{
	}
	
	public virtual void SceneWillDisappear ()
	{
		Enable = false;
	}
	
	public virtual void SceneDidAppear ()
	{
        // Compares the exact type name, so only a class named DuelScene skips GamePlayState.
        if (GetType().Name != "DuelScene")
        {
            GamePlayState.EnterScene(this);
        }
        
		Enable = true;
        SocketsManager.instance.RegisterMessageHandler(this);
	}
	
	public virtual void SceneDidDisappear ()
	{
        SocketsManager.instance.UnregisterMessageHandler(this);
		// Unblock(false) hides the mask but leaves the scene disabled.
		Unblock (false);
	}
	
	public virtual void SceneWillClose ()
	{
	}
	
	public virtual void SceneDidClose ()
	{
	}

	public virtual void OnLevelWillUnload ()
	{
		Enable = false;
        SocketsManager.instance.UnregisterMessageHandler(this);
	}

    public virtual void OnNavigation(Hashtable parameters)
    {
    }

    public virtual void OnQuickResume()
    {
    }
}
