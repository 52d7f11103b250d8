/*
 * Runs the account start-up flow. Start registers this object for socket and Facebook callbacks
 * and connects; once server settings are ready, the saved session kind decides the next step: sign
 * in, sign up through a new anonymous session, or open a login selection scene. The static
 * situation field acts as the shared state machine: Open sets it, and every handler reads and
 * rewrites it. Update polls each frame: it starts the pre-lobby resource download, queues the next
 * level once CouldLoadSaloon agrees, and destroys this scene when that level is ready. Block and
 * Unblock bracket each server request.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Registered with SocketsManager in Start as the handler for the On...Message methods, and passed
/// as the IAccountEventHandler to the Facebook wrapper and the SSO sub-scenes, which call back into
/// it.
/// </summary>
public class AccountManageScene : HNNGUIScene, IAccountEventHandler {

	/// <summary>
	/// Static so Open can set it before the scene exists, and it keeps its value across scene
	/// reloads. Handlers overwrite it as the flow advances; for example, SSO_RECORD_LOGIN becomes
	/// NEED_GENDER_PICK once the record scene finishes.
	/// </summary>
	public static AccountUtils.SITUATION situation;

	/// <summary>
	/// Filled by PreloadAssetsBeforeSaloon through RegisterAvatarElement, which keeps each element
	/// only once.
	/// </summary>
	List<AvatarElement> preloadAvatarElements = new List<AvatarElement>();
	/// <summary>
	/// Set once in UpdateBeforeSaloonResource so the download is requested a single time. While it
	/// is true and resourceUpdateDone is false, CouldLoadSaloon refuses to switch and the progress
	/// poll keeps rescheduling itself.
	/// </summary>
	private bool resourceUpdateStarted = false;
	/// <summary>
	/// Set by RequestedUpdateWasDone when a pre-lobby label finishes.
	/// </summary>
	private bool resourceUpdateDone = false;
	private string beforeSaloonLabel = HNResourceDelegate.LABEL_BEFORE_SALOON;
	/// <summary>
	/// Guard for the coroutine that Update starts every frame: the first pass that gets through
	/// sets it, so later passes exit. OnComicDidFinished clears it again.
	/// </summary>
	private bool switchingScene = false;
	/// <summary>
	/// Chosen in StartLoadNextLevel, either from notification data or as the lobby.
	/// </summary>
	private string nextLevelName;
	/// <summary>
	/// Request flag read by Update. It turns into a single additive load and is then cleared.
	/// </summary>
	private bool loadNextLevelAsync = false;
	/// <summary>
	/// True after an SSO login, link or replace. A later successful sign-up then opens the record
	/// scene instead of going straight to NEED_GENDER_PICK; SSOSignUPRecordDone clears it.
	/// </summary>
	private bool needSSORecordScene = false;
	/// <summary>
	/// Non-null once loading has begun, so Update never starts the load twice and afterwards only
	/// polls isDone.
	/// </summary>
	private AsyncOperation nextLevelLoading = null;

	/// <summary>
	/// Last selection scene opened by ShowSSOLoginSelectScene. ErrorAlertCallback re-enables it,
	/// and SceneFadingOut uses it to decide whether to destroy the tracked selection scenes.
	/// </summary>
	private SSOLoginSelectScene ssoLoginSelectScene = null;

	/// <summary>
	/// Destroyed together with this object in SceneFadingOut.
	/// </summary>
	public GameObject renderCameraObj;

	/// <summary>
	/// Assigned in Start and cleared in OnDestroy.
	/// </summary>
	public static AccountManageScene instance = null;
	/// <summary>
	/// First clears duel and reward state carried over from earlier scenes. It then registers for
	/// socket and Facebook callbacks before calling ConnectToServer, because the settings reply
	/// that continues the flow is handled by this object. The progress values only ever increase
	/// across the steps.
	/// </summary>
	public void Start()
	{
		LoadingProgress.SetProgress( 130 );

		if( UserContext.instance != null )
		{
			UserContext.instance.needToPlayRewardAnim = false;
			UserContext.instance.cachedDuelResultMessage = null;
		}

		LoadingProgress.SetProgress( 131 );

		DuelContext.instance = null;

		instance = this;

		SocketsManager.instance.RegisterMessageHandler (this);
		
		LoadingProgress.SetProgress( 132 );

		HNFacebookConnectorWrapper.Init (this);

		LoadingProgress.SetProgress( 133 );

		ConnectToServer ();

		viewController.LoadData (new Hashtable () {
			{ "version", Settings.AppVersion }
		});

		// Only the login-required situation marks the player busy here.
		if (situation == AccountUtils.SITUATION.NEED_SSO_LOGIN) {
			HNPlayerStateManager.MarkBusy ();
		}

		LoadingProgress.SetProgress( 134 );
	}

	/// <summary>
	/// Polled pipeline. It starts the resource update when it can, tries the scene switch, begins
	/// the queued level load, and fades out once loading is finished. The coroutine starts every
	/// frame, but it returns at once unless CouldLoadSaloon holds and switchingScene is false.
	/// </summary>
	public void Update()
	{
		UpdateBeforeSaloonResource ();

		StartCoroutine (SwitchToComicOrSaloonScene ());

		// Begins the additive load exactly once; later frames see nextLevelLoading set and only
		// check isDone.
		if (loadNextLevelAsync && nextLevelLoading == null)
		{
			nextLevelLoading = HNSceneManager.instance.LoadLevelAdditiveAsync (nextLevelName);
			loadNextLevelAsync = false;
		}

		if (nextLevelLoading != null && nextLevelLoading.isDone)
		{
			// The lobby needs its own preparation after loading, so fade-out waits for
			// IsScenePrepared. Any other target fades out as soon as its load completes.
			if (nextLevelName == "SaloonScene") {
			
				if (IsSaloonReadyToShow ())
					SceneFadingOut ();
			} else {
				SceneFadingOut ();
			}
		}
	}

	private bool IsSaloonReadyToShow()
	{
		if (SaloonScene.instance != null) {
			return SaloonScene.instance.IsScenePrepared ();
		}
		return false;
	}

	/// <summary>
	/// Hands control to the loaded level. It enables the lobby camera, destroys the tracked
	/// selection scenes, then destroys this object and the render camera. Destroying this object
	/// triggers OnDestroy, which unregisters the handlers.
	/// </summary>
	private void SceneFadingOut()
	{
		if (SaloonScene.instance != null) {
			SaloonScene.instance.mainCamera.enabled = true;
		}

		SaloonCharacterManager.HighlightCharacter ();
	
		if (ssoLoginSelectScene) {
			foreach(SSOLoginSelectScene ssoScene in SSOLoginSelectScene.ssoLoginSelectScenes) {
		        Destroy(ssoScene.gameObject);
			}
		}
		// Cleared even when no selection scene was opened, so the static list starts empty the
		// next time this scene runs.
		SSOLoginSelectScene.ssoLoginSelectScenes.Clear();

		if (UserContext.instance != null) {
			UserContext.instance.saveCharacterInfo = null;
		}
		
		Destroy(this.gameObject);
		Destroy(renderCameraObj);
	}

	/// <summary>
	/// Undoes Start: hides the block mask, cancels the pending CheckUpdatingProgress invoke, and
	/// unregisters from sockets and Facebook.
	/// </summary>
	public void OnDestroy()
	{
		BlockMask.Instance.Hide();
		CancelInvoke("CheckUpdatingProgress");

		instance = null;

		SocketsManager.instance.UnregisterMessageHandler (this);

		HNFacebookConnectorWrapper.FinishedLaunchFacebook ();
	}

	/// <summary>
	/// When already connected, the flow continues immediately through ProceedSSO. Otherwise
	/// ProceedSSO is reached later from OnGetServerSettingsResponseMessage.
	/// </summary>
	public void ConnectToServer()
	{
		IncreaseProgressBar (LoadingProgressBar.STEPS.HTTP_CONNECTION);

		if (!SocketsManager.instance.IsConnected ()) {
			HNDebug.Log("=== ConnectToServer ===");
			SocketsManager.instance.ConnectToServer ();
		} else {
			ProceedSSO ();
		}
	}

	/// <summary>
	/// The shared handler applies the settings first, because ProceedSSO requires
	/// ServerConfigsReady before it does anything.
	/// </summary>
	public bool OnGetServerSettingsResponseMessage(GetServerSettingsResponseMessage msg) {
	
		HNDebug.Log ("=== GetServerSettingsResponseMessage ===");
		HNMessageHandler.instance.OnGetServerSettingsResponseMessage (msg);

		ProceedSSO ();
		return true;
	}

	/// <summary>
	/// Reached both from ConnectToServer and from the settings reply. It returns silently until the
	/// socket and the server configs are both ready, so an early call does nothing and the later
	/// call does the work. LOGIN_DEV skips the session check and goes straight to the next level.
	/// </summary>
	public void ProceedSSO()
	{
		HNDebug.Log ("=== ProceedSSO ===");
		if (!SocketsManager.instance.IsConnected () || !AppController.instance.ServerConfigsReady ()) {
			return;
		}

		if (situation == AccountUtils.SITUATION.LOGIN_DEV) {

			StartLoadNextLevel ();

		} else {
		
			IncreaseProgressBar (LoadingProgressBar.STEPS.RECEIVE_SERVER_SETTINGS);

			HandleSSOSession ();
		}
	}

	public override void SceneDidAppear ()
	{

	}

	public override void SceneDidDisappear ()
	{

	}



	/// <summary>
	/// Maps the saved session kind to a handler. A NONE status first forces situation to
	/// NEED_SSO_LOGIN, so HandleNoneSession always reaches its selection-scene branch. FACEBOOK
	/// never sends a sign-in from here.
	/// </summary>
	public void HandleSSOSession()
	{
		AccountUtils.SSO_SESSION_STATUS ssoSessionStatus = AccountUtils.GetSSOSessionStatus ();

		switch (ssoSessionStatus) {
		case AccountUtils.SSO_SESSION_STATUS.NONE:
			situation = AccountUtils.SITUATION.NEED_SSO_LOGIN;
			HandleNoneSession ();
			break;
		case AccountUtils.SSO_SESSION_STATUS.ANONYMOUS:
			HandleAnonySession ();
			break;
		case AccountUtils.SSO_SESSION_STATUS.NORMAL:
			HandleNormalSession ();
			break;
		case AccountUtils.SSO_SESSION_STATUS.FACEBOOK:
			HandleFBSession ();
			break;
		}
	}

	void HandleNoneSession ()
	{
		if (situation == AccountUtils.SITUATION.LOGIN_MAIN || situation == AccountUtils.SITUATION.NEED_SSO_LOGIN) {

			ShowSSOLoginSelectScene ();

		} else {
		
			HNDebug.LogWarning ("Warning, can't get valid SSO session!!");
		}
	}

	/// <summary>
	/// An anonymous session signs in directly only in the two main-login situations. Any other
	/// situation, such as NEED_SSO_LOGIN, opens the selection scene instead.
	/// </summary>
	void HandleAnonySession ()
	{
		if (situation == AccountUtils.SITUATION.LOGIN_MAIN || situation == AccountUtils.SITUATION.NEED_LOGIN_MAIN) {
			
			SendSSOSignInMessage ();

		} else {
		
			ShowSSOLoginSelectScene ();
		}
	}

	/// <summary>
	/// A normal session signs in only in the main-login situations; otherwise it just logs a
	/// warning and the flow stops here.
	/// </summary>
	void HandleNormalSession ()
	{
		if (situation == AccountUtils.SITUATION.LOGIN_MAIN || situation == AccountUtils.SITUATION.NEED_LOGIN_MAIN) {
			SendSSOSignInMessage ();
		} else {
			HNDebug.LogWarning("Warning, already have normal session!!");
		}
	}

	void HandleFBSession ()
	{
		HNFacebookConnectorWrapper.FinishedLaunchFacebook ();
	}

	/// <summary>
	/// Runs after the record scene closes and picks the next step from situation. A login record
	/// moves to NEED_GENDER_PICK, which CouldLoadSaloon accepts. A replace record commits the new
	/// session and marks success. The dev, update and SSO-login situations load the next level
	/// directly. Any other value only logs.
	/// </summary>
	void handlerAfterSSORecord ()
	{
		if (situation == AccountUtils.SITUATION.SSO_RECORD_LOGIN) {
			
			situation = AccountUtils.SITUATION.NEED_GENDER_PICK;

		} else if (situation == AccountUtils.SITUATION.SSO_RECORD_REPLACE) {
			
			// false commits the pending id: NEW_ACCOUNT_SESSION_ID becomes ACCOUNT_SESSION_ID.
			UpdateSSOLoginData (false);

			situation = AccountUtils.SITUATION.SSO_REPLACE_SUCCESS;

		} else if (situation == AccountUtils.SITUATION.LOGIN_DEV ||
			situation == AccountUtils.SITUATION.NEED_SSO_UPDATE ||
			situation == AccountUtils.SITUATION.NEED_SSO_LOGIN) {

			if (HNTapjoyController.instance) {

				HNTapjoyController.instance.CompleteRegistration ();
			}

			StartLoadNextLevel ();
		} else {
		
			HNDebug.Log (string.Concat ("Error!! ", situation));
		}
	}

	/// <summary>
	/// The flag is set before signing in. If the server then answers NEED_SSO_SIGNUP, the resulting
	/// sign-up success opens the record scene.
	/// </summary>
	public void LoginSSOSucceed ()
	{
		needSSORecordScene = true;

		if(situation == AccountUtils.SITUATION.LOGIN_MAIN ||
			situation == AccountUtils.SITUATION.NEED_LOGIN_MAIN ||
			situation == AccountUtils.SITUATION.NEED_SSO_LOGIN) {

			SendSSOSignInMessage ();

		} else {
		
			HNDebug.Log (string.Concat("Error!! ", situation));
		}
	}

	/// <summary>
	/// Opens the record scene at once with this object as its callback target; SSOSignUPRecordDone
	/// then continues the flow.
	/// </summary>
	public void LinkSSOSucceed()
	{
		needSSORecordScene = true;

		SSOSignUpRecordScene.Open (this);
	}

	/// <summary>
	/// Returns without effect when no Facebook email is stored. Otherwise it reuses the email login
	/// scene if it is on top, or opens a new one.
	/// </summary>
	public void VerifyFacebookEmail()
	{
		string email = AccountUtils.GetFacebookEmail ();
		if (System.String.IsNullOrEmpty (email)) {
			return;
		}

		if (HNSceneManager.instance.currentScene.GetType () == typeof(SSOEmailLoginScene)) {

			EnableCurrentSSOScene ();

		} else {
			
			SSOEmailLoginScene.Open (this);
		}
	}

	/// <summary>
	/// Sends the current id and the pending new id. OnReplaceSSOAccountResponseMessage unblocks the
	/// UI or continues.
	/// </summary>
	public void ReplaceSSOAccount()
	{
		Block ();

		ReplaceSSOAccountMessage replaceMsg = new ReplaceSSOAccountMessage ();

		replaceMsg.Old_session_id = PlayerPrefs.GetString ("ACCOUNT_SESSION_ID");
		replaceMsg.New_session_id = PlayerPrefs.GetString ("NEW_ACCOUNT_SESSION_ID");

		SocketsManager.instance.Send (replaceMsg);
	}

	/// <summary>
	/// Handles the player skipping login. Main-login situations always create a new anonymous
	/// session, LOGIN_DEV moves on, and NEED_SSO_LOGIN reuses an existing anonymous session if one
	/// exists. Any other situation does nothing.
	/// </summary>
	public void LoginSSOLater()
	{
		if (situation == AccountUtils.SITUATION.LOGIN_MAIN || situation == AccountUtils.SITUATION.NEED_LOGIN_MAIN) {
			CreateAnonymousSession ();
		} else if (situation == AccountUtils.SITUATION.LOGIN_DEV) {
			StartLoadNextLevel ();
		} else if (situation == AccountUtils.SITUATION.NEED_SSO_LOGIN) {
			if (AccountUtils.HaveAnonymousSession ()) {
				StartLoadNextLevel ();
			} else {
				CreateAnonymousSession ();
			}
		}
	}

	public void FacebookLoginSSOFailed ()
	{
		EnableCurrentSSOScene ();
	}

	/// <summary>
	/// Pops the record scene only while it is still on top, then lets handlerAfterSSORecord choose
	/// the next step.
	/// </summary>
	public void SSOSignUPRecordDone ()
	{
		needSSORecordScene = false;

		HNScene topScene = HNSceneManager.instance.currentScene;
		if (topScene.GetType () == typeof(SSOSignUpRecordScene)) {
			HNSceneManager.instance.PopScene (topScene);
		}

		handlerAfterSSORecord ();
	}
	
	/// <summary>
	/// Handles the sign-in reply. On success it builds the user context, flushes unsent logs and
	/// delayed messages, and fixes the tutorial step. It then does one of three things: returns to
	/// sign-up preparation, shows the email login for a post-gender-pick login, or hands the player
	/// data to the shared handler. Failures unblock the UI and show alerts; retry alerts carry a
	/// Hashtable that RetryOnServerError reads.
	/// </summary>
	public bool OnSSOSignInResponseMessage(SSOSignInResponseMessage msg)
	{
		HNDebug.Log ("=====OnSSOSignInResponseMessage=======" + msg.Result_code+msg.Desc);

		switch (msg.Result_code) {
		case SIGN_IN_CODE.SUCCEED:
			IncreaseProgressBar (LoadingProgressBar.STEPS.LOGIN);

			CleanSSOScene ();

			UserContext uc = new UserContext(new HNPlayer(msg.Get_my_info_resp.Player));
			uc.winCount = msg.Win_count;
			uc.loseCount = msg.Lose_count;

			HNDebug.Log("Who am I? " + uc.me.Name+ "; Am I Female? " + uc.me.Is_female);

			LogSystem.LoadUnsentActivityLogs ();
			LogSystem.SendLogToServer (null, false);

			SocketsManager.instance.SendAllDelayedMessages ();

			// Without server sync, only players at or above LEVEL_NO_TUTORIAL move to the final
			// step, and everyone else keeps the locally stored step. With sync, lower-level
			// players take the step name sent by the server.
			if (!Settings.needSyncTUTProgressWithServer) {

				if (UserContext.instance.me.Level >= TutorialUtils.LEVEL_NO_TUTORIAL) {
					TutorialUtils.CurrentFixedStep = Convert.ToInt32(TutorialUtils.TUTORIAL_FIXED_STEPS.EXPERT_SET_COMPLETE);
				}
			} else {
		
				if (msg.Get_my_info_resp.Player.Level >= TutorialUtils.LEVEL_NO_TUTORIAL) {
					TutorialUtils.CurrentFixedStep = Convert.ToInt32(TutorialUtils.TUTORIAL_FIXED_STEPS.EXPERT_SET_COMPLETE);
				} else {
					TutorialUtils.SetCurrentFixedStepByName (msg.Get_my_info_resp.Hnu_tutorial_fixed_step);
				}
			}

			PlayerPrefs.Save();

			// Location updates start only for players who have finished the tutorial.
			if (TutorialUtils.CurrentFixedStep == Convert.ToInt32 (TutorialUtils.TUTORIAL_FIXED_STEPS.EXPERT_SET_COMPLETE)) {
			
				HNLocationManagerController.StartUpdatingLocation ();
			}
				
			// A player still at PICK_MALE_URL goes back into sign-up preparation. situation is
			// left as it was, so no ready state is set on this path.
			if (TutorialUtils.CurrentFixedStep == Convert.ToInt32 (TutorialUtils.TUTORIAL_FIXED_STEPS.PICK_MALE_URL)) {
				AppController.instance.PrepareSignUp ();
			} else {
				situation = AccountUtils.SITUATION.LOGIN_SUCCEED;

				// The key marks a login requested after gender picking. situation becomes
				// LOGIN_DEV, overriding the LOGIN_SUCCEED just set, so CouldLoadSaloon stays false
				// and the email login variant opens. StartLoadNextLevel deletes the key later.
				if (PlayerPrefs.HasKey ("SSO_LOGIN_AFTER_GENDER_PICKING")) {

					situation = AccountUtils.SITUATION.LOGIN_DEV;
					ShowSSOLoginSelectScene ();

				} else {
					HNMessageHandler.instance.OnGetMyInfoResponseMessage (msg.Get_my_info_resp);

					AppController.instance.wProductHelper.InitProductsData ();
				}
			}

			break;

		// The UI is not unblocked here; the alert's button carries the update URL from the reply.
		case SIGN_IN_CODE.NEW_VERSION:

			AlertDialogModule.Alert(
				new TDialog() {
					Title = HNStrings.Get(HNString.UPDATE_TITLE),
					Desc = msg.Desc,
					No_slug = "upgrade",
					No_btn = HNStrings.Get(HNString.UPDATE),
					No_action = msg.Url,
					Show_now = true
				}
			);

			break;

		// Resets the local account and shows the login choice again.
		case SIGN_IN_CODE.NEW_SIGNIN:
			Unblock();

			AlertDialogModule.Alert(HNStrings.Get(HNString.COMMON_WARNING), msg.Desc, HNStrings.Get(HNString.OK));

			AccountUtils.ResetAccount(false);

			ShowSSOLoginSelectScene ();

			break;

		case SIGN_IN_CODE.UPDATE_SSO_SCENE:
			Unblock();
			situation = AccountUtils.SITUATION.NEED_SSO_UPDATE;
			ShowSSOLoginSelectScene ();

			break;

		// The session has no account yet, so the same stored session id is sent as a sign-up while
		// the UI stays blocked.
		case SIGN_IN_CODE.NEED_SSO_SIGNUP:
			SendSSOSignUpMessage ();
			break;

		case SIGN_IN_CODE.DATABASE_ERROR:
			Unblock();
			AlertDialogModule.Alert( HNStrings.Get(HNString.COULD_NOT_CONNECTED), msg.Desc, null, HNStrings.Get(HNString.RETRY_BUTTON), RetryOnServerError, new Hashtable () { { "isSignInError", true } } );
			break;

		// Differs from DATABASE_ERROR only by needsReconnect, so Retry reconnects the socket
		// instead of resending sign-in.
		case SIGN_IN_CODE.SERVER_BUSY:
			Unblock();
			AlertDialogModule.Alert( HNStrings.Get(HNString.COULD_NOT_CONNECTED), msg.Desc, null, HNStrings.Get(HNString.RETRY_BUTTON), RetryOnServerError, new Hashtable () { { "isSignInError", true }, { "needsReconnect", true } } );
			break;

		default:
			Unblock();
			AlertDialogModule.Alert(HNStrings.Get(HNString.ERROR), msg.Desc, HNStrings.Get(HNString.OK));
			HNDebug.Log("Can not resolve SignInResponseMessage.Result_code: " + msg.Result_code);
			
			break;
		}

		// Checked after the switch, so a success that moved the step away from INIT logs nothing
		// here.
		if (TutorialUtils.CurrentFixedStep == Convert.ToInt32 (TutorialUtils.TUTORIAL_FIXED_STEPS.INIT)) {
			LogSystem.LogTutorialStage (LogSystem.TUTORIAL_SUBSTAGE.SERVER_AUTH, msg.Result_code==SIGN_IN_CODE.SUCCEED ? LogSystem.TUTORIAL_ACTION.GET_RESPONSE_SUCCESS : LogSystem.TUTORIAL_ACTION.GET_RESPONSE_FAIL);
		}


		return true;
	}

	/// <summary>
	/// Handles the sign-up reply. Success starts a fresh player with zero wins and losses at the
	/// INIT tutorial step. It then either opens the record scene (after an SSO login or link) or
	/// sets NEED_GENDER_PICK, which lets Update switch scenes.
	/// </summary>
	public bool OnSSOSignUpResponseMessage(SSOSignUpResponseMessage msg)
	{
		HNDebug.Log ("=====OnSSOSignUpResponseMessage=======" + msg.Result_code);

		switch (msg.Result_code) {
		case SIGN_UP_CODE.SUCCEED:
			IncreaseProgressBar (LoadingProgressBar.STEPS.LOGIN);

			CleanSSOScene ();

			UserContext uc = new UserContext(new HNPlayer(msg.Get_my_info_resp.Player));
			uc.winCount = 0;
			uc.loseCount = 0;

			var ssoSessionStatus = AccountUtils.GetSSOSessionStatus ();
			// Registration completion is reported only for non-anonymous sessions.
			if (ssoSessionStatus != AccountUtils.SSO_SESSION_STATUS.ANONYMOUS && HNTapjoyController.instance) {
				HNTapjoyController.instance.CompleteRegistration ();
			}

			TutorialUtils.CurrentFixedStep = Convert.ToInt32(TutorialUtils.TUTORIAL_FIXED_STEPS.INIT);

			HNMessageHandler.instance.OnGetMyInfoResponseMessage (msg.Get_my_info_resp);

			SocketsManager.instance.SendAllDelayedMessages ();

			if (needSSORecordScene) {
				
				situation = AccountUtils.SITUATION.SSO_RECORD_LOGIN;

				SSOSignUpRecordScene.Open (this);

			} else {
				
				situation = AccountUtils.SITUATION.NEED_GENDER_PICK;
			}
			break;

		// The account already exists, so the flow signs in with the same stored session id
		// instead.
		case SIGN_UP_CODE.NEED_SSO_SIGNIN:
			SendSSOSignInMessage ();
			break;

		// Resets the local account; no login scene is reopened on this path.
		case SIGN_UP_CODE.ANONYMOUS_MISSING:
			Unblock();
			AccountUtils.ResetAccount(false);
			AlertDialogModule.Alert(HNStrings.Get(HNString.ERROR), msg.Desc, HNStrings.Get(HNString.OK));
			break;
			
		// isSignInError false makes Retry resend the sign-up.
		case SIGN_UP_CODE.DATABASE_ERROR:
			Unblock();			
			AlertDialogModule.Alert( HNStrings.Get(HNString.COULD_NOT_CONNECTED), msg.Desc, null, HNStrings.Get(HNString.RETRY_BUTTON), RetryOnServerError, new Hashtable () { { "isSignInError", false } } );
			break;

		default:
			Unblock();
			AlertDialogModule.Alert(HNStrings.Get(HNString.ERROR), msg.Desc, HNStrings.Get(HNString.OK));
			HNDebug.Log("Can not resolve SSOSignUpResponseMessage.Result_code: " + msg.Result_code);

			break;
		}

		// A success has just set the step to INIT, so a successful sign-up is always logged.
		if (TutorialUtils.CurrentFixedStep == Convert.ToInt32 (TutorialUtils.TUTORIAL_FIXED_STEPS.INIT)) {
			LogSystem.LogTutorialStage (LogSystem.TUTORIAL_SUBSTAGE.SERVER_REGISTER, msg.Result_code==SIGN_UP_CODE.SUCCEED ? LogSystem.TUTORIAL_ACTION.GET_RESPONSE_SUCCESS : LogSystem.TUTORIAL_ACTION.GET_RESPONSE_FAIL);
		}

		return true;
	}

	/// <summary>
	/// A successful replace does not commit the new id yet. situation becomes SSO_RECORD_REPLACE
	/// and the record scene opens; handlerAfterSSORecord commits the id afterwards. RELOGIN asks
	/// the player what to do, and any other code reverts the pending login data.
	/// </summary>
	public bool OnReplaceSSOAccountResponseMessage(ReplaceSSOAccountResponseMessage msg)
	{
		HNDebug.Log ("==========OnReplaceSSOAccountResponseMessage==========");
		if (msg.Result_code == REPLACE_SSOACCOUNT_CODE.SUCCEED) {
			
			IncreaseProgressBar (LoadingProgressBar.STEPS.LOGIN);

			CleanSSOScene ();

			situation = AccountUtils.SITUATION.SSO_RECORD_REPLACE;

			needSSORecordScene = true;

			SSOSignUpRecordScene.Open (this);
		} else if (msg.Result_code == REPLACE_SSOACCOUNT_CODE.RELOGIN) {
		
			Unblock();

			ShowAskReplaceSSOAccountAlert ();

		} else {
		
			Unblock();
			AlertDialogModule.Alert(HNStrings.Get(HNString.ERROR), msg.Desc, HNStrings.Get(HNString.OK));
			UpdateSSOLoginData (true);
		}
		return true;
	}

	/// <summary>
	/// Called both as the download callback and directly from UpdateBeforeSaloonResource. Unity's
	/// overloaded null check returns early once this scene has been destroyed. Labels other than
	/// the two pre-lobby ones are ignored. Setting resourceUpdateDone unblocks CouldLoadSaloon and
	/// stops CheckUpdatingProgress from rescheduling.
	/// </summary>
	public void RequestedUpdateWasDone (string resName, bool success)
	{
		HNDebug.Log ("[AccountManageScene] RequestedUpdateWasDone: " + resName);

		if (this == null)
			return;

		if (resName != HNResourceDelegate.LABEL_BEFORE_SALOON && resName != HNResourceDelegate.LABEL_BEFORE_SALOON_TUTORIAL )
			return;

		resourceUpdateDone = true;
		PreloadAssetsBeforeSaloon (); 

		IncreaseProgressBar( LoadingProgressBar.STEPS.RESOURCE_UPDATE_COMPLETE );

		if (TutorialUtils.CurrentFixedStep == Convert.ToInt32 (TutorialUtils.TUTORIAL_FIXED_STEPS.INIT)) {
			LogSystem.LogTutorialStage (LogSystem.TUTORIAL_SUBSTAGE.RESOURCE_UPDATE, LogSystem.TUTORIAL_ACTION.UPDATE_TUTORIAL_SUCCESS);
		}
	}

	/// <summary>
	/// Clearing the guard lets a later SwitchToComicOrSaloonScene pass run again.
	/// </summary>
	public void OnComicDidFinished(string lastPageName)
	{
		switchingScene = false;
	}

	/// <summary>
	/// A status_code of 1 counts as success. The new id is stored and saved as anonymous before
	/// sign-up, because SendSSOSignUpMessage reads it back from PlayerPrefs.
	/// </summary>
	public void OnAnonymousSessionsCompleted(UserInfoResponse response)
	{
		if (response.Status.status_code != StatusInfo.SUCCESS) {
		
			Unblock();
			ShowErrorAlert (response.Status);
		}
		else {
		
			PlayerPrefs.SetString ("ACCOUNT_SESSION_ID", response.Context.session_id);
			PlayerPrefs.SetInt("ACCOUNT_SESSION_IS_ANON", 1);

			PlayerPrefs.Save();

			if (UserContext.instance != null) {
				UserContext.instance.accountSessionIsAnonymous = true;
			}

			SendSSOSignUpMessage ();
		}
	}

	void ShowErrorAlert(StatusInfo status)
	{
		AlertDialogModule.Alert (HNStrings.Get (HNString.ERROR), status.message, null, HNStrings.Get (HNString.OK), ErrorAlertCallback);
	}
    
	/// <summary>
	/// Re-enables the last opened selection scene, if there is one, after the error alert closes.
	/// </summary>
	public void ErrorAlertCallback (string buttonIdentifier, string inputText, object context)
	{
		if (ssoLoginSelectScene) {
			ssoLoginSelectScene.Enable = true;
		}
	}
	
	void ShowAskReplaceSSOAccountAlert ()
	{
		AlertDialogModule.Alert (HNStrings.Get (HNString.REGISTER_ERROR), HNStrings.Get (HNString.ALERT_SSO_REPLACE), HNStrings.Get (HNString.CONFIRM), HNStrings.Get (HNString.CANCEL), ReplaceSSOAccountCallback);
	}

	/// <summary>
	/// Buttons are told apart by comparing their localized labels with HNStrings.Get(CANCEL).
	/// Cancel runs UpdateSSOLoginData(false), which makes the pending id current, then reconnects;
	/// the email relogin action runs only when the last login was not through Facebook. Confirm
	/// reverts the pending login data and returns to the current SSO scene, or opens a selection
	/// scene.
	/// </summary>
	void ReplaceSSOAccountCallback (string identifier, string inputText, object context)
	{
		if (identifier == HNStrings.Get (HNString.CANCEL)) {
		
			UpdateSSOLoginData (false);

			Block ();

			if (SSOEmailLoginScene.relogin != null && !SSOLoginSelectScene.lastLoginWithFacebook) {
			
				AppController.instance.ReconnectToServer ();

				SSOEmailLoginScene.relogin ();

			} else {
				
				AppController.instance.ReconnectToServer ();
			}
		} else {
		
			UpdateSSOLoginData (true);

			HNScene topScene = HNSceneManager.instance.currentScene;

			if ( !EnableCurrentSSOScene() ) {
				ShowSSOLoginSelectScene ();
			}
		}
	}

	/// <summary>
	/// Reads the flags packed by the failed reply. For example, a sign-in DATABASE_ERROR packs
	/// {isSignInError: true}, so Retry resends sign-in. SERVER_BUSY also adds needsReconnect, which
	/// reconnects instead. A sign-up error packs false and resends sign-up.
	/// </summary>
	void RetryOnServerError (string identifier, string inputText, object context)
	{
		Hashtable hashtable = context as Hashtable;
		bool isSignInError = (bool)hashtable["isSignInError"];
		if (isSignInError)
		{
			bool needsReconnect = hashtable.ContainsKey("needsReconnect") && (bool)hashtable["needsReconnect"];
			if (needsReconnect)
			{
				SocketsManager.instance.ReconnectToServer();
			}
			else
			{
				SendSSOSignInMessage ();
			}
		}
		else
		{
			SendSSOSignUpMessage ();
		}
	}

	/// <summary>
	/// Once all the guards pass, it marks switching and fills the READY step. It then waits out the
	/// rest of the progress bar animation plus one frame before queuing the level load.
	/// </summary>
	private IEnumerator SwitchToComicOrSaloonScene()
	{
		if (ComicScene.instance != null)
			yield break;
        
		if (!CouldLoadSaloon()) 
			yield break;

		if (switchingScene) 
			yield break;
		
		switchingScene = true;

		IncreaseProgressBar (LoadingProgressBar.STEPS.READY);

		yield return new WaitForSeconds (TimeLeftToEndProgressBar ());

		((SplashPageController)viewController).EnableAllBullets (true);

		yield return 0;

		StartLoadNextLevel ();
	}

	/// <summary>
	/// Unblocks the UI, then re-enables the top scene only if it is one of the two SSO scenes. A
	/// false result tells callers to open a fresh selection scene.
	/// </summary>
	bool EnableCurrentSSOScene ()
	{
		Unblock();

		HNScene topScene = HNSceneManager.instance.currentScene;

		if (topScene.GetType () == typeof(SSOEmailLoginScene) || topScene.GetType () == typeof(SSOLoginSelectScene)) {

			(topScene as HNNGUIScene).Enable = true;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Acts only when an SSO scene is on top. It pops every tracked selection scene, then pops the
	/// top scene as well unless it is a selection scene, since those are handled through the static
	/// list.
	/// </summary>
	void CleanSSOScene ()
	{
		HNScene topScene = HNSceneManager.instance.currentScene;

		if (topScene.GetType () != typeof(SSOEmailLoginScene) && topScene.GetType() != typeof(SSOLoginSelectScene))
			return;
        
		foreach(SSOLoginSelectScene scene in SSOLoginSelectScene.ssoLoginSelectScenes)
		{
			HNSceneManager.instance.PopScene (scene);
		}
		SSOLoginSelectScene.ssoLoginSelectScenes.Clear();

		if (topScene.GetType () != typeof(SSOLoginSelectScene))
			HNSceneManager.instance.PopScene (topScene);

		Unblock();
	}

	/// <summary>
	/// Used by Block to tell whether this scene itself is frontmost.
	/// </summary>
	bool IsTopScene ()
	{
		HNScene topScene = HNSceneManager.instance.currentScene;
		return (topScene.GetType () == typeof(AccountManageScene));
	}

	/// <summary>
	/// Registration can return null, and elements already in the list are skipped.
	/// </summary>
	void RegisterAvatarElement(string elementName)
	{
		AvatarElement element = AvatarAssetManager.Instance.RegisterElement (elementName);
		if (element == null)
			return;

		if (!preloadAvatarElements.Contains(element))
		{
			preloadAvatarElements.Add(element);
		}
	}

	/// <summary>
	/// Gathers element names from both default dressings and the wildcat dressing; OfType drops any
	/// value that is not a string.
	/// </summary>
	void PreloadAssetsBeforeSaloon()
	{
		List<string>  elementNames = new List<string>();

		elementNames.AddRange(GameUtils.GetDefaultDressing(false).Values.OfType<string>().ToList());
		elementNames.AddRange(GameUtils.GetDefaultDressing(true).Values.OfType<string>().ToList());
		elementNames.AddRange(GameUtils.GetWildcatDressing().Values.OfType<string>().ToList());

		for (int i = 0; i < elementNames.Count; i++)
		{
			RegisterAvatarElement(elementNames[i]);
		}
	}

	/// <summary>
	/// Runs every frame but acts only once, because the started flag is set before the request. A
	/// finished tutorial (EXPERT_SET_COMPLETE) selects LABEL_BEFORE_SALOON; any other step selects
	/// the tutorial label. A label that is already up to date skips the download and calls the
	/// completion handler directly.
	/// </summary>
	void UpdateBeforeSaloonResource()
	{
		if (resourceUpdateStarted)
			return;

		if (!Settings.isResourceManagerEnabled)
			return;

		if (!ResourceManager.readyToDownload)
			return;

		resourceUpdateStarted = true;
			
		string label = TutorialUtils.CurrentFixedStep == Convert.ToInt32 (TutorialUtils.TUTORIAL_FIXED_STEPS.EXPERT_SET_COMPLETE) ? HNResourceDelegate.LABEL_BEFORE_SALOON : HNResourceDelegate.LABEL_BEFORE_SALOON_TUTORIAL;
		beforeSaloonLabel = label;
		
		if (ResourceManager.ResourceUpdateDone (label)) {

			RequestedUpdateWasDone (label, true);

		} else {
		
			// The two-second progress poll starts before the download request.
			CheckUpdatingProgress();

			if (TutorialUtils.CurrentFixedStep == Convert.ToInt32 (TutorialUtils.TUTORIAL_FIXED_STEPS.INIT)) {
				LogSystem.LogTutorialStage (LogSystem.TUTORIAL_SUBSTAGE.RESOURCE_UPDATE, LogSystem.TUTORIAL_ACTION.UPDATE_TUTORIAL);
			}

			ResourceManager.UpdateTopLevelLabel (label, new HNResource.DownloadCallback (RequestedUpdateWasDone));	
		}
	}

	/// <summary>
	/// A switch is allowed only when no resource update is pending, no scene animation is running,
	/// and situation is NEED_GENDER_PICK, SSO_REPLACE_SUCCESS or LOGIN_SUCCEED. Every other
	/// situation keeps waiting.
	/// </summary>
	bool CouldLoadSaloon()
	{
		if (resourceUpdateStarted && !resourceUpdateDone) {
			return false;
		}

		if (HNSceneManager.instance.animatedScene != null)
		{
			return false;
		}

		if (situation == AccountUtils.SITUATION.NEED_GENDER_PICK) 
		{
			return true;
		} 
        
		if (situation == AccountUtils.SITUATION.SSO_REPLACE_SUCCESS) 
		{
			return true;
		}

		if (situation == AccountUtils.SITUATION.LOGIN_SUCCEED)
		{
			return true;
		}
        
		return false;
	}
	
	/// <summary>
	/// Only sets nextLevelName and the request flag; Update performs the actual load.
	/// </summary>
	private void StartLoadNextLevel ()
	{
		LogSystem.LogTutorialStage (LogSystem.TUTORIAL_STAGE.LOADING, LogSystem.TUTORIAL_SUBSTAGE.LEAVE, LogSystem.TUTORIAL_ACTION.LEAVE_FROM_ACCOUNT);

		if (PlayerPrefs.HasKey ("SSO_LOGIN_AFTER_GENDER_PICKING")) {

			PlayerPrefs.DeleteKey ("SSO_LOGIN_AFTER_GENDER_PICKING");
		}

		Hashtable notificationData = HNToolsController.NotificationData;
		if (notificationData != null) 
		{
			APNS_TYPE notificationType;
			string navigationTarget = null;
			// nextLevelName is written through the out parameter. A null name shares the lobby
			// branch for the page target and data.
			NotificationHandler.ExtractNavigationParameters(notificationData, out notificationType, out nextLevelName, out navigationTarget);
			LogSystem.LogClickedNotification(notificationType);

			if (nextLevelName == "SaloonScene" || nextLevelName == null) 
			{
				nextLevelName = "SaloonScene";
				SaloonBaseScene.defaultOpenGUIPageName = navigationTarget;
				SaloonBaseScene.defaultOpenGUIPageData = notificationData;
			} 
			else if (nextLevelName == "StoreScene")
			{
				StoreScene.storeItemLink = navigationTarget;
			}
		} else {
		
			nextLevelName = "SaloonScene";
		}

		loadNextLevelAsync = true;
	}

	/// <summary>
	/// The main-login situations show the select-login variant; every other situation, including
	/// LOGIN_DEV and NEED_SSO_UPDATE, shows the email login variant.
	/// </summary>
	void ShowSSOLoginSelectScene ()
	{
		AccountUtils.SSO_SCENE ssoScene = AccountUtils.SSO_SCENE.EMAIL_LOGIN;
		if (situation == AccountUtils.SITUATION.LOGIN_MAIN || situation == AccountUtils.SITUATION.NEED_LOGIN_MAIN) {
			ssoScene = AccountUtils.SSO_SCENE.SELECT_LOGIN;
		}

		ssoLoginSelectScene = SSOLoginSelectScene.Open (ssoScene, false, this);
	}

	/// <summary>
	/// The tutorial click is logged only at INIT or PICK_MALE_URL. OnAnonymousSessionsCompleted
	/// continues the flow.
	/// </summary>
	void CreateAnonymousSession ()
	{
		Block ();

		if (TutorialUtils.CurrentFixedStep == Convert.ToInt32 (TutorialUtils.TUTORIAL_FIXED_STEPS.INIT) || 
			TutorialUtils.CurrentFixedStep == Convert.ToInt32 (TutorialUtils.TUTORIAL_FIXED_STEPS.PICK_MALE_URL)) {
		
			LogSystem.LogTutorialStage (LogSystem.TUTORIAL_SUBSTAGE.SERVER_AUTH_ANON, LogSystem.TUTORIAL_ACTION.CLICK_SERVER_AUTH_ANON, LogSystem.TUTORIAL_CLICK_TYPE.CLICK_OTHER);
		}
	
		HappyUserServiceController.instance.AnonymousSession(OnAnonymousSessionsCompleted);
	}

	/// <summary>
	/// revert false commits the pending session: it resets the account, copies
	/// NEW_ACCOUNT_SESSION_ID into ACCOUNT_SESSION_ID, and marks it non-anonymous. revert true
	/// clears the Facebook token, expiry and email entries and starts a Facebook logout. Both paths
	/// delete the pending id and save.
	/// </summary>
	void UpdateSSOLoginData(bool revert)
	{
		if (!revert) {
			
			AccountUtils.ResetAccount (true);

			PlayerPrefs.SetString("ACCOUNT_SESSION_ID", PlayerPrefs.GetString ("NEW_ACCOUNT_SESSION_ID"));

			if (PlayerPrefs.HasKey("SSO_LOGIN_AFTER_GENDER_PICKING")) {
				PlayerPrefs.DeleteKey ("SSO_LOGIN_AFTER_GENDER_PICKING");
			}

			if (UserContext.instance != null) {
				UserContext.instance.accountSessionIsAnonymous = false;
			}
		}

		PlayerPrefs.DeleteKey ("NEW_ACCOUNT_SESSION_ID");

		if (revert) {
			PlayerPrefs.SetString ("FB_ACCESS_TOKEN", string.Empty);
			PlayerPrefs.SetString ("FB_EXPIRE_DATE", string.Empty);
			PlayerPrefs.DeleteKey ("FB_EMAIL");
			PlayerPrefs.DeleteKey ("NORMAL_EMAIL");

			HNFacebookConnectorWrapper.StartLogout ();
		}

		PlayerPrefs.Save ();
	}

	/// <summary>
	/// An empty session id returns before Block, so the UI is never locked without a request in
	/// flight.
	/// </summary>
	void SendSSOSignInMessage()
	{
		string sessionId = PlayerPrefs.GetString ("ACCOUNT_SESSION_ID", string.Empty);

		if (string.IsNullOrEmpty(sessionId)) {

			HNDebug.Log ("error");
			return;
		}

		Block ();

		if (TutorialUtils.CurrentFixedStep == Convert.ToInt32 (TutorialUtils.TUTORIAL_FIXED_STEPS.INIT)) {
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.SERVER_AUTH, LogSystem.TUTORIAL_ACTION.SERVER_AUTH_REQUEST);
		}

		HNMessageHandler.instance.SendSSOSignInMessage (sessionId);
	}

	/// <summary>
	/// Uses the same guard as sign-in; the second argument is always empty.
	/// </summary>
	void SendSSOSignUpMessage()
	{
		string sessionId = PlayerPrefs.GetString ("ACCOUNT_SESSION_ID", string.Empty);

		if (string.IsNullOrEmpty(sessionId)) {

			HNDebug.Log ("error");
			return;
		}

		Block ();

		if (TutorialUtils.CurrentFixedStep == Convert.ToInt32 (TutorialUtils.TUTORIAL_FIXED_STEPS.INIT)) {
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.SERVER_REGISTER, LogSystem.TUTORIAL_ACTION.SERVER_AUTH_REQUEST);
		}

		HNMessageHandler.instance.SendSSOSignUpMessage (sessionId, string.Empty);
	}

	/// <summary>
	/// Fills one step's bullets completely. While a resource update is still running, the LOGIN
	/// step also switches the splash text.
	/// </summary>
	void IncreaseProgressBar(LoadingProgressBar.STEPS step)
	{
		((SplashPageController)viewController).EnableBulletsForStep(step, 1);

		if (resourceUpdateStarted && !resourceUpdateDone) {
			if (step == LoadingProgressBar.STEPS.LOGIN)
				((SplashPageController)viewController).SetUpdatingContentText();
		}
	}

	/// <summary>
	/// Reschedules itself every two seconds until resourceUpdateDone is set; OnDestroy cancels any
	/// pending call.
	/// </summary>
	void CheckUpdatingProgress()
	{
		float progress = ResourceManager.GetFinishedResourcesRatio (beforeSaloonLabel);
		((SplashPageController)viewController).EnableBulletsForStep(LoadingProgressBar.STEPS.RESOURCE_UPDATE, progress);

		if (resourceUpdateStarted && !resourceUpdateDone)
		{
			Invoke("CheckUpdatingProgress", 2.0f);
		}
	}

	float TimeLeftToEndProgressBar ()
	{
		return ((SplashPageController)viewController).TimeLeft ();
	}

	/// <summary>
	/// Skips blocking while this scene is itself on top, so input is blocked only when another
	/// scene is above it.
	/// </summary>
	public override void Block ()
	{
		if (IsTopScene ())
			return;

		base.Block ();
	}

	/// <summary>
	/// Stores situation before loading the scene so that Start and the handlers can read it; audio
	/// stops for every situation except LOGIN_DEV.
	/// </summary>
	public static void Open (AccountUtils.SITUATION situation)
	{
		if (situation != AccountUtils.SITUATION.LOGIN_DEV)
			SaloonAudioController.instance.Stop ();

		AccountManageScene.situation = situation;

		HNSceneManager.instance.LoadLevel ("AccountManageScene");
	}
}
