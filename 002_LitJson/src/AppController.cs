/*
 * Builds and keeps alive one app-wide controller object, then coordinates connection, pause and
 * scene events around it. The instance getter creates a root GameObject exactly once. It adds the
 * sockets manager, store and ads helpers, pools, scene manager, audio controllers and other
 * children, and marks the root to survive scene loads. Focus and pause callbacks funnel into
 * OnApplicationEnterBackground, which saves state and may disconnect on pause. On resume it either
 * navigates from notification data or reconnects. As the socket delegate, OnConnected and
 * OnDisconnected decide between re-sign-in, reload, reconnect or an alert. The class also
 * dispatches native string messages to handler objects by reflection and gives typed reads of the
 * server config table.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

/// <summary>
/// Obtain this component through instance rather than adding it to a scene, because only the getter
/// attaches its helper components and child objects.
/// </summary>
public class AppController : MonoBehaviour, GameManagerDelegate {
	/// <summary>
	/// Seconds between pings; OnConnected passes it to SchedulePingMessage on every connect.
	/// </summary>
	private const float PING_MESSAGE_TIME_INTERVAL = 6f;
	public SocketsManager socketsManager;
	public static bool isShuttingDown;
	/// <summary>
	/// Backing field for currentLevel; because it starts as "LoadingScene", the first assignment
	/// records "LoadingScene" as lastLevel.
	/// </summary>
	private string _currentLevel = "LoadingScene"; // default
	/// <summary>
	/// Filled by OnLevelWillUnload and emptied by OnLevelWasLoaded, so avatars outlive the unloaded
	/// scene just long enough to go back to their pools.
	/// </summary>
	private List<GameObject> avatarsToUnload = new List<GameObject>(); //list of gameobjects to unload
	/// <summary>
	/// Handlers are kept newest first and tried in that order by IOSMessageReceiver; it stays null
	/// until the instance getter creates it, which is why every user checks for null.
	/// </summary>
	private ArrayList iOSMessageHandlerChain;
	//holder for native plugin objects.
	public HNWampumProductHelper	wProductHelper;
	public HNStoreKitHelper			skHelper;
	public HNGoogleIABHelper		googleIABHelper;
	public HNAdsManager			adsManager;

	public bool needResetAvatarInChallenge = false;
	public bool dontNavigateWhenGameResumed = false;

	public bool isLaunchForTelegram 		= false;
	public IDictionary 	remoteNotification 	= null;
	public IDictionary 	localNotification 	= null;
	public bool 	hasPendingMessage;

	public static bool isFirstRun = false;
	public static  string[] levelNames = new string[] {
		"LoadingScene", 
		"SignUpScene", 
		"SaloonScene", 
		"WildcatScene", 
		"ChallengeScene", 
		"HolsterScene", 
		"DuelScene", 
		"DuelSceneHK", 
		"DuelSceneLA", 
		"DuelScene1920s", 
		"DuelSceneBikers", 
		"DuelSceneMerc", 
		"StoreScene", 
		"PreSaloonScene", 
		"AccountManageScene", 
		"DebugScene", 
		"InstructionsScene",
	};
    /// <summary>
    /// Receives notification data in DoNavigate; while null, navigation requests are dropped.
    /// </summary>
    private HNScene navigationHandler = null;
    /// <summary>
    /// One-shot flag set by ForceAppToReSignInFromStart and cleared by the next HandleReconnected.
    /// </summary>
    private bool forcedToReSignInFromStart = false;

    /// <summary>
    /// Stays true after the first build, even after OnDestroy clears _instance, so the getter never
    /// builds a second controller and returns null instead.
    /// </summary>
    private static bool haveCreated = false;
    private static object lockObject = new object();
    private static AppController _instance;
    /// <summary>
    /// Double-checked lock: the outer test skips the lock once built, and the inner test stops a
    /// second thread that waited on the lock from building again; progress is reported as 50 to 71
    /// along the way.
    /// </summary>
    public static AppController instance {  
        get {
            if(_instance == null && ! haveCreated) {
				LoadingProgress.SetProgress(50);
                lock(lockObject) {
					LoadingProgress.SetProgress(51);
                    if (_instance == null && ! haveCreated) {
                        LoadingProgress.SetProgress(52);
                        HNDebug.Log("AppController is instantiated.");

						// A missing mark reads as 0, so the first launch sees isFirstRun true and
						// stores 1; every later launch reads 1 and sees false.
						isFirstRun = PlayerPrefs.GetInt("FIRST_RUN_MARK", 0) == 0;
						if(isFirstRun) {
							PlayerPrefs.SetInt("FIRST_RUN_MARK", 1);
							PlayerPrefs.Save();
						}

                        // Set before any component is added, so a read of instance made while the
                        // rest is being built returns the current _instance instead of entering
                        // this block again.
                        haveCreated = true;

						GameObject appController = new GameObject("AppController");

						_instance = appController.AddComponent<AppController>();
						
						LoadingProgress.SetProgress(53);
						_instance.socketsManager = appController.AddComponent<SocketsManager>();
						
						// Must exist before Start runs, because Start registers the first handler
						// into it.
						_instance.iOSMessageHandlerChain = new ArrayList();
						
						LoadingProgress.SetProgress(54);
						_instance.wProductHelper   = appController.AddComponent<HNWampumProductHelper>();

						LoadingProgress.SetProgress(55);
						// googleIABHelper stays null when this setting is off.
						if(Settings.enableGoogleIAB) {
							_instance.googleIABHelper = appController.AddComponent<HNGoogleIABHelper>();
						}

						LoadingProgress.SetProgress(56);
						_instance.skHelper         = appController.AddComponent<HNStoreKitHelper>();

						LoadingProgress.SetProgress(57);
						_instance.adsManager       = appController.AddComponent<HNAdsManager>();

						LoadingProgress.SetProgress(58);
						// Store info arrives asynchronously through OnStoreInfoInitialized.
						_instance.InitializeStoreInfo();

						appController.name="AppController";

						LoadingProgress.SetProgress(59);
						// Every helper object below is parented under the root, so the single
						// DontDestroyOnLoad call at the end keeps all of them across level loads.
						if (Settings.isResourceManagerEnabled) {
							GameObject res = new GameObject("ResourceManager");
							res.transform.parent = appController.transform;
							ResourceManager resManager = res.AddComponent<ResourceManager>();
							resManager.managerDelegate = new HNResourceDelegate();
						}
						
						LoadingProgress.SetProgress(60);
						GameObject pl = new GameObject("PoolsManager");
						pl.transform.parent = appController.transform;
						pl.AddComponent<PoolsManager>();
						// Called only after the PoolsManager object has been created.
						PreloadPoolsBeforeSaloon();

						LoadingProgress.SetProgress(61);
						GameObject sm = new GameObject("SceneManager");
						sm.transform.parent = appController.transform;
						sm.AddComponent<HNSceneManager>();
						
						LoadingProgress.SetProgress(62);
						// Dont destroy hardware input handler so it can hang around between scene changes
						GameObject hardwareInputObj = new GameObject("HardwareInputHandler");
						hardwareInputObj.transform.parent = appController.transform;
						hardwareInputObj.AddComponent<HardwareInputHandler>();


						LoadingProgress.SetProgress(63);
						CrashManager.AppIdentifier = Settings.HockeyAppId;
						GameObject cManager = new GameObject("CrashManager");
						cManager.transform.parent = appController.transform;
						cManager.AddComponent<CrashManager>();

						LoadingProgress.SetProgress(64);
						GameObject gcmObj = new GameObject("GCM Plugin");
						gcmObj.transform.parent = appController.transform;
						gcmObj.AddComponent<GCMController>();

						LoadingProgress.SetProgress(65);
						// Each audio controller is a prefab cloned from Resources and parented
						// under the root so it persists with it.
						GameObject saloonSoundObj = Instantiate (Resources.Load("Saloon/SaloonAudioController")) as GameObject;
						saloonSoundObj.transform.parent = appController.transform;

						LoadingProgress.SetProgress(67);
						GameObject challengeSoundObj = Instantiate (Resources.Load("Duel/ChallengeAudioController")) as GameObject;
						challengeSoundObj.transform.parent = appController.transform;

						LoadingProgress.SetProgress(68);
						GameObject duelSoundObj = Instantiate (Resources.Load("Duel/DuelAudioController")) as GameObject;
						duelSoundObj.transform.parent = appController.transform;

						LoadingProgress.SetProgress(69);
						GameObject comicSoundObj = Instantiate (Resources.Load("Duel/ComicAudioController")) as GameObject;
						comicSoundObj.transform.parent = appController.transform;

						LoadingProgress.SetProgress(70);
						GameObject globalListener = new GameObject("GlobalAudioListener");
						globalListener.AddComponent<AudioListener>();
						globalListener.transform.parent = appController.transform;

                        LoadingProgress.SetProgress(71);
						// Keeps the root and every child parented above across LoadLevel calls.
						DontDestroyOnLoad(_instance.gameObject);
                    }
                }
            }
            return _instance;
        }
    }

	void OnDestroy() {
	    // Clears the reference only; since haveCreated stays true, instance returns null
	    // afterwards instead of rebuilding.
	    _instance = null;
    }

	/// <summary>
	/// Creates the shared avatar shadow and weapon pools before any scene needs them.
	/// </summary>
	private static void PreloadPoolsBeforeSaloon() {
		// Singletons
		AvatarMiscController.CreateShadowPool();
		AvatarMiscController.CreateWeaponPools();
	}

	/// <summary>
	/// Also run by ReconnectToServer, so store info is requested again on every reconnect.
	/// </summary>
	private void InitializeStoreInfo() {
		HNDebug.Log("[AppController InitializeStoreInfo]");
		StoreInfoInitializer.InitializeStoreInfo(gameObject, OnStoreInfoInitialized);
	}

	/// <summary>
	/// Stores whatever arrives, including null, into UserContext.storeInfo.
	/// </summary>
	private void OnStoreInfoInitialized(StoreInfo storeInfo) {
		HNDebug.Log("[AppController OnStoreInfoInitialized] storeInfo == null? " + (storeInfo == null));
		UserContext.storeInfo = storeInfo;
	}

	public void SetNavigationHandler(HNScene handler) {
		navigationHandler = handler;
	}

	public void RemoveNavigationHandler() {
		navigationHandler = null;
	}

	/// <summary>
	/// Does nothing when either the data or the handler is null.
	/// </summary>
	public void DoNavigate(Hashtable notificationData) {
		if(notificationData == null || navigationHandler == null) {
			return;
		}
		navigationHandler.OnNavigation(notificationData);
    }

	public void DidFBLoginFailed() {
		HNFacebookConnectorWrapper.DidLoginFailed();
	}
	
	public void DidFinishFBLogin() {
		HNFacebookConnectorWrapper.DidFinishLogin();
	}

	//Called when platform software is about to terminate.
	public void OnApplicationQuit() {
		//Send Disconnect Message
		ConnectionLostMessage m         = new ConnectionLostMessage();
		SocketsManager.instance.Send(m);

		//Save Tutorial Progress
		if(! Settings.needSyncTUTProgressWithServer) {
			TutorialUtils.SavePrefs();
		}
		else {
			HNMessageHandler.instance.SendSetHNUTutorialFixedStepMessage();
		}

		//Send Player Busy Event
        HNPlayerStateManager.MarkBusy();

		if(UserContext.instance != null) {
        	UserContext.instance.Save();
		}

		LogSystem.SaveUnsentActivityLogs();

		adsManager.OnApplicationQuit();
	}

	/// <summary>
	/// pauseTime and resumedTime are realtime seconds; ShouldReSignInFromStart compares them and
	/// OnConnected resets both to 0 after a reconnect.
	/// </summary>
	private float pauseTime;
	private float resumedTime;
	public bool isPaused = false;
	private bool TouchScreenKeyboardOpen = false;
	/// <summary>
	/// A realtime timestamp taken when focus is lost, not a duration.
	/// </summary>
	private float TimeSinceUnfocused = 0;
	private bool ApplicationFocused = true;
	private  static float MaxUnfocusedTime = 30f; // max time app can be unfolcused without reloading. (30 seconds)
	
	/// <summary>
	/// Reached from OnApplicationFocus with the inverse of the focus state; true runs the pause
	/// branch, false the resume branch.
	/// </summary>
	public void OnApplicationEnterBackground(bool pause) {
		isPaused = pause;

		HNDebug.Log("AppController.OnApplicationEnterBackground(" + pause + ") is called.");

		if (pause)  // pause
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer) {
				SocketGameManager.silenceExceptions = true;
			}

            if(StoreCommon.HasSelectedDressingChanged()) {
                HNMessageHandler.instance.SendChangeDressingMessage(StoreCommon.selectedDressing);
            }

            LogSystem.LogCloseClientStage(LogSystem.CLOSE_CLIENT_STAGE.CLOSE_CLIENT, LogSystem.CLOSE_CLIENT_SUB_STAGE.PAUSE);

            // fix the lost message issue
            System.Threading.Thread.Sleep(1000);

			if(UserContext.instance != null) {
				UserContext.instance.Save();
			}

			pauseTime = Time.realtimeSinceStartup;

			// Disconnects only on iPhone and only while iOSpaused is true.
			if(ShouldDisconnectOnPause()) {
			   socketsManager.DisconnectFromServer();
			}

			adsManager.OnApplicationStop();

            HNPlayerStateManager.AppPaused = true;
		}
		else  // resume
		{
			LogSystem.LogCloseClientStage(LogSystem.CLOSE_CLIENT_STAGE.CLOSE_CLIENT, LogSystem.CLOSE_CLIENT_SUB_STAGE.REACTIVE);

			resumedTime = Time.realtimeSinceStartup;

			// While still connected, the app finishes its login launch and follows any pending
			// notification. Otherwise it reconnects, and OnConnected then runs HandleReconnected
			// with the recorded pause and resume times.
			if(socketsManager.IsConnected()) {
				if(Application.platform == RuntimePlatform.IPhonePlayer) {
					SocketGameManager.silenceExceptions = false;
				}
				
				HNFacebookConnectorWrapper.FinishedLaunchFacebook();

				Hashtable data = HNToolsController.NotificationData;
				DoNavigate(data);
			}
			else {
				ReconnectToServer();
			}

			if(HNSceneManager.instance != null) {
				// Every registered scene gets OnQuickResume, whether or not a reconnect was
				// started.
				foreach(HNScene scene in (HNSceneManager.instance.sceneList)) {
					scene.OnQuickResume();
				}
			}

			adsManager.OnApplicationResume();

            HNPlayerStateManager.AppPaused = false;
		}
	}
	
	private bool iOSpaused = false;
	/// <summary>
	/// OnApplicationPause stores the inverse of its argument in iOSpaused before forwarding, so a
	/// pause arriving through OnApplicationPause(true) reads false here. It is true only when focus
	/// is lost while the last OnApplicationPause call passed false.
	/// </summary>
	private bool ShouldDisconnectOnPause() {
		return Application.platform == RuntimePlatform.IPhonePlayer && iOSpaused;
	}
	
	/// <summary>
	/// Puts HNIOSMessageHandler at the head of the handler chain and creates the gesture
	/// initializer; progress runs 90 to 92.
	/// </summary>
	public void Start() {
		LoadingProgress.SetProgress(90);
		RegisterIOSMessageHandler(HNIOSMessageHandler.instance);

		LoadingProgress.SetProgress(91);
		GenerateGestures();

		LoadingProgress.SetProgress(92);
	}


	public void PrepareSignUp() {
		StartCoroutine(PrepareSignUpCo());
	}

	/// <summary>
	/// Spawns both characters 1000 units below the origin. It waits a frame at a time until both
	/// play BREATH_BASE, then marks them persistent and tags their "male" and "female" children
	/// "MultiSceneAvatar". Only then does it load SignUpScene.
	/// </summary>
	public IEnumerator PrepareSignUpCo() {
		GameObject maleObj = new GameObject("Male Character");
		maleObj.transform.position = Vector3.down * 1000f;
		SignUpCharacter maleChar = maleObj.AddComponent<SignUpCharacter>();
		maleChar.isFemale = false;
		
		GameObject femaleObj = new GameObject("Female Character");
		femaleObj.transform.position = Vector3.down * 1000f;
		SignUpCharacter femaleChar = femaleObj.AddComponent<SignUpCharacter>();
		femaleChar.isFemale = true;

		while(maleChar.currentPlaying != SignUpCharacter.CurrentPlaying.BREATH_BASE
			|| femaleChar.currentPlaying != SignUpCharacter.CurrentPlaying.BREATH_BASE) {
			yield return null;
		}
		
		DontDestroyOnLoad(maleObj);
		DontDestroyOnLoad(femaleObj);

		maleObj.transform.Find("male").gameObject.tag = "MultiSceneAvatar";
		femaleObj.transform.Find("female").gameObject.tag = "MultiSceneAvatar";

		HNSceneManager.instance.LoadLevel("SignUpScene");
	}
	
	public void PrepareChallenge(ChallengedMessage msg, bool initiatedDuel, bool fromWildcat) {
		StartCoroutine(PrepareChallengeCo(msg, initiatedDuel, fromWildcat));
	}
	
	/// <summary>
	/// After one frame, fromWildcat holds only if the current level really is WildcatScene, which
	/// loads ChallengeScene additively on top of it. From SaloonScene or StoreScene the block mask
	/// is hidden and ChallengeScene replaces the level; from any other level nothing is loaded.
	/// </summary>
	public IEnumerator PrepareChallengeCo(ChallengedMessage msg, bool initiatedDuel, bool fromWildcat) {
		InitializeDuelContext(msg, initiatedDuel, fromWildcat);

		yield return null;
		
				HNDebug.Log("Reason: " + msg.Challenge_reason);

				// TESTED: Opponent challenge -> Wildcat -> PreParty 
				fromWildcat = fromWildcat && currentLevel == "WildcatScene";

                if(fromWildcat) {
                    HNSceneManager.instance.LoadLevelAdditive("ChallengeScene");
                }
                else if(currentLevel == "SaloonScene" || currentLevel == "StoreScene") {
                    // Opponent Challenge while User is in the Saloon
                    BlockMask.Instance.Hide();
                    HNSceneManager.instance.LoadLevel("ChallengeScene");
                }
    }

	/// <summary>
	/// Copies the challenge message into a new DuelContext; the opponent always starts in
	/// PLAYER_STATE.FREE, and myLuckItem stays unset when the message has no luck item.
	/// </summary>
	public void InitializeDuelContext(ChallengedMessage msg, bool initiatedDuel, bool fromWildcat) {
		HNDebug.Log("InitializeDuelContext: initiatedDuel = " + initiatedDuel + ", fromWildcat = " + fromWildcat + ", DuelContext has instance? " + (DuelContext.instance != null));
		DuelContext challengeInfo = new DuelContext();
		challengeInfo.me = UserContext.instance.me;
		challengeInfo.opponent = new HNPlayer(msg.Opponent);
		challengeInfo.opponent.State = PLAYER_STATE.FREE;
		challengeInfo.challengeReason = msg.Challenge_reason;
		challengeInfo.duelStartCountDown = msg.DuelStartCountDown;
		challengeInfo.initiatedByMe = initiatedDuel;
		challengeInfo.fromWildcat = fromWildcat;
		
		if(msg.Luck_item != null) {
			challengeInfo.myLuckItem = new ItemDescription(msg.Luck_item);
		}
	}

	/// <summary>
	/// Loads ChallengeScene whatever page name is passed.
	/// </summary>
	public void OnComicDidFinished(string lastPageName){
		HNSceneManager.instance.LoadLevel("ChallengeScene");
	}
	
	/// <summary>
	/// Goes through ReloadGame with null alert arguments; navToSaloon is not read.
	/// </summary>
	public void SimpleReSignIn( bool navToSaloon ) {
		ReloadGame(null, null, null);
	}
	
	/// <summary>
	/// Clearing serverConfigs makes ServerConfigsReady false until configs arrive again. The
	/// current scene is unblocked, and the account screen opens in the RE_SIGNIN situation only if
	/// a delegate is registered.
	/// </summary>
	public void ReSignInFromStart() {
		instance.serverConfigs.Clear();

		if(HNSceneManager.instance.currentScene != null) {
			HNSceneManager.instance.currentScene.Unblock();
		}

		if(HNSceneDelegates.openAccountManageScene != null ) {
			HNSceneDelegates.openAccountManageScene(AccountUtils.SITUATION.RE_SIGNIN);
		}
	}

	/// <summary>
	/// True only inside a wildcat, challenge, holster or duel level while no duel result scene is
	/// open.
	/// </summary>
	public bool shouldForceDelayDialog {
		get {
            return shouldForceDelayDialogLevels.Contains(currentLevel) && HNSceneManager.instance.duelResultScene == null;
		}
	}

	/// <summary>
	/// Example: paused at 100 s and resumed at 400 s gives 300 s, checked against the threshold;
	/// tutorial step 12 or the forced flag also return true regardless of time.
	/// </summary>
	private bool ShouldReSignInFromStart() {
		return resumedTime - pauseTime > Settings.timeThresoldForReSignInFromStart || TutorialUtils.CurrentFixedStep == 12 || forcedToReSignInFromStart;
	}

	// should be handled ordered by level names
	public string currentLevel {
		get {
			return _currentLevel;
		}
		set {
			lastLevel = _currentLevel;
			_currentLevel = value;
		}
	}

	public string lastLevel {
		get;
		private set;
	}

	/// <summary>
	/// The forced flag is read and cleared before branching, so one forced request affects only one
	/// reconnect.
	/// </summary>
	private void HandleReconnected() {
		bool needReSignInFromStart = ShouldReSignInFromStart();
		forcedToReSignInFromStart = false;
		if (needReSignInFromStart) {
			ReSignInFromStart();
			return;
		}

		switch(currentLevel) {
			case "AccountManageScene": {
				// ********* Handled by FB in Desktop *********
				AccountUtils.SSO_SESSION_STATUS sessionStatus = AccountUtils.GetSSOSessionStatus();
				if(sessionStatus == AccountUtils.SSO_SESSION_STATUS.HANDLED_BY_FB) {
					//If SSO is processing in Browser, the App will be lost focus
					//and can be disconnected from server,
					//But we need to resume HNSSOLoginSelectScene instead of ReSignInFromStart.
					//This will lose stage and make the FB login process
					//can not catch the event of App being focused
					break;
				}
				//*******************************************
				ReSignInFromStart();
				break;
			}
			case "SaloonScene": 
			case "PreSaloonScene": 
			case "InstructionsScene": 
			{
				// Saloon-side levels reload the game instead of restarting sign-in.
				SimpleReSignIn(false);
				break;
			}
			case "WildcatScene": 
			case "ChallengeScene": 
			case "HolsterScene": 
			case "DuelScene": 
			case "DuelSceneHK": 
			case "DuelSceneLA": 
			case "DuelScene1920s": 
			case "DuelSceneBikers": 
			case "DuelSceneMerc": 
			{
				// Duel-flow levels pass the inverse of dontNavigateWhenGameResumed.
				SimpleReSignIn(!dontNavigateWhenGameResumed);
				break;
			}
			// StoreScene and every unlisted level, including LoadingScene and SignUpScene, restart
			// sign-in from the start.
			case "StoreScene": 
			default:
				ReSignInFromStart();
				break;
		}
	}

    /// <summary>
    /// If connected, the special exception makes OnDisconnected reconnect at once, and the
    /// following HandleReconnected sees the flag. If not connected, the flag waits for the next
    /// reconnect.
    /// </summary>
    public void ForceAppToReSignInFromStart() {
        forcedToReSignInFromStart = true;
        if(UserContext.instance != null) {
            UserContext.instance.Save();
		}
        if(socketsManager.IsConnected()) {
            socketsManager.Disconnect(new ForceAppToReSignInFromStartException(), false);
        }
    }

	/// <summary>
	/// The exception type tells OnDisconnected to skip ConnectedFailed.
	/// </summary>
	public void PlayerLogOut() {
		socketsManager.Disconnect(new NonNetworkConnectionException(), false);
		AccountUtils.ResetAccount(true);
	}
	
	/// <summary>
	/// On a reconnect, pending scheduled calls of this method on this object are removed first.
	/// Every connect re-registers the handler, starts pinging immediately and then every interval,
	/// broadcasts the event and asks for server settings. Only reconnects go on to reset
	/// DuelContext, run HandleReconnected and zero both timestamps.
	/// </summary>
	public void OnConnected(BaseSocketGameManager server, bool isReconnect) {
		HNDebug.Log("AppController.OnConnected is called.  " + isReconnect);

		if(isReconnect) {
			// If connected successfully, clean pending failed-time-due invocations.
			ThreadScheduler.RemoveInvocations(i => { return i.target == this && i.methodName == "OnConnected"; });
		}
		
		//Important! Let's make sure it's registered.
		SocketsManager.instance.RegisterLastMessageHandler(server);
		SchedulePingMessage(PING_MESSAGE_TIME_INTERVAL);
		Messenger.Broadcast(MessengerEventType.SERVER_CONNECTED_EVENT_TYPE);
		HNMessageHandler.instance.SendGetServerSettingsMessage();
		
		if(!isReconnect) {
			return;
		}

        DuelContext.Reset();
		
		HandleReconnected();

        resumedTime = 0;
        pauseTime = 0;
	}
	
	public void OnConnectedFailed(BaseSocketGameManager server, Exception ex) {
	}
	
	/// <summary>
	/// The socket's handler is always unregistered. Nothing more happens while another socket is
	/// connected or a reconnect is running. Otherwise pings stop and login is marked unfinished.
	/// The forced exception reconnects at once, and any non-NonNetworkConnectionException reports
	/// ConnectedFailed. An alert appears only when needAlert is true.
	/// </summary>
	public void OnDisconnected(BaseSocketGameManager server, Exception ex, bool needAlert) {
		HNDebug.Log("AppController.OnDisconnected is called. " + ex + needAlert);
		socketsManager.UnregisterMessageHandler(server);

		if(socketsManager.IsConnected()
		   || SocketGameManager.reconnecting) {
			return;
		}
		
		CancelSchedulePingMessage();

		if(UserContext.instance != null) {
		  UserContext.instance.isLoginFinished = false;
        }

		if(ex is ForceAppToReSignInFromStartException) {
            ReconnectToServer();
        }

		if(! (ex is NonNetworkConnectionException)) {
			socketsManager.ConnectedFailed();
		}

		if(! needAlert) {
			return;
		}

		ShowDisconnectAlert(ex);
	}

    /// <summary>
    /// Picks one of three string sets: a SocketException with error code 10065 gets the
    /// no-connection text, and any other socket error gets the refused text. Every other exception,
    /// or null, gets the generic text; the button always calls ReconnectFromAlertDialog.
    /// </summary>
    void ShowDisconnectAlert(Exception ex) {
        string title,
               msg,
               retryTxt;
        
        if(ex != null && ex is System.Net.Sockets.SocketException) {
            System.Net.Sockets.SocketException sockEx = (System.Net.Sockets.SocketException)ex;
            HNDebug.LogWarning("AppController.OnDisconnected: " + sockEx.ErrorCode + " " + sockEx.Message);

            if(sockEx.ErrorCode == 10065) {
                // No internection =_=||
                title   = HNStrings.Get(HNString.TITLE_NO_CONNECTION);
                msg     = HNStrings.Get(HNString.MESSAGE_NO_CONNECTION);
                retryTxt= HNStrings.Get(HNString.RETRY_NOW_MESSAGE);
            }
            else {
                // Connection Refused XD
                title   = HNStrings.Get(HNString.TITLE_CONNECTION_REFUSED);
                msg     = HNStrings.Get(HNString.MESSAGE_CONNECTION_REFUSED);
                retryTxt= HNStrings.Get(HNString.RETRY_NOW_MESSAGE);
            }
        }
        else {
            HNDebug.LogWarning("AppController.OnDisconnected: " + (ex == null ? "Exception is null" : ex.Message));
            title   = HNStrings.Get(HNString.TITLE_OTHER);
            msg     = HNStrings.Get(HNString.MESSAGE_OTHER);
            retryTxt= HNStrings.Get(HNString.BTN_TEXT_OTHER);
        }   
        AlertDialogModule.Alert(title, msg, null, retryTxt, ReconnectFromAlertDialog, null);
    }

	/// <summary>
	/// Same generic text as ShowDisconnectAlert, but the button reloads the game instead of
	/// reconnecting.
	/// </summary>
	public void ShowDisconnectAlertAndReload() {
			AlertDialogModule.Alert(HNStrings.Get(HNString.TITLE_OTHER), HNStrings.Get(HNString.MESSAGE_OTHER), null, HNStrings.Get(HNString.BTN_TEXT_OTHER),ReloadGame, null);
	}

	/// <summary>
	/// Marker types checked with "is" in OnDisconnected; since ForceAppToReSignInFromStartException
	/// derives from this one, it also skips ConnectedFailed.
	/// </summary>
	private class NonNetworkConnectionException : Exception {
		public NonNetworkConnectionException() {}
	}

    private class ForceAppToReSignInFromStartException : NonNetworkConnectionException {
        public ForceAppToReSignInFromStartException() {}
    }

	/* 
	 * We separate "reconnect" and "reload". 
	 * 
	 * When "reconnect", the flag "reconnecting" will be set to true and other thread 
	 * communicating with server will cease.
	 * 
	 * When "reload", the flag "reconnecting" will be set to false.
	 * 
	 */
	public void ReloadGame(string identifier, string inputText, object obj) {
		// A dialog already popping off (its retry button reconnected) has left the queue.
		if(AlertDialogModule.CurrentDialog != null && AlertDialogModule.CurrentDialog.state != AlertDialogController.Status.POPING_OFF) {
			AlertDialogModule.CurrentDialog.PopOff();
		}

		socketsManager.DisconnectFromServer();

		HNSceneManager.instance.LoadLevel("LoadingScene");
	}
	
	/// <summary>
	/// Unlike Reconnect, does nothing when already connected.
	/// </summary>
	public void ReconnectFromAlertDialog(string identifier, string inputText, object obj) {
		if(!socketsManager.IsConnected()) {
			HNDebug.Log("AppController.Reconnect is called.");
			ReconnectToServer();
		}
	}
	
	public void Reconnect(string identifier, string inputText, object obj) {
		HNDebug.Log("AppController.Reconnect is called.");
		ReconnectToServer();
	}

	/// <summary>
	/// Stops challenge and duel audio and refreshes language and store info, then starts the socket
	/// reconnect and blocks the current scene. ReSignInFromStart is one place that unblocks it.
	/// </summary>
	public void ReconnectToServer() {
        if(ChallengeAudioController.instance != null) {
            ChallengeAudioController.instance.Stop();
        }

        if(DuelAudioController.instance != null) {
            DuelAudioController.instance.Stop();
        }

		HNLocalizationUtils.InitLanguage();
		InitializeStoreInfo();

		//Dismiss an existing duplicate login alert
		if(AlertDialogModule.CurrentDialog != null && AlertDialogModule.CurrentDialog.slug == AlertDialogModule.DUPLICATE_LOGIN_SLUG) {
			AlertDialogModule.CurrentDialog.PopOff();
			AlertDialogModule.RemoveData();
		}

		socketsManager.ReconnectToServer();

		// Block Scene
		if(HNSceneManager.instance.currentScene != null) {
			HNSceneManager.instance.currentScene.Block();
		}
	}

    public bool IsLoggedIn() {
        return UserContext.instance != null && UserContext.instance.me != null;
    }

    public void QuitGame() {
        Application.Quit();
    }

	/// <summary>
	/// Only non-null objects tagged "Avatar" are collected; those tagged "MultiSceneAvatar" stay in
	/// their scene.
	/// </summary>
	public void OnLevelWillUnload() {
		foreach(GameObject av in AvatarAssetManager.Instance.avatarObjectsInUse) {
			if(av == null || av.tag != "Avatar" ) {
				continue;
			}

			av.transform.parent = null; //necessary when child is in DontDestroyOnLoad
			DontDestroyOnLoad(av);
			avatarsToUnload.Add(av);
		}
	}

	// Happen after avatar has been destroyed.
	void OnLevelWasLoaded(int level) {
		// Returns the avatars kept alive by OnLevelWillUnload to their pools, then empties the
		// list so none is returned twice.
		UnspawnAllAvatars(avatarsToUnload);
		avatarsToUnload.Clear();
	}

	/// <summary>
	/// Destroyed objects compare equal to null in Unity, so they are skipped.
	/// </summary>
	private void UnspawnAllAvatars(List<GameObject> avatars) {
		foreach(GameObject av in avatars) {
			if(av == null) {
				continue;
			}
			
			UnspawnAvatar(av);
		}
	}
	
	/// <summary>
	/// The tag is reset to "Avatar" first, so a "MultiSceneAvatar" is handled like any other. Child
	/// renderers, inactive ones included, go back to the mesh pool found by renderer name, and
	/// unknown names are skipped. The base object is returned last.
	/// </summary>
	public void UnspawnAvatar(GameObject obj) {
		obj.tag = "Avatar";
		Renderer[] renderers = obj.GetComponentsInChildren<Renderer>(true);
		
		foreach(Renderer rnd in renderers) {
			if(rnd.gameObject != obj) {
				AvatarMesh aMesh = AvatarAssetManager.Instance.FetchAvatarMesh( rnd.name );
				if(aMesh == null)
					continue;
				
				aMesh.meshPool.Unspawn(rnd.gameObject);
			}
		}
		
		AvatarAssetManager.Instance.UnspawnAvatarBaseObject(obj);
	}

	/// <summary>
	/// A missing prefab is skipped silently.
	/// </summary>
	void GenerateGestures() {
		GameObject fingerGestures = (GameObject)Resources.Load("FingerGestures/Finger Gestures Initializer");
		if(fingerGestures != null) {
			// Instantiate
			Instantiate(fingerGestures);
		}
	}

	/// <summary>
	/// Unloads unused engine assets, then the app's own cached assets, then forces a garbage
	/// collection.
	/// </summary>
	public void DidReceiveMemoryWarning() {
		HNDebug.Log("[AppController DidReceiveMemoryWarning]");
		Resources.UnloadUnusedAssets();
		BaseAsset.ReleaseUnusedAssets();
		System.GC.Collect();
	}

    /// <summary>
    /// Polls every 0.3 s while unfocused; the OR keeps the flag true once the keyboard was seen,
    /// until OnApplicationFocus(true) consumes it.
    /// </summary>
    IEnumerator CheckTouchScreenKeyboardCo() {
        while(!ApplicationFocused) {
			TouchScreenKeyboardOpen = TouchScreenKeyboardOpen || TouchScreenKeyboard.visible;
			yield return new WaitForSeconds(0.3f);
		}
    }
	
	public void OnApplicationPause(bool paused) {
		iOSpaused = !paused;
		OnApplicationFocus (!paused);
	}
	
	/// <summary>
	/// Repeated calls with the same state are ignored. When focus returns after the keyboard was
	/// open, nothing reloads. Otherwise the game reloads only after at least MaxUnfocusedTime
	/// seconds away, outside the SSO login scene and outside the editor. Example: unfocused at 100
	/// s and back at 125 s gives 25 &lt; 30, so it returns; back at 140 s gives 40, so it reloads.
	/// </summary>
	public void OnApplicationFocus(bool focusStatus) {
		if(ApplicationFocused == focusStatus) {
			return;
		}

		ApplicationFocused = focusStatus;
		
		OnApplicationEnterBackground(!focusStatus);
		
		if(! focusStatus) {
			TimeSinceUnfocused = Time.realtimeSinceStartup;
			StartCoroutine(CheckTouchScreenKeyboardCo());
			return;
		}
		
		if(TouchScreenKeyboardOpen) {
			TouchScreenKeyboardOpen = false;
			return;
		}

		if(HNSceneManager.instance == null) {
			return;
		}

		if(Time.realtimeSinceStartup - TimeSinceUnfocused < MaxUnfocusedTime) {
			return;
		}
		
		if (!ShouldDisconnectOnPause() && 
			HNSceneManager.instance != null &&
			HNSceneManager.instance.currentScene != null &&
			HNSceneManager.instance.currentScene.name.Contains("SSOLoginSelectScene"))
		{
			return;
		}
		
		if(Application.isEditor) {
			return;
		}
		
		// Cached reward and duel-result state is dropped before the reload so it is not replayed
		// afterwards.
		if(UserContext.instance != null) {
			UserContext.instance.needToPlayRewardAnim = false;
			UserContext.instance.cachedDuelResultMessage = null;
		}

		DuelContext.instance = null;
		
		if(HNSceneManager.instance != null && HNSceneManager.instance.currentScene != null) {
			HNSceneManager.instance.currentScene.Block();
		}
		
		ReloadGame(null, null, null);
	}
	
	public void OnLocationUpdated(string paramStr)
	{
		// Null or empty updates are dropped before forwarding.
		if(string.IsNullOrEmpty(paramStr)) {
			return;
		}
		
		HNDebug.Log("[AppController OnLocationUpdated] " + paramStr);
		HNLocationManagerAndroid.Instance.OnLocationUpdated(paramStr);
	}

	/// <summary>
	/// Checks every 0.2 s until no level is loading, then calls the callback once.
	/// </summary>
	public IEnumerator CheckAndOpenDuelResult(Action callback) {
        while (HNSceneManager.instance.levelBeingLoaded != null) {
			yield return new WaitForSeconds(0.2f);
		}
		
		callback();
	}

	/// <summary>
	/// Inserting at index 0 gives the most recently registered handler the first chance; a handler
	/// already present is not added again.
	/// </summary>
	public void RegisterIOSMessageHandler(object handler) {
		if (iOSMessageHandlerChain != null && !iOSMessageHandlerChain.Contains(handler)) {
			iOSMessageHandlerChain.Insert(0, handler);
		}
	}
	
	public void UnregisterIOSMessageHandler(object handler) {
		if (iOSMessageHandlerChain != null) {
			iOSMessageHandlerChain.Remove(handler);
		}
	}
	
	/// <summary>
	/// The message has the form "name?body". Text after a second '?' is dropped, an empty name is
	/// ignored, and handlers are tried in chain order until one dispatch returns true.
	/// </summary>
	public void IOSMessageReceiver(string msg) {
		if (iOSMessageHandlerChain != null && iOSMessageHandlerChain.Count > 0) {
			string[] msgArray    = msg.Split ('?');
			string msgName       = Misc.ToTitleCase(msgArray[0]);
			if(msgName == string.Empty)
				return;
			
			string msgBody = (msgArray.Length > 1) ? msgArray[1] : null;
			
			foreach(object handler in iOSMessageHandlerChain) {
				if(IOSMessageDispatch(msgName, msgBody, handler)) {
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// The body is split on '&amp;' into key=value pairs; a bare key maps to null, a piece with
	/// several '=' is dropped, and a repeated key keeps its last value. Parameters are filled by
	/// name, and missing ones get null. Example: "id=3&amp;mode" for (id, mode, x) gives ["3",
	/// null, null]. Every argument is a string, and with no body a null argument array is passed.
	/// </summary>
	public bool IOSMessageDispatch(string msgName, string msgBody, object target) {
		Type t = target.GetType();
		MethodInfo mi = t.GetMethod(msgName);
		if(mi == null) {
			return false;
		}
		
		string[] paramValues = null;
		if(msgBody != null && msgBody != string.Empty) {
			string[] pairs = msgBody.Split('&');
			Dictionary<string, string> paramDict = new Dictionary<string, string>();
			for(int i = 0; i < pairs.Length; i++) {
				string[] pair = pairs[i].Split('=');
				if(pair.Length == 2) {
					paramDict[pair[0]] = pair[1];
				}
				else if (pair.Length == 1) {
					paramDict[pair[0]] = null;
				}
			}

			ParameterInfo[] pis = mi.GetParameters();
			paramValues = new string[pis.Length];
			for(int i = 0; i < pis.Length; i++) {
				if(paramDict.ContainsKey(pis[i].Name)) {
					paramValues[i] = paramDict[pis[i].Name];
				}
				else {
					paramValues[i] = null;
				}
			}
		}
		
		object result = mi.Invoke(target, paramValues);
		// A void method returns null, which converts to false, so the next handler is still tried.
		return Convert.ToBoolean(result);
	}
	
	/// <summary>
	/// Any earlier ping schedule is cancelled first, so only one repeats. A rate of zero or less
	/// becomes 5 s, and the first ping fires at once.
	/// </summary>
	public void SchedulePingMessage(float rate) {
		CancelSchedulePingMessage();
		
		if(rate <= 0) {
			rate = 5f;
		}
		
		InvokeRepeating("Ping", 0.0f, rate);
	}
	
	public void CancelSchedulePingMessage() {
		CancelInvoke("Ping");
	}
	
	/// <summary>
	/// Skips the ping while there is no current socket.
	/// </summary>
	private void Ping() {
		if(socketsManager.curSocket != null) {
			socketsManager.curSocket.Ping();
		}
	}
	
	/// <summary>
	/// Same pattern as pinging: one repeating schedule, 10 s when the rate is zero or less, and the
	/// first send runs at once.
	/// </summary>
	public void ScheduleSendLogsMessage(float rate) {
		CancelScheduleSendLogsMessage();
		
		if(rate <= 0) {
			rate = 10f;
		}
		
		InvokeRepeating("SendDelayedLogs", 0.0f, rate);
	}
	
	public void CancelScheduleSendLogsMessage() {
		CancelInvoke("SendDelayedLogs");
	}
	
	/// <summary>
	/// The list is cleared only when the send reports success, so a failed send is retried with the
	/// same logs on the next tick.
	/// </summary>
	private void SendDelayedLogs() {
		if(LogSystem.delayedLogs.Count > 0) {
		   bool ret = HNMessageHandler.instance.SendPackedLogs(LogSystem.delayedLogs);
		   if(ret) {
			   LogSystem.delayedLogs.Clear();
		   }
		}
	}

	public bool IsAppUpdatedOrUndetectable {
		get {
			try {
				Version v1 = new Version(Settings.AppVersion);
				int currentBundleVersion = v1.Revision;
				
				HNDebug.Log("currentBundleVersion: " + currentBundleVersion);
				
				if(! serverConfigs.Contains("max_bundle_ver")) {
					return true;
				}
				
				int newestBundleVersion = Convert.ToInt32(serverConfigs["max_bundle_ver"]);
				HNDebug.Log("newestBundleVersion: " + newestBundleVersion);
				
				return currentBundleVersion >= newestBundleVersion;
			}
			catch(System.ArgumentException) {
				return true;
			}
		}
	}


	/// <summary>
	/// A missing key returns defaultValue; Convert.ToInt32 rounds a stored 2.5 to 2, since it
	/// rounds half to even.
	/// </summary>
	public int GetIntConfig(string key, int defaultValue) {
		if(! ConfigAvailable(key)) {
			return defaultValue;
		}
		
		try {
			return Convert.ToInt32(serverConfigs[key]);
		}
		catch(ArgumentException) {
			HNDebug.Log("config type is wrong: " + key);
			return defaultValue;
		}
	}

    public float GetFloatConfig(string key, float defaultValue) {
		if(! ConfigAvailable(key)) {
			return defaultValue;
		}
		
		try {
			return (float)Convert.ToDouble(serverConfigs[key]);
		}
		catch(ArgumentException) {
			HNDebug.Log("config type is wrong: " + key);
			return defaultValue;
		}
    }
	
	/// <summary>
	/// The stored value must be a boxed bool; a missing key returns false.
	/// </summary>
	public bool GetBoolConfig(string key) {
		if(! ConfigAvailable(key)) {
			return false;
		}
		
		try {
			return (bool)serverConfigs[key];
		}
		catch(ArgumentException) {
			HNDebug.Log("config type is wrong: " + key);
			return false;
		}
	}
	
	/// <summary>
	/// A missing key returns an empty string; otherwise the stored value's ToString.
	/// </summary>
	public string GetStringConfig(string key) {
		if(! ConfigAvailable(key)) {
			return String.Empty;
		}
		
		return serverConfigs[key].ToString();
	}

	/// <summary>
	/// Only ArrayList values are read. If any element is not a string, ToArray throws
	/// InvalidCastException and an empty array is returned.
	/// </summary>
	public string[] GetStringArrayConfig(string key) {
		if(! ConfigAvailable(key) || ! (serverConfigs[key] is ArrayList)) {
			return new string[0];
		}

		try {
			return (string[])(serverConfigs[key] as ArrayList).ToArray(typeof(string));
		}
		catch(InvalidCastException) {
			return new string[0];
		}
	}

	//=====================================================
	// Private Methods
	//=====================================================
	private bool ConfigAvailable(string key) {
		// Logs every lookup of a missing key.
		if(! serverConfigs.Contains(key)) {
			HNDebug.Log("!!! config is missing: " + key);
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Cleared by ReSignInFromStart; every typed getter goes through ConfigAvailable before reading
	/// it.
	/// </summary>
	public Hashtable serverConfigs = new Hashtable();

	public bool ServerConfigsReady() {
		return instance.serverConfigs.Count > 0;
	}

	/// <summary>
	/// The duel-flow levels in which shouldForceDelayDialog can be true.
	/// </summary>
	private static  string[] shouldForceDelayDialogLevels = new string[] {
		"WildcatScene",
		"ChallengeScene",
		"HolsterScene",
		"DuelScene",
		"DuelSceneHK",
		"DuelSceneLA",
		"DuelScene1920s",
		"DuelSceneBikers",
		"DuelSceneMerc"
	};

	public void stopAudio() {
		// Uses the component's attached AudioSource and does nothing when there is none.
		if(audio != null) {
			audio.Stop();
		}
	}
}
