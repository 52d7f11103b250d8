/*
 * Re-signs in with the session id stored in PlayerPrefs and restores the user context when the
 * reply comes. Update sends the request while in INIT and stays quiet in WAITING. In SUCCEED,
 * Update destroys the object. The component is registered with SocketsManager for its whole
 * lifetime so the response handler can reach it. A failed reply resets to INIT and hands control
 * to AppController.
 */
using UnityEngine;
using System.Collections;

public class SimpleReSignIn : MonoBehaviour
{
	private enum State
	{
		INIT,
		WAITING,
		SUCCEED
	}
	
	/// <summary>
	/// Defaults to INIT, so the first Update sends the request.
	/// </summary>
	private State state;
	public bool navigateToSaloon;
	
	public void Start ()
	{
		SocketsManager.instance.RegisterMessageHandler(this);
	}
	
	public void OnDestroy ()
	{
		SocketsManager.instance.UnregisterMessageHandler(this);
	}
	
	public void Update ()
	{
		switch (state)
		{
		case State.INIT:
			// With no stored session id the state stays INIT, so this runs and logs on every
			// frame.
			SendSSOSignInMessage();
			break;
		case State.SUCCEED:
			Destroy(gameObject);
			break;
		}
	}
	
	public void SendSSOSignInMessage ()
	{
		string sessionId = PlayerPrefs.GetString("ACCOUNT_SESSION_ID", string.Empty);
		bool flag = string.IsNullOrEmpty(sessionId);
		if (flag)
		{
			HNDebug.Log("Wrong place to use HNSignInModule !");
		}
		else
		{
			HNMessageHandler.instance.SendSSOSignInMessage(sessionId);
			// WAITING keeps Update from sending again until a response arrives.
			state = State.WAITING;
		}
	}
	
	public bool OnSSOSignInResponseMessage (SSOSignInResponseMessage msg)
	{
		HNDebug.Log("======!!!=====SimpleReSignIn, OnSSOSignInResponseMessage ");
		
		SIGN_IN_CODE result = msg.Result_code;
		switch (result)
		{
		case SIGN_IN_CODE.SUCCEED:
			// Without a user context the state stays WAITING and no navigation happens.
			if(UserContext.instance == null){
				HNDebug.LogWarning("~current usercontext is null");
				break;
			}
			UserContext.instance.me = new HNPlayer(msg.Get_my_info_resp.Player);
			UserContext.instance.winCount = msg.Win_count;
			UserContext.instance.loseCount = msg.Lose_count;
			UserContext.instance.shitlistIdSet.Clear();
			UserContext.instance.blockedIdSet.Clear();
			HNMessageHandler.instance.OnGetMyInfoResponseMessage(msg.Get_my_info_resp);
			if (TutorialUtils.CurrentFixedStep == 30)
			{
				HNLocationManagerController.StartUpdatingLocation();
			}
			// Delayed messages are sent only after the player data above is restored.
			SocketsManager.instance.SendAllDelayedMessages();
			DecideAndNavigate();
			this.state = State.SUCCEED;
			// A duplicate-login dialog still open from before is closed once sign-in succeeds.
			if (AlertDialogModule.CurrentDialog != null && AlertDialogModule.CurrentDialog.slug == AlertDialogModule.DUPLICATE_LOGIN_SLUG)
			{
				AlertDialogModule.CurrentDialog.PopOff();
				AlertDialogModule.RemoveData();
			}
			break;
		default:
			// Back in INIT, the next Update sends the sign-in again with whatever session id is
			// stored then.
			this.state = State.INIT;
			AppController.instance.ReSignInFromStart();
			break;
		}
		return true;
	}
	
	private void DecideAndNavigate ()
	{
		// The saloon path only loads PreSaloonScene. It skips the unblock, the login-finished flag
		// and the navigation below.
		if (navigateToSaloon == true) {
			StartCoroutine(GoToPreSaloon());
			return;
		}

		HNSceneManager.instance.currentScene.Unblock();
		UserContext.instance.isLoginFinished = true;
		
		HNPlayerStateManager.UpdatePlayerStateAfterReconnect();
		
		// HNTools may set pendingNavigation Data
		Hashtable notificationData = HNToolsController.NotificationData;
		AppController.instance.DoNavigate(notificationData);
	}
	
	IEnumerator GoToPreSaloon()
	{
		if (AlertDialogModule.CurrentDialog != null) {
			AlertDialogModule.CurrentDialog.PopOff();
		}
		// The scene name is recorded before the asynchronous load starts.
		HNSceneManager.instance.levelBeingLoaded = "PreSaloonScene";
		AsyncOperation async = HNSceneManager.instance.LoadLevelAsync("PreSaloonScene");
		yield return async;
	}
}
