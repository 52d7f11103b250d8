/*
 * Runs the saloon hub screen. It opens its overlay widgets (detail tab, navigation bar, mission
 * board, practice object) and holds its per-frame work until the scene is active and its avatars
 * are loaded. Taps are raycast and sent on to transitions: the wildcat, practice, store, friend,
 * detail or map screens. The current fixed step from TutorialUtils picks which mask, arrow, camera
 * pan and tap handling apply, and several handlers move that step forward. Player busy/free state
 * goes through HNPlayerStateManager, with a delayed FreePlayer invoke that the disappear and
 * destroy paths cancel. Socket handlers named On...Message update user and mission state once
 * Awake has registered the scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SaloonScene : SaloonBaseScene 
{	
	/// <summary>
	/// Target for the second camera leg into the wildcat. GoToWildcatAnim1Finished tweens the
	/// camera here, and WildcatScene is loaded after that leg ends.
	/// </summary>
	static readonly Vector3 CAMERA_MOVE_FOR_WILDCAT_ANIM2_POSITION = new Vector3(-5f, 9.4f, 32.56f);
	static readonly float CAMERA_POS_X_FOR_PLAYER_BUSY = 7.899985f;
	/// <summary>
	/// Each *_OFFSET / *_SIZE pair is passed together to TutorialMask.Instance.Show with the
	/// TOP_LEFT pivot. The wildcat pair is used by the IsWildcat branch, by steps 20–23 and by
	/// OnCloseMissionPopUp at step 14.
	/// </summary>
	static readonly Vector2 WILDCAT_MASK_OFFSET = new Vector2(0.61f, 0.5f);
	static readonly Vector2 WILDCAT_MASK_SIZE = new Vector2(330f, 630f);
	/// <summary>
	/// The practice pair frames the practice object for steps below 12, and again while the camera
	/// pans at step 26.
	/// </summary>
	static readonly Vector2 PRACTICE_MASK_SIZE = new Vector2(240f, 630f);
	static readonly Vector2 PRACTICE_MASK_OFFSET = new Vector2(0.5f, 0.5f);
	/// <summary>
	/// Used by ProcessTutorialPopup just before the first chained tutorial popup is shown.
	/// </summary>
	static readonly Vector2 POPUP_MASK_SIZE = new Vector2(1f, 1f);
	static readonly Vector2 POPUP_MASK_OFFSET = new Vector2(0.5f, 0.5f);
	/// <summary>
	/// Mission 1 is shown while the camera pans to the mission board. Mission 2 replaces it once a
	/// board entry is tapped successfully at step 13.
	/// </summary>
	static readonly Vector2 MISSION_1_MASK_SIZE = new Vector2(580f,305f);
	static readonly Vector2 MISSION_1_MASK_OFFSET = new Vector2(0.5f, 0.505f);
	static readonly Vector2 MISSION_2_MASK_SIZE = new Vector2(1f,1f);
	static readonly Vector2 MISSION_2_MASK_OFFSET = new Vector2(0.5f, 0.5f);
	/// <summary>
	/// Steps 24 and 25 both reuse this pair, applied inside GetTutorialSubstageForTutorialPopup.
	/// </summary>
	static readonly Vector2 FAME_MASK_SIZE = new Vector2(50f, 18f);
	static readonly Vector2 FAME_MASK_OFFSET = new Vector2(0.22f, 0.055f);
	/// <summary>
	/// Applied by MaskStoreButton, which runs one second after the store-tutorial branch blocks
	/// input.
	/// </summary>
	static readonly Vector2 STORE_MASK_SIZE = new Vector2(170f, 100f);
	static readonly Vector2 STORE_MASK_OFFSET = new Vector2(0.84f, 0.02f);
	
	/// <summary>
	/// OnTap compares the hit transform's name against these two strings. The nearby button is
	/// matched but does nothing.
	/// </summary>
	static readonly string INVITE_FRIEND_BUTTON_NAME = "InviteFriendsButton";
	static readonly string VIEW_NEARBY_BUTTON_NAME = "NearbyButton";

	/// <summary>
	/// IsScenePrepared reports false while this is null. Update skips its width and message work
	/// when it is missing.
	/// </summary>
	public SaloonCharacterManager charactersRoot;
	public NavigationBar navBar;
	public MyDetailTab myDetailTab;
	public SaloonMissionMap saloonMissionMap;
	public GameObject practice;
	/// <summary>
	/// Assigned in Awake after base.Awake. MoveCameraForStore reads the camera through this static
	/// rather than through this.
	/// </summary>
	public static SaloonScene instance;
	public GameObject loadingBoardPrefab;
	public GameObject daySky;
	public GameObject nightSky;
	
	private int totalUnreadChatMsgCount = 0;
	private int remoteUnreadChatMsgCount = 0;
	/// <summary>
	/// Scene-level gate for opening detail screens. When false, GoToOpponentDetailScene and
	/// GoToMyDetailScene return at once. It is separate from myDetailTab.EnableTouch.
	/// </summary>
	public bool EnableTouch = true;
	
	/// <summary>
	/// Filled in asynchronously by OnShitlistGetOnlinePlayersCountResponseMessage after
	/// GetOnlineShitlistCount sends its request.
	/// </summary>
	public int onlineCount = 0;
	
	/// <summary>
	/// Set by PrepareToStore. While true, Update calls MoveCameraForStore every frame, and that
	/// method clears the flag when the camera arrives.
	/// </summary>
	private bool isPreparingToStore = false;
	private bool isGoingWildcatScene = false;
	/// <summary>
	/// Set when a detail scene is opened from the saloon. SceneWillDisappear then skips forcing
	/// busy, FreePlayer frees the player even though the saloon is not current, and SceneWillAppear
	/// clears it again.
	/// </summary>
	private bool isGoingToDetailScene = false;
	
	[HideInInspector]
	public float delayForStartUpdateChatMsgCount = 0.0F;
	[HideInInspector]
	public bool delayDetailTabUpdate = false;
	
	public GameObject wildcatPrefab;
	public GameObject atmPrefab;
	/// <summary>
	/// Both objects are created lazily in SceneDidAppear when null, from the prefabs above.
	/// </summary>
	public GameObject wildcatGo;
	public GameObject atmGo;
	
	/// <summary>
	/// Readiness needs three things: a character root, enough prepared avatars, and an Active
	/// phase. The avatar test asks for one more than GameUtils.LOAD_OPPONENT_COUNT_BEFORE_SHOW. For
	/// example, if that constant were 5, six avatars must be prepared.
	/// </summary>
	public bool IsScenePrepared()
	{
		if (charactersRoot == null)
		{
			return false;
		}
		
		if (!charactersRoot.IsAvatarsPrepared((int)GameUtils.LOAD_OPPONENT_COUNT_BEFORE_SHOW + 1))
		{
			return false;
		}
		
		if (phase != BehaviourPhase.Active)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// One-shot guard so the guy-at-top masks are shown once per scene instance. The
	/// IsSaloonGuyAtTopMessage branch and the step 28/29 branch of CheckTutorialState set it.
	/// </summary>
	private bool ShowGuyAtTheTopAlready = false;
	/// <summary>
	/// Called through Invoke, 0.5 s after Update first sees the scene ready, so the detail tab does
	/// not take touches straight away.
	/// </summary>
	void EnableMyDetailTabTouch()
	{
		myDetailTab.EnableTouch = true;
	}
	
	/// <summary>
	/// Per-frame driver. An inactive phase turns detail-tab touch off and returns before anything
	/// else. Otherwise it runs the once-per-readiness tutorial block, the video-wait timeout,
	/// background sizing, message popping, store camera glide, player state update, base.Update and
	/// the back-key check, in that order.
	/// </summary>
	protected override void Update ()
	{
		if (phase != BehaviourPhase.Active)
		{
			// Avoid player clicking the my detail tab when exchanging the saloon with the shitlist scene
			myDetailTab.EnableTouch = false;
			return;
		}

		// timeToPlayAvatarAnimation works as a latch. The dialogs, the delayed touch enable and
		// CheckTutorialState run on the first ready frame without a DuelResult, then stay off
		// until readiness is lost.
		if ((DuelResult.instance == null) && (!timeToPlayAvatarAnimation) && (IsScenePrepared()))
		{
			if (!timeToPlayAvatarAnimation)
			{
				AlertDialogModule.PopupDelayedDialogs();
				Invoke("EnableMyDetailTabTouch", 0.5f);
			}

		    timeToPlayAvatarAnimation = true;
			CheckTutorialState();
		}
		
		// Losing readiness disables detail-tab touch and resets the latch, so the block above runs
		// again once the scene is prepared again.
		if (!IsScenePrepared())
		{
			myDetailTab.EnableTouch = false;
			timeToPlayAvatarAnimation = false;
		}

		// Handle timeout when watching sponsorpay video
		if ((HNSponsorpayController.instance != null)
			&& (HNAdsBaseController.Enabled("enableSponsorpay"))
			&& (HNSponsorpayController.instance.isWatingForVideo))
		{
			// -1 means the timer has not started. The first waiting frame stores Time.time. Once
			// elapsed time exceeds FixedTimeOut, the wait is aborted, the scene is unblocked, a
			// no-video alert is shown and the timer goes back to -1.
			if (HNSponsorpayController.instance.videoWaitTimer == -1f)
			{
				HNSponsorpayController.instance.videoWaitTimer = Time.time;
			}
			else if (Mathf.Abs(Time.time - HNSponsorpayController.instance.videoWaitTimer) > HNSponsorpayController.FixedTimeOut)
			{
				HNSponsorpayController.instance.shouldAbortVideo = true;
				HNSponsorpayController.instance.isWatingForVideo = false;
				HNSponsorpayController.instance.videoWaitTimer = -1f;
				HNSceneManager.instance.currentScene.Unblock();
				HNSponsorpayController.instance.showNoVideoAlert(true);
			}
		}
		
		if (charactersRoot)
		{
			// Each boss after the first adds a slot. For example, 5 characters and 3 bosses give
			// 7, so realWidth = 7 × POSITION_INTERVAL and clampXMin = −(realWidth + 13.6). Max
			// with 2 keeps a two-slot minimum width when the count is 0 or 1.
			int charsCount = charactersRoot.CurrentCharacterCount();
			int bossesCount = 0;

			if (UserContext.instance.missionManager != null)
			{
				bossesCount = UserContext.instance.missionManager.GetCurrentBossesCount();
			}
			else
			{
				// With no mission manager, Update returns here. That frame skips the store glide,
				// player state, base.Update and the back-key check.
				return;
			}

			if (bossesCount > 0)
			{
				charsCount += bossesCount - 1;
			}
			
			float realWidth = Mathf.Max(charsCount, 2) * SaloonCharacterManager.POSITION_INTERVAL;
			clampXMin = -(realWidth + 13.6f);
			background.width = realWidth + BACKGROUND_WIDTH_BASE;
			
			// Queued messages are handled only while the character manager is not flagged to
			// update and detail-tab updates are not delayed.
			if ((!charactersRoot.shouldUpdateCharacters) && (!delayDetailTabUpdate))
			{
				HNMessageHandler.instance.PopMessageAndAnalyze();
			}
		}
		
		if (isPreparingToStore)
		{
			MoveCameraForStore();
		}
		
		UpdatePlayerStateInSaloon();
		
		// Set to true every frame just before base.Update runs.
		allowShowNotification = true;
		base.Update();
		
		// Escape is also the Android back key. The quit prompt appears only when the saloon is the
		// current scene and no mission dialog is open.
		if (Input.GetKeyDown(KeyCode.Escape) 
			&& HNSceneManager.instance.currentScene == this 
			&& MissionDialogController.instance == null)
		{
			ShowQuitDialog();
		}

		// Forces street noise back to full volume on every frame that it is playing.
		if (SaloonAudioController.instance.isPlayingStreetNoise()) {
			SaloonAudioController.instance.SetVolume(1.0f);
		}
	}
	
	/// <summary>
	/// Clears the cached reward-animation flag and duel result, and the duel context, before
	/// base.Awake. It then publishes the static instance, forces the player busy, registers as
	/// socket and iOS message handler, and prepares widgets.
	/// </summary>
	public override void Awake()
	{
		if (UserContext.instance != null)
		{
			UserContext.instance.needToPlayRewardAnim = false;
			UserContext.instance.cachedDuelResultMessage = null;
		}
		
		DuelContext.instance = null;
		// Notification taps that ask for a compose screen are routed to this scene's
		// OpenTelegramComposeScene.
		NotificationHandler.openTelegramComposeSceneDelegate = new NotificationHandler.OpenTelegramComposeScene(OpenTelegramComposeScene);
		TelegramUpdater.CreateInstance()
			;
		
		base.Awake();
		
		instance = this;
		
		// Default settings
		AppController.instance.SetNavigationHandler(this);
		SetPlayerForceBusyInSaloon();
		
		SocketsManager.instance.RegisterMessageHandler(this);
		AppController.instance.RegisterIOSMessageHandler(this);
		
		PrepareToShow();
	}

	/// <summary>
	/// Only sends the request. The count arrives later through the handler below.
	/// </summary>
	public void GetOnlineShitlistCount()
	{
		ShitlistGetOnlinePlayersCountMessage msg = new ShitlistGetOnlinePlayersCountMessage();
		SocketsManager.instance.Send(msg);
	}
	
	/// <summary>
	/// Stores the server's count and reports the message as handled. It returns true in every case.
	/// </summary>
	public bool OnShitlistGetOnlinePlayersCountResponseMessage(ShitlistGetOnlinePlayersCountResponseMessage msg)
	{
		onlineCount = msg.Players_count;
		return true;
	}

	/// <summary>
	/// Besides placing the camera, it switches to the tutorial camera while fixed steps remain,
	/// marks login finished and removes any leftover loading progress object.
	/// </summary>
	public override void Start()
	{
		base.Start();
		// Set start place to the left most
		mainCamera.transform.position = new Vector3(-13.6f, 
		                                            mainCamera.transform.position.y, 
		                                            mainCamera.transform.position.z);
		
		if (!TutorialUtils.FixedStepsFinished)
		{
			SaloonCameraController.instance.SetTutorialCamera();
		}
		
		UserContext.instance.isLoginFinished = true;
		if (LoadingProgress.instance != null)
		{
			Destroy(LoadingProgress.instance.gameObject);
		}
		
		// for analytics tutorial funnel event
		if (!TutorialUtils.AllStepsFinished && TutorialUtils.CurrentFixedStep >= 27)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.SECONDARY_ON, LogSystem.TUTORIAL_SUBSTAGE.SALOON, LogSystem.TUTORIAL_ACTION.TUTORIAL_START);
		}
	}
	
	/// <summary>
	/// Asks the mission manager to send its mission-list request. OpenSaloonMissionMap calls this
	/// after the map and the characters have registered with that manager.
	/// </summary>
	private void UpdateMissionInfo()
	{
		HNDebug.Log("SaloonBaseScene.UpdateMissionInfo");
		if (UserContext.instance != null) 
		{
			UserContext.instance.missionManager.SendGetMissionInfoListMessage();
		}
	}
	
	/// <summary>
	/// Steps below 12 bypass the saloon. Step 1 is advanced, the scene is popped, and
	/// GoToPracticeAnimFinished resets the step to 2 and opens tutorial practice. Any other step
	/// runs BeginCoroutine, the only path that calls base.Begin.
	/// </summary>
	public override void Begin()
	{
		if (TutorialUtils.CurrentFixedStep < 12)
		{
			if (TutorialUtils.currentFixedStep == 1)
			{
				TutorialUtils.GoToNextFixedStep();
			}
			
			// Practice has been finished before
			HNSceneManager.instance.PopScene(this);
			GoToPracticeAnimFinished();
		}
		else
		{
			StartCoroutine(BeginCoroutine());
		}
	}
	
	/// <summary>
	/// Unmarks busy and blocks input while widgets are opened and enabled. It then waits frame by
	/// frame until neither AccountManageScene nor PreSaloonScene has an instance, and unblocks.
	/// </summary>
	public IEnumerator BeginCoroutine()
	{
		base.Begin();
		HNPlayerStateManager.UnmarkBusy();
		HNSceneManager.instance.currentScene.Block();
		
		if (TutorialUtils.CurrentFixedStep == 1)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.PRACTICE_ON, 
										LogSystem.TUTORIAL_SUBSTAGE.ACT1);
		}
		else if (TutorialUtils.CurrentFixedStep == 15)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.FIRST_WIN, 
				                           LogSystem.TUTORIAL_SUBSTAGE.SALOON);
		}
		else if (TutorialUtils.CurrentFixedStep == 24)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.EXPLORATION, 
				                            LogSystem.TUTORIAL_SUBSTAGE.SALOON);
		}
		// for analytics tutorial funnel event
		else if (TutorialUtils.currentFixedStep == 13)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.TUTORIAL_CALLOUT_START, 
			                           LogSystem.TUTORIAL_SUBSTAGE.SALOON_MISSION);
		}
		
		// Each widget is opened only when missing, because PrepareToShow may already have opened
		// the detail tab and nav bar.
		if (!myDetailTab)
		{
			myDetailTab = MyDetailTab.Open(true);
		}

		if (!navBar)
		{
			navBar = NavigationBar.Open();
		}

		// Opening the board also registers listeners and requests the mission list; see
		// OpenSaloonMissionMap.
		if (saloonMissionMap == null)
		{
		    OpenSaloonMissionMap();
		}

		if (!practice)
		{
			practice = Practice.Open();
		}

		// The map's icons (store, purchase, gang hideout) lie in the saloon; OnTap hands them its hits
		SaloonMap.Open().UpdateMap();
		
		if (navBar)
		{
			navBar.Enable = true;
		}

		if (myDetailTab)
		{
			myDetailTab.Enable = true;
		}

		if (saloonMissionMap)
		{
			saloonMissionMap.Enable = true;
		}
		
		// In the level-2 tutorial the detail tab is reset to its default display.
		if (TutorialUtils.IsLevel2 && myDetailTab)
		{
			myDetailTab.DisplayDefaults();
		}

		while ((AccountManageScene.instance != null) || (PreSaloonScene.instance != null))
		{
			yield return null;
		}

		HNSceneManager.instance.currentScene.Unblock();
	}

	/// <summary>
	/// Sets ForceBusy to true. It leaves the flag alone if it is already set, so repeated calls are
	/// harmless.
	/// </summary>
	public void SetPlayerForceBusyInSaloon()
	{
		if (HNPlayerStateManager.ForceBusy)
		{
			return;
		}
		
		HNPlayerStateManager.ForceBusy = true;
	}
	
	public void SetPlayerBusyInSaloon()
	{
		HNPlayerStateManager.SetPlayerBusy();
	}
	
	/// <summary>
	/// Frees the player only when HNPlayerStateManager.ShouldBusy returns false.
	/// </summary>
	public void SetPlayerFreeInSaloon() 
	{
		if (HNPlayerStateManager.ShouldBusy())
		{
			return;
		}
		
		HNPlayerStateManager.SetPlayerFree();
	}
	
	/// <summary>
	/// Called every frame from Update. It acts only when the app is not paused and the current
	/// scene is exactly SaloonScene by type, so a subclass or any other scene does nothing here.
	/// </summary>
	private void UpdatePlayerStateInSaloon()
	{
		if (AppController.instance.isPaused 
			|| HNSceneManager.instance.currentScene == null 
			|| HNSceneManager.instance.currentScene.GetType() != typeof(SaloonScene))
		{
			return;
		}
		
		SetPlayerFreeInSaloon();
	}
	
    /// <summary>
    /// Pans only the camera's x to the ATM over 0.4 s, keeping y and z.
    /// </summary>
    private void MoveCameraToATM()
    {
 		Vector3 target = new Vector3(atmGo.transform.position.x, mainCamera.transform.position.y, mainCamera.transform.position.z);
		iTween.MoveTo(mainCamera.gameObject, iTween.Hash("position", target,
		                                                 "time", 0.4f,
		                                                 "oncompletetarget", gameObject,
		                                                 "easetype", iTween.EaseType.easeInOutSine));
    }
    
	/// <summary>
	/// After a quick resume the player is held busy and freed later, as in DelayPlayerFreeInSaloon.
	/// </summary>
	public override void OnQuickResume()
	{
		DelayPlayerFreeInSaloon();
	}
	
	/// <summary>
	/// Forces busy, cancels any pending FreePlayer and schedules a new one after the config value
	/// freeDelayTimeInSaloon, 4 s by default. A second call restarts the delay instead of adding
	/// another invoke.
	/// </summary>
	public void DelayPlayerFreeInSaloon()
	{
		SetPlayerForceBusyInSaloon();
		CancelInvoke("FreePlayer");
		Invoke("FreePlayer", AppController.instance.GetFloatConfig("freeDelayTimeInSaloon", 4.0f));
	}
	
	/// <summary>
	/// Clears ForceBusy. If the saloon is current, the normal state update decides whether to free.
	/// If a detail scene is opening, the player is freed directly. Otherwise only the force flag is
	/// cleared.
	/// </summary>
	private void FreePlayer()
	{
		if (UserContext.instance == null)
		{
			return;
		}
		
		HNPlayerStateManager.ForceBusy = false;
		if ((HNSceneManager.instance.currentScene != null) && (HNSceneManager.instance.currentScene.GetType() == typeof(SaloonScene)))
		{
			UpdatePlayerStateInSaloon();
		}
		else if (isGoingToDetailScene)
		{
			SetPlayerFreeInSaloon();
		}
	}

	/// <summary>
	/// Cancels the pending delayed free. SceneWillDisappear calls this when not heading to a detail
	/// screen.
	/// </summary>
	public void CancleInvokeFreePlayer()
	{
		CancelInvoke("FreePlayer");
	}
	
	/// <summary>
	/// Acts only in non-release builds with skipTutorial set and an empty player name; every other
	/// case returns at once. It caches a DuelResult2Message carrying the reward and adds the reward
	/// to wampum, then begins sign-up. For example, 100 wampum with a 50 reward becomes 150.
	/// Returns true on both paths.
	/// </summary>
	public bool OnUpToLevel2ResponseMessage(UpToLevel2ResponseMessage msg)
	{
		if (Settings.Release || (!Settings.skipTutorial) || (!string.IsNullOrEmpty(UserContext.instance.me.Name)))
		{
			return true;
		}
		
		// Skip tutorial and directly going to level2
		UserContext.instance.cachedDuelResultMessage = new DuelResult2Message();
		UserContext.instance.cachedDuelResultMessage.Reward_wampum = msg.Reward_wampum;
		HNPlayer me = UserContext.instance.me;
		me.Wampum = me.Wampum + msg.Reward_wampum;
		AppController.instance.PrepareSignUp();
		
		return true;
	}
	
	/// <summary>
	/// Runs one second after the store branch of CheckTutorialState blocked input. It unblocks
	/// first, then masks the store button and adds a down-left arrow.
	/// </summary>
	private void MaskStoreButton()
	{
		HNSceneManager.instance.currentScene.Unblock();
		TutorialMask.Instance.Show(mainCamera, 
			TutorialMask.PIVOT.TOP_LEFT, 
			STORE_MASK_OFFSET, 
			STORE_MASK_SIZE);
		TutorialMask.Instance.ShowArrow(TutorialMask.ARROW_TYPE.DOWN_LEFT, 0.0f);
	}
	
	/// <summary>
	/// Picks the tutorial presentation for the current fixed step. The debug skip path sends
	/// UpToLevel2Message and stops. Completed tutorials and a pending duel result also stop it.
	/// Then the first matching branch below applies, checked in order: wildcat, steps below 12, and
	/// then the remaining steps.
	/// </summary>
	public void CheckTutorialState()
	{
		if ((!Settings.Release) && (Settings.skipTutorial) && (string.IsNullOrEmpty(UserContext.instance.me.Name)))
		{
			// In this case, Reward_wampum will not be set, thus it won't show DuelResult
			UpToLevel2Message msg = new UpToLevel2Message();
			SocketsManager.instance.Send(msg);
			return;
		}
		
		if (TutorialUtils.AllStepsFinished)
		{
			return;
		}
		
		if (DuelResult.IsNeededToShowDuelResult())
		{
			return;
		}
		
		// The wildcat mask applies only while the saloon-mission messages are not active.
		if (TutorialUtils.IsWildcat && !TutorialUtils.IsSaloonMissionMessages)
		{
			TutorialMask.Instance.Show(mainCamera, TutorialMask.PIVOT.TOP_LEFT, 
			                           WILDCAT_MASK_OFFSET, WILDCAT_MASK_SIZE);
			TutorialMask.Instance.ShowHead();
			TutorialMask.Instance.ShowArrow(TutorialMask.ARROW_TYPE.OUT, 0.0f);
		}
		else if (TutorialUtils.CurrentFixedStep < 12)
		{
			if (TutorialUtils.CurrentFixedStep == 1)
			{
				TutorialMask.Instance.ShowHead();
				Vector3 pos = new Vector3(practice.transform.position.x, mainCamera.transform.position.y, mainCamera.transform.position.z);
				mainCamera.transform.position = pos;
			}
			TutorialMask.Instance.Show(mainCamera, TutorialMask.PIVOT.TOP_LEFT, 
			                           PRACTICE_MASK_OFFSET, PRACTICE_MASK_SIZE);
			GoToPracticeAnimFinished();
		}
		else
		{
			// At step 16 or from step 27 on, the arrow is hidden before any of the branches below
			// run.
			if (TutorialUtils.CurrentFixedStep >= 27 || (TutorialUtils.CurrentFixedStep == 16))
			{
				TutorialMask.Instance.HideArrow();
			}
			
			if (TutorialUtils.IsSaloonPopupMessage)
			{
				StartCoroutine("ProcessTutorialPopup");
			}
			else if (TutorialUtils.IsSaloonGuyAtTopMessage && (!ShowGuyAtTheTopAlready))
			{
				// The guy-at-top presentation is shown only when challengedOpponentId is -1.
				if (UserContext.instance.challengedOpponentId == -1)
				{
					ShowGuyAtTheTopAlready = true;
					TutorialMask.Instance.Hide();
					TutorialMask.Instance.Show(null, mainCamera, false);
					TutorialMask.Instance.ShowHead();
					
					// At step 26 with no bosses, the step advances and gestures are registered.
					// Otherwise the camera jumps to x = −13.7 and tweens to −18.7 over 0.8 s. The
					// scrolling flag lets OnTap snap straight to the end.
					if (TutorialUtils.currentFixedStep == 26)
					{
                        if (!TutorialUtils.FixedStepsFinished && TutorialUtils.CurrentFixedStep == 26 && UserContext.instance.missionManager.GetCurrentBossesCount() <= 0)
                        {
                            TutorialUtils.GoToNextFixedStep();
                            RegisterBaseFingerGestures();
                        }
                        else
                        {
                            tutorialGuyOnTop1Scrolling = true;

                            Vector3 dest = new Vector3(-18.7f, mainCamera.transform.position.y, mainCamera.transform.position.z);
                            Vector3 curr = new Vector3(-13.7f, mainCamera.transform.position.y, mainCamera.transform.position.z);
                            mainCamera.transform.position = curr;

                            TutorialMask.Instance.Show(mainCamera, TutorialMask.PIVOT.TOP_LEFT,
                                                       PRACTICE_MASK_OFFSET, PRACTICE_MASK_SIZE);

                            iTween.MoveTo(mainCamera.gameObject, iTween.Hash("position", dest,
                                                                             "time", 0.8f,
                                                                             "oncompletetarget", gameObject,
                                                                             "easetype", iTween.EaseType.easeInOutSine,
                                                                             "oncomplete", "ShowTutorialMaskWhenSaloonGuyAtTopMessage"));
                            saloonMissionMap.ShowSaloonMissionBoardMask(true);
                        }
                    }
				}
			}
			else if (TutorialUtils.IsStoreTutorial)
			{
				TutorialUtils.CurrentFixedStep = 16;
				TutorialMask.Instance.Hide();
				TutorialMask.Instance.Show(null, mainCamera, false);
				TutorialMask.Instance.ShowHead();
				HNSceneManager.instance.currentScene.Block();
				Invoke("MaskStoreButton", 1.0f);

				if (myDetailTab != null)
				{
					myDetailTab.Enable = true;
				}
				myDetailTab.LockStoreButton(false);
			}
			else if ((TutorialUtils.CurrentFixedStep >= 20) && (TutorialUtils.CurrentFixedStep <= 23))
			{
				TutorialUtils.CurrentFixedStep = 23;
				TutorialMask.Instance.Show(mainCamera, TutorialMask.PIVOT.TOP_LEFT, 
				                           WILDCAT_MASK_OFFSET, WILDCAT_MASK_SIZE);
				TutorialMask.Instance.ShowHead();
				CameraToWildcat();
			}
			else if ((TutorialUtils.CurrentFixedStep == 28 || (TutorialUtils.CurrentFixedStep == 29)) && !ShowGuyAtTheTopAlready)
			{
				ShowGuyAtTheTopAlready = true;
				TutorialMask.Instance.Hide();
				TutorialMask.Instance.Show(null, mainCamera, false);
				TutorialMask.Instance.ShowHead();
			}
			else if (TutorialUtils.IsSaloonMissionMessages)
			{
				TutorialUtils.CurrentFixedStep = 13;
				
				Vector3 dest = new Vector3(14.5f, mainCamera.transform.position.y, mainCamera.transform.position.z);
				Vector3 curr = new Vector3(-13.7f, mainCamera.transform.position.y, mainCamera.transform.position.z);
				tutorialMission1Scrolling = true;
				
				mainCamera.transform.position = curr;
				
				iTween.MoveTo(mainCamera.gameObject, iTween.Hash("position", dest,
				                                                 "time", 1.6f,
				                                                 "easetype", iTween.EaseType.easeInOutSine,
				                                                 "oncompletetarget", gameObject,
				                                                 "oncomplete", "ShowTutorialMaskWhenSaloonMissionMessages"));
				TutorialMask.Instance.Hide();
				TutorialMask.Instance.Show(mainCamera, 
				                           TutorialMask.PIVOT.TOP_LEFT, 
				                           MISSION_1_MASK_OFFSET, 
				                           MISSION_1_MASK_SIZE);
				TutorialMask.Instance.ShowHead();
				saloonMissionMap.ShowSaloonMissionBoardMask(true);
			}
		}
	}
	
	/// <summary>
	/// iTween completion callbacks for the two tutorial pans. OnTap also calls them when it snaps
	/// the camera, so each flag clears exactly when the pan is treated as finished.
	/// </summary>
	public void ShowTutorialMaskWhenSaloonGuyAtTopMessage()
	{
		tutorialGuyOnTop1Scrolling = false;
	}

	public void ShowTutorialMaskWhenSaloonMissionMessages()
	{
		tutorialMission1Scrolling = false;
	}
	
	/// <summary>
	/// Called from Awake. It opens the tab and nav bar if missing and starts the benchmark. It then
	/// runs any pending in-scene navigation once, which needs both the page name and the data, and
	/// clears them. Detail-tab touch stays off until Update re-enables it after the scene is ready.
	/// </summary>
	public void PrepareToShow()
	{
		if (!myDetailTab)
		{
			myDetailTab = MyDetailTab.Open(true);
		}

		if (!navBar)
		{
			navBar = NavigationBar.Open();
		}
		
		StartBenchmark();

		if ((defaultOpenGUIPageData != null) && (defaultOpenGUIPageName != null))
		{
			DoInLevelNavigation(defaultOpenGUIPageName, defaultOpenGUIPageData);
			defaultOpenGUIPageName = null;
			defaultOpenGUIPageData = null;
		}

		myDetailTab.EnableTouch = false;
	}
	
	/// <summary>
	/// Serves both as the alert callback and as the first direct call from ProcessTutorialPopup
	/// with null arguments. Only a confirm press logs and advances the step. At steps 16 and 26
	/// control goes back to CheckTutorialState. Otherwise the next head message is shown with this
	/// method as callback again, chaining popups until the message is empty. Then gestures and the
	/// scroll hint take over.
	/// </summary>
	private void ShowTutorialPopup(string buttonId, string inputText, object context)
	{
		// for analytics tutorial funnel event for FTUE tracking.
		if (buttonId == HNStrings.Get(HNString.CONFIRM))
		{
			LogSystem.TUTORIAL_SUBSTAGE logstage = GetTutorialSubstageForTutorialPopup();

			// A result above 0 means GetTutorialSubstageForTutorialPopup matched step 24 or 25;
			// any other step yields 0 and no log.
			if (logstage > 0)
			{
				LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.EXPLORATION,
				                           logstage,
				                           LogSystem.TUTORIAL_ACTION.CLICK,
				                           logstage != LogSystem.TUTORIAL_SUBSTAGE.FAME_BAR_HIGHLIGHTED ? LogSystem.TUTORIAL_CLICK_TYPE.GOT_IT : LogSystem.TUTORIAL_CLICK_TYPE.FINE);
			}

			TutorialUtils.GoToNextFixedStep();
			
			if (TutorialUtils.FixedStepsFinished)
			{
				myDetailTab.LockStoreButton(false);
			}
		}

		// With a null buttonId the step is unchanged, so the direct first call only shows the
		// current message.
		if (TutorialUtils.CurrentFixedStep == 16)
		{
			CheckTutorialState();
			return;
		}
		

		if (TutorialUtils.CurrentFixedStep == 26)
		{
			CheckTutorialState();
			return;
		}

		string msg = TutorialUtils.TutorialHeadMessage;
		
		if (string.IsNullOrEmpty(msg))
		{
			RegisterBaseFingerGestures();
			
			ShowScrollMessage();
		}
		else
		{
			LogSystem.TUTORIAL_SUBSTAGE logstage = GetTutorialSubstageForTutorialPopup();

			if (logstage > 0)
			{
				LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.EXPLORATION, logstage);
			}

			AlertDialogModule.Alert(new AlertDialogData(null, ShowTutorialPopup) 
			                        {
										message = msg,
			                            showTutorialGuy = true,
			                            // UI REFRESH 2014 - adding difference between ok and confirm button 
			                            confirmButtonTitle = HNStrings.Get(HNString.CONFIRM),
			                            buttonLayout = TDIALOG_STYLE.OK_ONLY_NO_TITLE
		                            });
		}
	}
	
	/// <summary>
	/// Blocks input and turns off detail-tab touch for 0.2 s. It then unblocks, shows the popup
	/// mask and the first popup, and re-enables touch 0.5 s later.
	/// </summary>
	private IEnumerator ProcessTutorialPopup()
	{
		HNSceneManager.instance.currentScene.Block();
		myDetailTab.EnableTouch = false;
		yield return new WaitForSeconds(0.2f);

		HNSceneManager.instance.currentScene.Unblock();
		TutorialMask.Instance.Show(mainCamera, TutorialMask.PIVOT.TOP_LEFT, 
		                           POPUP_MASK_OFFSET, POPUP_MASK_SIZE);
					
		ShowTutorialPopup(null, null, null);

		yield return new WaitForSeconds(0.5f);
		myDetailTab.EnableTouch = true;
	}

	/// <summary>
	/// Besides returning the substage, steps 24 and 25 also show the fame mask. ShowTutorialPopup
	/// can call this twice in one pass, so the mask is reapplied for whichever step is current at
	/// each call.
	/// </summary>
	private LogSystem.TUTORIAL_SUBSTAGE GetTutorialSubstageForTutorialPopup()
	{
		LogSystem.TUTORIAL_SUBSTAGE logstage = 0;

		switch (TutorialUtils.CurrentFixedStep)
		{
		case 24:
			logstage = LogSystem.TUTORIAL_SUBSTAGE.FRIEND_BAR_HIGHLIGHTED;
			TutorialMask.Instance.Show(mainCamera, TutorialMask.PIVOT.TOP_LEFT,
										FAME_MASK_OFFSET, FAME_MASK_SIZE);
			break;
		case 25:
			logstage = LogSystem.TUTORIAL_SUBSTAGE.DMD_BAR_HIGHLIGHTED;
			TutorialMask.Instance.Show(mainCamera, TutorialMask.PIVOT.TOP_LEFT,
										FAME_MASK_OFFSET, FAME_MASK_SIZE);
			break;
		default:
			break;
		}

		return logstage;
	}

	/// <summary>
	/// Does nothing when the nav bar is missing.
	/// </summary>
	private void ShowScrollMessage()
	{
		if (navBar)
		{
			navBar.ShowTutorialMessage();
		}
	}

	/// <summary>
	/// The board and the characters register with the mission manager before the list request is
	/// sent, so both exist when the reply arrives.
	/// </summary>
	private void OpenSaloonMissionMap()
	{
		saloonMissionMap = SaloonMissionMap.Open();
		saloonMissionMap.RegisterToMissionManager();
		charactersRoot.RegisterToMissionManager();
		UpdateMissionInfo();
	}
	
	/// <summary>
	/// Schedules pings at the pingInterval config value, 6 by default, before loading. Open below
	/// instead signals a memory warning first.
	/// </summary>
	public static void OpenScene()
	{
		AppController.instance.SchedulePingMessage(AppController.instance.GetIntConfig("pingInterval", 6));
		HNSceneManager.instance.LoadLevel("SaloonScene");
	}
	
	/// <summary>
	/// Destroys the board object and unregisters from the socket and iOS message sources,
	/// null-checking each singleton. It clears the loading prefab reference, stops the benchmark,
	/// drops the navigation handler and cancels the delayed free, then calls base.OnDestroy last.
	/// </summary>
	protected override void OnDestroy()
	{
		if (saloonMissionMap != null)
		{
		    Destroy(saloonMissionMap.gameObject);
		    saloonMissionMap = null;
	    }

		if (SocketsManager.instance != null)
		{
			SocketsManager.instance.UnregisterMessageHandler(this);
		}
		
		if (AppController.instance != null)
		{
			AppController.instance.UnregisterIOSMessageHandler(this);
		}
		
		loadingBoardPrefab = null;
		
		EndBenchmark();
		
		if (AppController.instance != null)
		{
			AppController.instance.RemoveNavigationHandler();
		}
		
		CancelInvoke("FreePlayer");
		
		base.OnDestroy();
	}
	
	/// <summary>
	/// While fixed steps remain, gestures stay unregistered before step 27 or during the store
	/// tutorial. Otherwise the base registration runs.
	/// </summary>
	protected override void RegisterBaseFingerGestures()
	{
		if (!TutorialUtils.FixedStepsFinished)
		{
			if (TutorialUtils.CurrentFixedStep < 27 || TutorialUtils.IsStoreTutorial)
			{
				return;
			}
		}
		base.RegisterBaseFingerGestures();
	}
	
	/// <summary>
	/// Drags are handled only for the first finger and only while the scene is enabled.
	/// </summary>
	protected override void OnDragMove(int fingerIndex, Vector2 pos, Vector2 delta)
	{
		if (fingerIndex > 0)
		{
			return;
		}

		if (!isEnabled)
		{
			return;
		}
		
		base.OnDragMove(fingerIndex, pos, delta);
	}

	/// <summary>
	/// Loads click_on from Resources on every call and plays it at the origin. It schedules
	/// click_off after the clip's length, which checks the sound setting again. A setting of 0 or
	/// less plays nothing.
	/// </summary>
	public void playClickSound()
	{
		if (UserContext.instance.soundEffectsSetting > 0)
		{
			AudioClip audioClip = (AudioClip)Resources.Load("Other Sounds/click_on");
			AudioSource.PlayClipAtPoint(audioClip, new Vector3(0, 0, 0));
			
			Invoke("playClickSound2", audioClip.length);
		}
	}

	public void playClickSound2()
	{
		if (UserContext.instance.soundEffectsSetting > 0)
		{
			AudioClip audioClip = (AudioClip)Resources.Load("Other Sounds/click_off");
			AudioSource.PlayClipAtPoint(audioClip, new Vector3(0, 0, 0));
		}
	}

	/// <summary>
	/// tutorial의 shitlist 포인팅 이후, avatar나 wildcat이 힛트 되었을 때의 처리.
	/// </summary>
	/// <param name='flag'>
	/// Flag.
	/// </param>
	public void ProcessTutorialWhenTap(string flag)
	{
		if (TutorialUtils.CurrentFixedStep == 26)
		{
			return;
		}
		else if (TutorialUtils.CurrentFixedStep == 27)
		{
			TutorialMask.Instance.Hide();
		}
		else if ((TutorialUtils.CurrentFixedStep == 28) || (TutorialUtils.CurrentFixedStep == 29))
		{
			// 첫 시작 이후 한 번도 avatar나 wildcat을 tap한적 없다면, 이제 포인팅 화살의 역할이 끝났으므로 hide한다.
			TutorialUtils.CurrentFixedStep = 30;
			TutorialMask.Instance.Hide();
		}
	}

	/// <summary>
	/// Guards run in order: scene enabled, first finger, not a tap that stopped sliding, and
	/// fingerDownTime not 0. A running tutorial pan is then snapped to its end, and the screen
	/// point is raycast. Steps up to 26 go to OnTapDuringTutorial; later steps are matched by tag
	/// and name in the order below.
	/// </summary>
	protected override void OnTap(int fingerIndex, Vector2 pos, int tapCount)
	{
		if (!isEnabled)
		{
			return;
		}
		
		if (fingerIndex > 0)
		{
			return;
		}
		
		if (fingerDownToStopSliding)
		{
			return;
		}
		
		if (fingerDownTime == 0f)
		{
			return;
		}

		// Jumps to the same x that the mission pan targets and clears the flag, so later taps do
		// not snap again.
		if (tutorialMission1Scrolling)
		{
			// Stop now
			mainCamera.transform.position = new Vector3(14.5f, 
			                                            mainCamera.transform.position.y, 
			                                            mainCamera.transform.position.z);		                                         
			ShowTutorialMaskWhenSaloonMissionMessages();
		}
		
		if (tutorialGuyOnTop1Scrolling)
		{
			// Stop now
			mainCamera.transform.position = new Vector3(-18.7f, 
			                                            mainCamera.transform.position.y, 
			                                            mainCamera.transform.position.z);
			ShowTutorialMaskWhenSaloonGuyAtTopMessage();
		}

		Ray ray = mainCamera.ScreenPointToRay(new Vector3(pos.x, pos.y, 0));
		RaycastHit hit;
		
		// touch 후
		if (Physics.Raycast(ray, out hit))
		{
			// 튜토리얼중
			if (TutorialUtils.CurrentFixedStep <= 26)
			{
				playClickSound();
				OnTapDuringTutorial(hit);
			}
			else
			{
				// slug is the wildcat or the avatar
				if (!TutorialUtils.AllStepsFinished)
				{
					ProcessTutorialWhenTap("avatar");
				}
				
				// avatar
				if (hit.transform.tag == "Avatar" || hit.transform.tag == "MultiSceneAvatar")
				{
					playClickSound();
					HandleCharacterHit(hit);
				}
				// invite friend
				else if (hit.transform.name == INVITE_FRIEND_BUTTON_NAME)
				{
					playClickSound();
					GoToAddFriend();
				}
				// view nearby
				else if (hit.transform.name == VIEW_NEARBY_BUTTON_NAME)
				{
				}
                // practice 
                else if (hit.transform.parent && hit.transform.parent == practice.transform)
                {
					playClickSound();
                    GoToPractice();
                }
				// wildcat
				else if (hit.transform.tag == "Wildcat")
				{
					playClickSound();
					QuikFight();
				}
				else
				{
					if (hit.transform.tag == "SaloonMission")
					{
						playClickSound();
						saloonMissionMap.OnClickSaloonMission(hit.transform.name);   
					}
					
					// An ATM hit pans to it and offers free diamonds. Any other remaining hit goes
					// to SaloonMap.HitIcon, which decides whether it is an icon.
					if (hit.transform.name == "atm")
					{
						playClickSound();
						MoveCameraToATM();
						
						ShowFreeDiamondsDialog();
					}
					else
					{
						SaloonMap.Open().HitIcon(hit.transform);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// First challenge fight에 대한 처리 이후, 사용자가 직접 wildcat을 선택했을 때 호출된다.
	/// </summary>
	public void QuikFight()
	{
		if (UserContext.instance.me.Energy > 0)
		{
			GoToWildcatScene();
		}
		else
		{
			GoToExhausted();
		}
	}

	/// <summary>
	/// A name that FindBossByName does not resolve sends nothing.
	/// </summary>
	public void FightBossByName(string bossName)
	{
        MissionBossDesc bossDesc = charactersRoot.FindBossByName(bossName);
        if (bossDesc != null)
        {
            ChallengeMissionBossMessage msg = new ChallengeMissionBossMessage();
            msg.Mission_id = bossDesc.MissionGUID;
            msg.Mission_boss_id = bossDesc.BossID;
            SocketsManager.instance.Send(msg);
		}
	}
	
	/// <summary>
	/// Handles two auto-complete failure slugs: both end auto-complete and close the mission
	/// dialog. Lack of wampum opens the get-more-wampum flow. Cannot-complete rewrites the dialog
	/// text before showing it. Any other slug returns false.
	/// </summary>
	public bool OnDialogMessage(DialogMessage msg)
	{
        if (msg.Dialog.Slug == "autocomplete_failed_lackofwampum")
		{
            UserContext.instance.missionManager.finishAutoComplete();
			MissionDialogController.DestroyInstance();

			if (!myDetailTab)
			{
				myDetailTab = MyDetailTab.Open(true);
			}
			myDetailTab.OnGetMoreWampum(null);
            return true;
		}
        if (msg.Dialog.Slug == "autocomplete_failed_cannot")
		{
            UserContext.instance.missionManager.finishAutoComplete();
			MissionDialogController.DestroyInstance();

            msg.Dialog.Title = "can not complete now!";
            msg.Dialog.Desc = "You can not complete it now some reason, please reopen mission";
			msg.Dialog.Yes_btn = "OK";
			AlertDialogModule.Alert(msg.Dialog);
            return true;
		}
        return false;
	}
	
	/// <summary>
	/// The YES and NO labels come from HNStrings, and OnAlert compares the pressed button id
	/// against the localized YES.
	/// </summary>
	public void ShowQuitDialog()
	{
		AlertDialogModule.Alert(HNStrings.Get(HNString.QUIT_DIALOG_TITLE), 
		                        HNStrings.Get(HNString.QUIT_DIALOG_TEXT), 
		                        HNStrings.Get(HNString.NO),
		                        HNStrings.Get(HNString.YES),
		                        OnAlert);
	}
	
	/// <summary>
	/// YES marks the player busy, sends ConnectionLostMessage and quits the application. Any other
	/// button just closes the dialog.
	/// </summary>
	void OnAlert(string buttonId, string inputText, System.Object context)
	{
        if (buttonId == HNStrings.Get(HNString.YES))
		{
			HNPlayerStateManager.MarkBusy();
			ConnectionLostMessage msg = new ConnectionLostMessage();
			SocketsManager.instance.Send(msg);
			Application.Quit();
		}
	}
	
	/// <summary>
	/// needAskForNewMissions is reset to false, then set true if a rank-up reward or a mission
	/// reward is present. Rank info is copied field by field into the cache and also set on the
	/// player. Level gifts go into lastLevelUpMessage, which is created if needed. If auto-complete
	/// was running, it is finished, the dialog closed, and MissionScene reopened.
	/// </summary>
	public void OnMissionAutoCompleteResponseMessage(MissionAutoCompleteResponseMessage msg)
	{
        MissionScene.needAskForNewMissions = false;
        if (msg.Mission_rankup_reward != null)
        {
            UserContext.instance.missionManager.pendingMissionRankUpInfo = new PendingMissionRankUpInfo(msg.Mission_rankup_reward);
			MissionScene.needAskForNewMissions = true;
        }
        if (msg.Mission_rank_info != null)
        {
            UserContext.instance.missionManager.cachedMissionRankInfo = new TMissionRankInfo();
            UserContext.instance.missionManager.cachedMissionRankInfo.Current_points = msg.Mission_rank_info.Current_points;
            UserContext.instance.missionManager.cachedMissionRankInfo.Max_points = msg.Mission_rank_info.Max_points;
            UserContext.instance.missionManager.cachedMissionRankInfo.Rank_level = msg.Mission_rank_info.Rank_level;
            UserContext.instance.missionManager.cachedMissionRankInfo.Rank_title = msg.Mission_rank_info.Rank_title;
            UserContext.instance.me.Mission_rank_info = msg.Mission_rank_info;
        }
        if (msg.Mission_progress != null)
        {
            if (msg.Mission_progress.Mission_reward != null)
            {
                UserContext.instance.missionManager.pendingMissionRewardInfo = new PendingMissionRewardInfo(msg.Mission_progress.Mission_reward);
				MissionScene.needAskForNewMissions = true;
            }
            if (msg.Mission_progress.Level_info != null)
            {
                if (msg.Mission_progress.Level_info.Gifts != null)
                {
                    if (UserContext.instance.lastLevelUpMessage == null)
                    {
                        UserContext.instance.lastLevelUpMessage = new LevelUpMessage();
                        UserContext.instance.lastLevelUpMessage.Gifts = msg.Mission_progress.Level_info.Gifts;
                    }
                    else
                    {
                        UserContext.instance.lastLevelUpMessage.Gifts = msg.Mission_progress.Level_info.Gifts;
                    }
                }
                UserContext.instance.missionManager.pendingMissionLevelUpInfo = new PendingMissionLevelUpInfo(msg.Mission_progress.Level_info);
            }
        }
        if (msg.Mission_list != null)
        {
            UserContext.instance.missionManager.OnGetMissionInfoListResponseMessage(msg.Mission_list);
        }

        if (UserContext.instance.missionManager.IsAutoCompleting())
        {
            UserContext.instance.missionManager.finishAutoComplete();
            MissionDialogController.DestroyInstance();
			
			// If it is in saloon now, refresh it.
            MissionScene.Open(true);
        }
	}
	
	/// <summary>
	/// The collider is on a child, so the parent's tag and SaloonCharacter decide. The wildcat and
	/// bosses need energy, and bosses send a challenge message. Other characters are ignored at
	/// step 26. The player's own character opens my detail. An online player opens the opponent
	/// detail. Anyone else does nothing.
	/// </summary>
	private void HandleCharacterHit(RaycastHit hit)
	{
		if (hit.transform.parent.tag == "Wildcat")
		{
			if (UserContext.instance.me.Energy > 0)
			{
				GoToWildcatScene();
			}
			else
			{
				GoToExhausted();
			}
		}
		else
		{
			SaloonCharacter character = hit.transform.parent.gameObject.GetComponent<SaloonCharacter>();
			if (character is SaloonMissionBossCharacter)
			{
				if (UserContext.instance.me.Energy > 0)
				{
				    SaloonMissionBossCharacter missionBoss = character as SaloonMissionBossCharacter;
                    ChallengeMissionBossMessage msg = new ChallengeMissionBossMessage();
				    msg.Mission_id = missionBoss.MissionGUID;
				    msg.Mission_boss_id = missionBoss.RetrieveDesc().BossID;
                    SocketsManager.instance.Send(msg);

                    // for analytics tutorial funnel event
                    if (TutorialUtils.CurrentFixedStep > 23 && TutorialUtils.CurrentFixedStep < 28)
                    {
                        LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.SECONDARY_ON,
                                                   LogSystem.TUTORIAL_SUBSTAGE.SALOON,
                                                   LogSystem.TUTORIAL_ACTION.CLICK,
                                                   LogSystem.TUTORIAL_CLICK_TYPE.AVATAR);
                    }
                }
                else
                {
					GoToExhausted();
				}
			}
			else
			{
				// 튜토리얼 첫 시도시 아바타를 터치 할 수 없게 만든다.
				if (TutorialUtils.currentFixedStep == 26)
				{
					return;
				}

				long oppId = character.id;
				if (UserContext.instance.me.Id == oppId && (TutorialUtils.CurrentFixedStep != 26))
				{
					GoToMyDetailScene();
				}
				else if(UserContext.instance.onlinePlayers.ContainsKey(oppId))
				{
					HNPlayer oppInfo = UserContext.instance.GetPlayer(oppId);
					GoToOpponentDetailScene(oppInfo, character);
				}
			}
		}
	}
	
	/// <summary>
	/// Handles each tutorial step up to 26. Steps 15 and 23 accept only the wildcat. Step 13
	/// advances only when OnClickSaloonMission returns true. Step 26 runs three independent checks.
	/// Every other step accepts only the practice object.
	/// </summary>
	public void OnTapDuringTutorial(RaycastHit hit)
	{
		switch(TutorialUtils.CurrentFixedStep)
		{
			case 15:
				if (hit.transform.tag == "Wildcat")
				{
					HNPlayerStateManager.SetPlayerFree();
					TutorialMask.Instance.Hide();
					GoToWildcatScene();
					
					// for analytics tutorial funnel event
					LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.FIRST_WIN, 
					                                LogSystem.TUTORIAL_SUBSTAGE.SALOON, 
					                                LogSystem.TUTORIAL_ACTION.CLICK, 
					                                LogSystem.TUTORIAL_CLICK_TYPE.WILDCAT);
				}
				break;
			case 23:
				if (hit.transform.tag == "Wildcat")
				{
					HNPlayerStateManager.SetPlayerFree();
					TutorialMask.Instance.Hide();
					GoToWildcatScene();
					
					// for analytics tutorial funnel event
					LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.TUTORIAL_CALLOUT_START, 
                        LogSystem.TUTORIAL_SUBSTAGE.SALOON_MISSION, 
												LogSystem.TUTORIAL_ACTION.CLICK, 
					                                LogSystem.TUTORIAL_CLICK_TYPE.WILDCAT_ARROW);
				}
				break;
			case 13:
				if (hit.transform.tag == "SaloonMission")
				{
					if (saloonMissionMap.OnClickSaloonMission(hit.transform.name))
					{
						TutorialUtils.GoToNextFixedStep();
						TutorialMask.Instance.Show(mainCamera, TutorialMask.PIVOT.TOP_LEFT, 
						                           MISSION_2_MASK_OFFSET, MISSION_2_MASK_SIZE);
						TutorialMask.Instance.ShowHead();
						saloonMissionMap.ShowSaloonMissionBoardMask(false);
						
						// for analytics tutorial funnel event
						LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.TUTORIAL_CALLOUT_START, 
						                                LogSystem.TUTORIAL_SUBSTAGE.SALOON_MISSION, 
						                                LogSystem.TUTORIAL_ACTION.CLICK, 
						                                LogSystem.TUTORIAL_CLICK_TYPE.SALOON_MISSION_LIST);
					}
				}
				break;
			// The three ifs are not exclusive, so each matching tag check runs for the same hit.
			case 26:
			{
				 if(hit.transform.tag == "Wildcat")
				 {
				    HNPlayerStateManager.SetPlayerFree();
				    ProcessTutorialWhenTap("wildcat");
				    GoToWildcatScene();
				 }
				
				 if (hit.transform.tag == "Avatar" || hit.transform.tag == "MultiSceneAvatar")
				 {
					 playClickSound();
				     ProcessTutorialWhenTap("avatar");
				
				     HandleCharacterHit(hit);
				 }
				
				 if (hit.transform.tag == "SaloonMission")
				 {
				     saloonMissionMap.OnClickSaloonMission(hit.transform.name);   
				 }
			}
			break;
			// We don't care wherever we click.
			default:			
				if (hit.transform.parent && hit.transform.parent == practice.transform)
					{
						GoToPractice();
					}			
			break;

        }
	}
	
	/// <summary>
	/// Acts only at step 14. It advances the step, shows the wildcat mask and arrow, tweens the
	/// camera to x = −5 over 0.4 s, and at 0.4 s snaps it there with CameraToWildcat.
	/// </summary>
	public void OnCloseMissionPopUp()
	{
		if (TutorialUtils.CurrentFixedStep == 14)
		{
			TutorialUtils.GoToNextFixedStep();
			TutorialMask.Instance.Show(mainCamera, TutorialMask.PIVOT.TOP_LEFT, 
			                           WILDCAT_MASK_OFFSET, WILDCAT_MASK_SIZE);
			TutorialMask.Instance.ShowHead();
			TutorialMask.Instance.ShowArrow(TutorialMask.ARROW_TYPE.OUT, 0.4f);
			
			// move the camera and the arrow begins to work
			Vector3 target = new Vector3(-5f, mainCamera.transform.position.y, mainCamera.transform.position.z);
			iTween.MoveTo(mainCamera.gameObject, iTween.Hash("position", target,
				                                                 "time", 0.4f,
				                                                 "easetype", iTween.EaseType.easeInOutSine));
			Invoke("CameraToWildcat", 0.4f); // arrow display
			
			// for analytics tutorial funnel event
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.TUTORIAL_CALLOUT_START, 
			                                LogSystem.TUTORIAL_SUBSTAGE.SALOON_MISSION, 
			                                LogSystem.TUTORIAL_ACTION.CLICK, 
			                                LogSystem.TUTORIAL_CLICK_TYPE.FUTURE_SALOON_MISSION);
		}
	}
	
	/// <summary>
	/// Puts the camera at the same x = −5 that GoToWildcatScene's first pan targets.
	/// </summary>
	private void CameraToWildcat()
	{
		mainCamera.transform.localPosition = new Vector3(-5f, mainCamera.transform.position.y, mainCamera.transform.position.z);
	}
	
	/// <summary>
	/// Returns its argument unchanged.
	/// </summary>
	public string GetStorePath(string hitGoName)
	{
		return hitGoName;
	}
	
	/// <summary>
	/// Disables the scene, stops the characters and drops gestures, so no tap interrupts the
	/// transition. The wildcat turns 18° about y while the camera pans to x = −5 over 0.4 s.
	/// Control then passes to GoToWildcatAnim1Finished and on to the load.
	/// </summary>
	public void GoToWildcatScene()
	{
		Enable = false;
		isGoingWildcatScene = true;
		charactersRoot.Stop();
		UnregisterFingerGestures();
		Vector3 amout = new Vector3(0f, 18f, 0f);
		iTween.RotateAdd(wildcatGo, iTween.Hash("amount", amout, "time", 0.4f));
		Vector3 target = new Vector3(-5f, mainCamera.transform.position.y, mainCamera.transform.position.z);
		iTween.MoveTo(mainCamera.gameObject, iTween.Hash("position", target,
		                                                 "time", 0.4f,
		                                                 "oncomplete", "GoToWildcatAnim1Finished",
		                                                 "oncompletetarget", gameObject,
		                                                 "easetype", iTween.EaseType.easeInOutSine));


		SaloonAudioController.instance.PlayDoorSound();

		// for analytics tutorial funnel event
		if (TutorialUtils.CurrentFixedStep > 23 && TutorialUtils.CurrentFixedStep < 28)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.FTUE_CALLOUTS, 
			                           LogSystem.TUTORIAL_SUBSTAGE.WILDCAT_PREPARING, 
			                           LogSystem.TUTORIAL_ACTION.CLICK, 
			                           LogSystem.TUTORIAL_CLICK_TYPE.CALLOUT);
		}
	}
	
	/// <summary>
	/// Second leg over 0.5 s to CAMERA_MOVE_FOR_WILDCAT_ANIM2_POSITION. Both the tween completion
	/// and a 0.5 s Invoke name GoToWildcatAnim2Finished.
	/// </summary>
	public void GoToWildcatAnim1Finished()
	{
		Invoke("GoToWildcatAnim2Finished", 0.5f);
		iTween.MoveTo(mainCamera.gameObject, iTween.Hash("position", CAMERA_MOVE_FOR_WILDCAT_ANIM2_POSITION,
		                                                 "time", 0.5f,
		                                                 "oncomplete", "GoToWildcatAnim2Finished",
		                                                 "oncompletetarget", gameObject,
		                                                 "easetype", iTween.EaseType.easeInOutSine));
	}

	public void GoToWildcatAnim2Finished()
	{
		HNSceneManager.instance.LoadLevel("WildcatScene");
	}
	
	/// <summary>
	/// Only sets up the move: Update then glides the camera via MoveCameraForStore, and the store
	/// opens on arrival.
	/// </summary>
	public void PrepareToStore()
	{
		charactersRoot.Stop();
		UnregisterFingerGestures();
		HNPlayerStateManager.MarkBusy();
		isPreparingToStore = true;
	}
	
	/// <summary>
	/// A locked feature shows its prompt. An active duel makes this a no-op. Otherwise gestures are
	/// dropped before the scene opens.
	/// </summary>
	public void GoToShitlist()
	{
		if (!TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.SHITLIST))
		{
			TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.SHITLIST);
			return;
		}

		if (DuelContext.instance != null)
		{
			return;
		}
		
		Enable = false;
		UnregisterFingerGestures();
		ShitlistScene.Open();
	}

	/// <summary>
	/// At step 1 it logs and advances the step. The camera then pans to the practice object's x
	/// over 0.2 s, and GoToPracticeAnimFinished opens practice.
	/// </summary>
	public void GoToPractice()
	{
		SaloonAudioController.instance.Stop();
		Enable = false;
		UnregisterFingerGestures();
		if (TutorialUtils.CurrentFixedStep == 1)
		{
			// for analytics tutorial funnel event
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.ACT1,
			                           LogSystem.TUTORIAL_ACTION.CLICK,
			                           LogSystem.TUTORIAL_CLICK_TYPE.PRACTICE, true);
			TutorialUtils.GoToNextFixedStep();
		}
		Vector3 target = new Vector3(practice.transform.position.x, mainCamera.transform.position.y, mainCamera.transform.position.z);
		iTween.MoveTo(mainCamera.gameObject, iTween.Hash("position", target,
		                                                 "time", 0.2f,
		                                                 "oncomplete", "GoToPracticeAnimFinished",
		                                                 "oncompletetarget", gameObject,
		                                                 "easetype", iTween.EaseType.easeInOutSine));
	}
	
	/// <summary>
	/// Any step up to 12 is reset to 2 and opens tutorial practice. Later steps open normal
	/// practice only when no duel is in progress.
	/// </summary>
	public void GoToPracticeAnimFinished()
	{
		if (TutorialUtils.CurrentFixedStep <= 12)
		{
			TutorialUtils.CurrentFixedStep = 2;
			DuelManager.OpenTutorialPractice();
		}
		else if ((DuelContext.instance == null))
		{
			DuelManager.OpenPractice();
		}
	}
	
	/// <summary>
	/// A no-op while a duel context exists. Otherwise input is disabled before the exhausted scene
	/// opens.
	/// </summary>
	public void GoToExhausted()
	{
		if (DuelContext.instance != null)
		{
			return;
		}
		
		Enable = false;
		UnregisterFingerGestures();
		HNSceneDelegates.openExhaustedScene(false);
	}
	
	/// <summary>
	/// Gated on the same SHITLIST lock as GoToShitlist. When locked, it marks the player busy and
	/// shows a formatted level notice whose callback is TutorialUtils.LockedFeatureCallback.
	/// </summary>
	public void GoToAddFriend()
	{
		if (!TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.SHITLIST))
		{
			HNPlayerStateManager.MarkBusy();
			string msg = String.Format(HNStrings.Get(HNString.FEATURE_WILL_BE_AVAILABLE_AT_LEVEL), HNStrings.Get(HNString.SHITLIST));
			AlertDialogModule.Alert(null, 
			                        msg, 
			                        null, 
			                        HNStrings.Get(HNString.CONFIRM), 
			                        TutorialUtils.LockedFeatureCallback);  
			return;
		}

		if (DuelContext.instance != null)
		{
			return;
		}
		
		Enable = false;
		UnregisterFingerGestures();
		AddFriendScene.Open();
	}
	
	/// <summary>
	/// Velocity is sign(diff) × CAMERA_BASE_VELOCITY plus diff × CAMERA_EXP_COEF, so motion slows
	/// near the target but never below the base speed. For example, with base 5, coef 0.5, diff 10
	/// and dt 0.02, vel is 10 and the step is 0.2. When the remaining distance is within one frame
	/// of base movement, the camera snaps to cameraTargetX, stops the glide, and opens the store
	/// unless a duel exists.
	/// </summary>
	public void MoveCameraForStore()
	{
		float diff = cameraTargetX - instance.mainCamera.transform.position.x;
		if (Mathf.Abs(diff) > CAMERA_BASE_VELOCITY * Time.deltaTime)
		{
			float vel = Mathf.Sign(diff) * CAMERA_BASE_VELOCITY + diff * CAMERA_EXP_COEF;
			instance.mainCamera.transform.Translate(new Vector3(vel * Time.deltaTime, 0f, 0f), Space.World);
		}
		else
		{
			isPreparingToStore = false;
			instance.mainCamera.transform.position = new Vector3(cameraTargetX, 
				                                                 instance.mainCamera.transform.position.y, 
				                                                 instance.mainCamera.transform.position.z);
			if (DuelContext.instance == null)
			{
				StoreScene.Open();
			}
		}
	}
	
	/// <summary>
	/// Disables the three widgets before delegating to the base overload with the characters'
	/// transform. Clearing shouldUpdateCharacters lets Update resume popping messages.
	/// </summary>
	public void GoToOpponentDetailScene(HNPlayer oppInfo, SaloonCharacter oppChar)
	{
		if (!EnableTouch)
		{
			return;
		}
		
		if (navBar != null)
		{
			navBar.Enable = false;
		}
		
		if (myDetailTab != null)
		{
			myDetailTab.Enable = false;
		}

		if (saloonMissionMap != null) 
		{
				saloonMissionMap.Enable = false;
		}

		GoToOpponentDetailScene(oppInfo, oppChar, charactersRoot.transform);
		charactersRoot.shouldUpdateCharacters = false;
		isGoingToDetailScene = true;
	}
	
	/// <summary>
	/// Also requires the scene to be prepared. The player's own character is looked up by id; if it
	/// is not found, no detail scene opens.
	/// </summary>
	public void GoToMyDetailScene()
	{
		if (!EnableTouch)
		{
			return;
		}
		
		if (!IsScenePrepared())
		{
			return;
		}
		
		if (navBar != null)
		{
			navBar.Enable = false;
		}
		
		if (myDetailTab != null)
		{
			myDetailTab.Enable = false;
		}

		if (saloonMissionMap != null) 
		{
			saloonMissionMap.Enable = false;
		}
		
		SaloonCharacter saloonChar = null;
		if (charactersRoot.GetAllSaloonCharacters().TryGetValue(UserContext.instance.me.Id, out saloonChar))
		{
			HNPlayer me = UserContext.instance.me;
			GoToPlayerDetailScene(true, me, saloonChar, charactersRoot.transform);
			isGoingToDetailScene = true;
		}
	}
	
	public void UpdateRank()
	{
		if (navBar != null)
		{
			navBar.UpdateRank();
		}
	}
	
	/// <summary>
	/// Called when either animation tutorial or comic is finished.
	/// </summary>
	/// <param name="lastPageName">Last page name.</param>
	public void OnComicDidFinished(string lastPageName)
	{
		AlertDialogModule.Alert(UserContext.instance.dialogToShowInSaloon);
		UserContext.instance.dialogToShowInSaloon = null;
	}
	
	/// <summary>
	/// The delayed free runs only after fixed steps are done, with levelUpTo below 1, and when not
	/// returning from a detail screen. The sky uses the local hour: 7 through 17 is day; for
	/// example 6:59 and 18:00 are night.
	/// </summary>
	public override void SceneWillAppear()
	{
		base.SceneWillAppear();
		
		// If level up occurs later(e.g. wildcat/duelresult), it will be handled well. Just handling double call.
		if (TutorialUtils.FixedStepsFinished && UserContext.instance.levelUpTo < 1)
		{
			if (!isGoingToDetailScene)
			{
				DelayPlayerFreeInSaloon();
			}
		}
		
		isGoingToDetailScene = false;

        TelegramUpdater.instance.StartUpdate();
		
        AppController.instance.RegisterIOSMessageHandler(this);

		UpdateRank();
        if (System.DateTime.Now.Hour > 6 && System.DateTime.Now.Hour < 18)
        {
            nightSky.SetActive(false);
            daySky.SetActive(true);
        }
        else
        {
            daySky.SetActive(false);
            nightSky.SetActive(true);
        }
	}
	
	/// <summary>
	/// Starts street noise and tells the characters they appeared. It creates the wildcat and ATM
	/// if absent, resumes the benchmark and refreshes the widgets. At step 26 a prepared scene runs
	/// CheckTutorialState here.
	/// </summary>
	public override void SceneDidAppear()
	{
		SaloonAudioController.instance.PlayStreetNoise();
        
		
		base.SceneDidAppear();
		
		charactersRoot.DidAppear();
		
		if (wildcatGo == null)
		{
			CreateWildCat();
		}
		if (atmGo == null)
		{
			CreateATM();
		}
		
		StartBenchmark();
		
		if (navBar)
		{
			navBar.RefreshAppearance();
		}
		
		if (myDetailTab)
		{
			myDetailTab.RefreshAppearance();
		}
		
		if (IsScenePrepared() && (TutorialUtils.CurrentFixedStep == 26))
		{
			// Don't know why BehaviourPhase is not Active in SceneDidAppear.
			// Originally checkTutorial was run in Update method, and it'll be called once only.
			// This makes this function work to pursue the function that once CheckTutorialState being called.
			CheckTutorialState();
		}
	}
	
	/// <summary>
	/// Reverses the appear work: gestures, telegram updates, characters, the iOS handler, the
	/// benchmark and the widgets. It also unregisters the socket handler. Unless a detail screen is
	/// opening, the player is forced busy and any pending free is cancelled.
	/// </summary>
	public override void SceneWillDisappear()
	{
		base.SceneWillDisappear();
		
		UnregisterFingerGestures();

        TelegramUpdater.instance.StopUpdate();
		
		charactersRoot.WillDisappear();
		
		AppController.instance.UnregisterIOSMessageHandler(this);
		
		EndBenchmark();
		
		if (navBar)
		{
			navBar.RefreshAppearance();
		}

		if (myDetailTab)
		{
			myDetailTab.RefreshAppearance();
		}
		
		if (navBar)
		{
			navBar.Enable = false;
		}
		
		if (myDetailTab)
		{
			myDetailTab.Enable = false;
		}
		
		SocketsManager.instance.UnregisterMessageHandler(this);
		
		if (!isGoingToDetailScene)
		{
			SetPlayerForceBusyInSaloon();
			CancleInvokeFreePlayer();
		}
	}
	
	/// <summary>
	/// Disables the nav bar and detail tab before the level unloads.
	/// </summary>
	public override void OnLevelWillUnload()
	{
		base.OnLevelWillUnload();
		
		if (navBar != null)
		{
			navBar.Enable = false;
		}
		
		if (myDetailTab != null)
		{
			myDetailTab.Enable = false;
		}
	}
	
	/// <summary>
	/// Toggles the character root and, when activating, resumes each character's animation.
	/// </summary>
	public override void SetActiveState(bool active)
	{
		charactersRoot.gameObject.SetActive(active);
		
		// If Saloon does not resume animation when visuals get hidden, resume animation on each character.
		if (active)
		{
			foreach (SaloonCharacter character in charactersRoot.GetAllSaloonCharacters().Values) 
			{
				character.ResumeAnimation();
			}
		}
	}
	
	/// <summary>
	/// Handler method for P2P feature
	/// 
	/// </summary>
	public void OpenTelegramComposeScene(int opponentId, string opponentName)
	{
		TelegramComposeScene.OpenScene(HNSceneManager.SCENE_TRANSITION.Immediate, opponentId, opponentName);
	}
	
	/// <summary>
	/// Does nothing unless the feature flag is set. It adds the component the first time and
	/// afterwards only re-enables it. EndBenchmark disables it but keeps it.
	/// </summary>
	private void StartBenchmark()
	{
		if (!SaloonBenchmark.featureEnabled)
		{
			return;
		}
		
		if (SaloonBenchmark.instance == null)
		{
			gameObject.AddComponent<SaloonBenchmark>();
		}
		else
		{
			SaloonBenchmark.instance.enabled = true;
		}
	}
	
	private void EndBenchmark()
	{
		if (!SaloonBenchmark.featureEnabled)
		{
			return;
		}
		
		if (SaloonBenchmark.instance != null)
		{
			SaloonBenchmark.instance.enabled = false;
		}
	}
	
	/// <summary>
	/// Logs the clicked notification even when no target scene is found. A saloon target navigates
	/// inside this scene; a store target records the item link and opens the store. Other targets
	/// are ignored.
	/// </summary>
	public override void OnNavigation(Hashtable notificationData)
	{
		string targetScene = null;
		string targetPageName = null;
		APNS_TYPE apnsType;
		
		NotificationHandler.ExtractNavigationParameters(notificationData, out apnsType, out targetScene, out targetPageName);

		LogSystem.LogClickedNotification(apnsType);
		
		if (targetScene == null)
		{
			return;
		}
		
		if (targetScene == "SaloonScene") // We already are in saloon scene (GUI navigation)
		{
			DoInLevelNavigation(targetPageName, notificationData);
		}
		else if (targetScene == "StoreScene")
		{
			StoreScene.storeItemLink = targetPageName;
			StoreScene.Open(targetPageName);
		}
	}
	
	/// <summary>
	/// A journal page opens the journal. telegramCompose opens compose only for a positive opponent
	/// id. myDetailPage and unknown pages do nothing.
	/// </summary>
	private void DoInLevelNavigation(string targetPageName, Hashtable notificationData)
	{
		switch (targetPageName) 
		{
		case "journal":
			JournalScene.Open();
			break;
		case "telegramCompose":
			int opponentId = -1;
			string name = null;
			NotificationHandler.ExtractChatParameters(notificationData, out opponentId, out name);
			if (opponentId > 0)
			{
				OpenTelegramComposeScene(opponentId, name);
			}
			break;
		case "myDetailPage":
			break;
		default:
			break;
		}
	}
	
	public static void Open()
	{
		if (AppController.instance != null)
		{
			AppController.instance.DidReceiveMemoryWarning();
		}
		HNSceneManager.instance.LoadLevel("SaloonScene");
	}

    /// <summary>
    /// The ATM keeps its prefab position under the scene object. The wildcat, below, is parented to
    /// the character root at POSITION_OF_WILDCAT.
    /// </summary>
    private void CreateATM()
    {
        atmGo = (GameObject)Instantiate(atmPrefab);
        
        if (atmGo != null)
        {
            atmGo.transform.parent = gameObject.transform;
        }
    }
    
	private void CreateWildCat()
	{
		wildcatGo = (GameObject)Instantiate(wildcatPrefab);
		
		if (wildcatGo != null)
		{
			wildcatGo.transform.parent = charactersRoot.gameObject.transform;
			wildcatGo.transform.localPosition = SaloonCharacterManager.POSITION_OF_WILDCAT;
		}
	}
	
	/// <summary>
	/// Builds a fresh dictionary keyed by Slug, where a later duplicate slug overwrites an earlier
	/// one. The user's whole item table is replaced, so items missing from the response are
	/// dropped.
	/// </summary>
	public bool OnListItemResponseMessage(ListItemResponseMessage msg)
	{
		Dictionary<string, TItem> newItemDict = new Dictionary<string, TItem>();
		for (int i = 0; i < msg.Items.Count; ++i)
		{
			TItem item = msg.Items[i];
			newItemDict[item.Slug] = item;
		}
		
		UserContext.instance.itemDict = newItemDict;
		
		return true;
	}
	
	/// <summary>
	/// Without the ad service enabled or a controller, the not-available dialog is shown. Otherwise
	/// a dialog with watch-video and daily-offers buttons appears. Both paths mark the player busy.
	/// </summary>
	public void ShowFreeDiamondsDialog()
	{
		// ad service disabled
		if (!HNAdsBaseController.Enabled("enableSponsorpay") || HNSponsorpayController.instance == null)
		{
			ShowSPNotAvailableDialog();
		}
		else
		{
			AlertDialogData newData = new AlertDialogData(null, OnShowFreeDiamondsDialog);
			newData.confirmButtonTitle = null;
			newData.cancelButtonTitle = HNStrings.Get(HNString.SP_CANCEL);
			newData.message = HNStrings.Get(HNString.SP_ENGAGE_ALERT_MESSAGE);
			newData.title = HNStrings.Get(HNString.SP_ENGAGE_ALERT_TITLE);
			newData.buttonLayout = TDIALOG_STYLE.OK_ONLY_NO_TITLE;
			newData.additionalButtons.Add(HNStrings.Get(HNString.WATCH_VIDEO));
			newData.additionalButtons.Add(HNStrings.Get(HNString.DAILY_OFFERS));
			AlertDialogModule.Alert(newData);
			
			HNPlayerStateManager.MarkBusy();
		}
	}
	
	private void ShowSPNotAvailableDialog()
	{
		AlertDialogModule.Alert(new AlertDialogData(null, null)
		                        {
			confirmButtonTitle = HNStrings.Get(HNString.CONFIRM),
			message = HNStrings.Get(HNString.SP_NOT_AVAILABLE_MESSAGE),
			title = HNStrings.Get(HNString.SP_NOT_AVAILABLE_TITLE),
			buttonLayout = TDIALOG_STYLE.OK_ONLY_NO_TITLE
		});
		
		HNPlayerStateManager.MarkBusy();
	}
	
	/// <summary>
	/// Watch-video stops audio, requests offers, blocks the scene and sets isWatingForVideo, which
	/// starts the timeout in Update. Daily offers stops audio and opens the offer wall. Cancel does
	/// nothing.
	/// </summary>
	public void OnShowFreeDiamondsDialog(string buttonIdentifier, string inputText, object context)
	{
		if (buttonIdentifier == HNStrings.Get(HNString.WATCH_VIDEO))
		{
			SaloonAudioController.instance.Stop();
			HNSponsorpayController.instance.sponsorPayPlugin.RequestBrandEngageOffers("Diamonds", true);
			HNSceneManager.instance.currentScene.Block();
			HNSponsorpayController.instance.isWatingForVideo = true;
			HNDebug.Log("Ad type 1 - watch video");
		}
		else if (buttonIdentifier == HNStrings.Get(HNString.DAILY_OFFERS))
		{
			SaloonAudioController.instance.Stop();
			HNSponsorpayController.instance.sponsorPayPlugin.LaunchOfferWall("Diamonds");
			HNDebug.Log("Ad type 2 - more apps");
		}
	}
}
