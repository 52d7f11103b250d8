/*
 * Runs one duel. Start builds the player, opponent and GUI from Resources prefabs. Begin enables
 * the GUI camera, resolves the opponent's weapon, registers socket and touch handlers and starts
 * each participant; when the holster step is skipped, Start calls it directly after two frames.
 * Server messages then arrive through the On...Message handlers, which turn absolute hp values
 * into relative changes, while offline or in tutorials the nested Robot fakes the opponent's shots
 * by calling those same handlers. A DuelResult2 message ends the round: handlers are unregistered,
 * the win or lose animation plays and the result screen opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;


/// <summary>
/// Duel scene.
/// </summary>
public class DuelScene : HN3DScene
{
	public GameObject dustEffectPrefab;
	public GameObject carHitEffectPrefab;
	public GameObject generalHitEffectPrefab;
	
	/// <summary>
	/// Used as the y coordinate of the sheriff prefab spawned when the opponent commits a holster
	/// fault while not lasso-marked.
	/// </summary>
	private const float SHERIFF_DIST_TO_OPP = 9.3f;
	private static Vector3 OPPONENT_DESPAWN = new Vector3(5.5f,0,10);
	
	////////////////////////  Transforms  /////////////////////////
	
	public Vector3 crosshairCenterPos;

	
	[HideInInspector]
	public Camera guiCamera;
	[HideInInspector]
	public GUIScript gui;
	[HideInInspector]
	public PlayerController player;
	[HideInInspector]
	public OpponentController opponent;
	
	[HideInInspector]
	public CoffinScript coffin;
	[HideInInspector]
	public WinBulletScript winbullet;
	
	Weapon oppoWeapon;
	
	/// <summary>
	/// Set when finger 0 goes down on the run button; while set, drags are ignored, and the next
	/// finger-up clears it instead of reaching the player.
	/// </summary>
	[HideInInspector]
	public bool hitRunButton;

	/// <summary>
	/// Robot for tutorial purpose
	/// </summary>
	protected Robot robot;

	/// <summary>
	/// value of Time.TimeScale before pause
	/// </summary>
	protected float cachedTimeScale;
	/// <summary>
	/// Set to true only for the Wildcat tutorial in CreateOpponent.
	/// </summary>
	public bool moveWhenPaused;
	/// <summary>
	/// Set by Begin; until then OnShootMessage drops every shot and returns false.
	/// </summary>
	public bool bDuelActualStarted = false;
	
	// record first activity in Tutorial
	protected Hashtable firstActivityInTutorial = new Hashtable ();

	public override void SetFingerGestures ()
	{
		if (isEnabled)
			EnableFingerGestures();
		else
			DisableFingerGestures();
	}
	
	public override void Awake()
	{
		isBaseScene = true;
		base.Awake();
	}
	
	/// <summary>
	/// Runs as a coroutine. Offline, it mocks the environment and creates a default Robot, which
	/// CreateOpponent may replace with a tutorial one.
	/// </summary>
	public virtual IEnumerator Start()
	{
		if(!Settings.needConnectToServer)
		{
			GameUtils.MockEnvironment();
			robot = new Robot();
		}

		CacheReferences();
		
		CreatePlayer();
		CreateOpponent();
		CreateGUI();

		// Two frames pass before the forced Begin, and Begin runs only if the phase is still Idle,
		// so a Begin already triggered elsewhere is not repeated.
		yield return 0;
		yield return 0;
		
		//Force invoke Begin()
		if(DuelContext.instance != null && DuelContext.instance.skipHolster
		&& phase == BehaviourPhase.Idle)
		{
			HNDebug.Log("[DuelScene Start] invoke Begin()");
			Begin ();
		}
	}
		
	protected void CreatePlayer()
	{
		GameObject go = Instantiate(
			Resources.Load("Duel/Player", typeof(GameObject))) as GameObject;

		player = go.GetComponent<PlayerController>();
	}
	
	protected virtual void CreateOpponent()
	{
		GameObject go = Instantiate(
			Resources.Load("Duel/Opponent", typeof(GameObject))) as GameObject;

		// The integer overload excludes the maximum, so the opponent's x position is a whole
		// number from -3 to 14.
		int randomSeat = UnityEngine.Random.Range(-3,15);

		go.transform.localPosition = new Vector3(randomSeat,go.transform.localPosition.y,go.transform.localPosition.z);
		
		opponent = go.GetComponent<OpponentController>();
		
		//RetrieveAvatar
		string avgend=null;
		string avatarWeapon=null;
		Hashtable dressing=null;
		
        // Offline duels use id 0 for the opponent.
        long playerId = Settings.needConnectToServer ? DuelContext.instance.opponent.Id : 0;
		
		// When avatar info cannot be read, gender comes from the opponent's Is_female flag, with a
		// fixed weapon slug and the default dressing for that gender.
		if(DuelContext.instance==null && !Settings.needConnectToServer || !GameUtils.RetrieveAvatarInfo(DuelContext.instance.opponent.Dressing, out avgend, out avatarWeapon, out dressing))
		{
			HNDebug.Log("DuelScene.Start >> RetrieveAvatarInfo failed. Use default avatar info and random dressing instead. But pls check.");
			avgend = DuelContext.instance.opponent.Is_female?"female":"male";
			avatarWeapon = "rusty-revolver";
			dressing = GameUtils.GetDefaultDressing(avgend=="female");
		}
		
		AvatarComponents ac = AvatarAssetManager.Instance.CreateAvatar(avgend,avatarWeapon,dressing,
		                                                      Vector3.down,Color.gray,new string[]{"Duel"});
		ac.misc.EnableBodyPartColliders();
		string[] resourceSearchFoldersForTPlayer = new string[]{"Shared", "Duel"};
		opponent.Init(playerId, ac,avatarWeapon,dressing, Vector3.down,Color.gray,resourceSearchFoldersForTPlayer);

		// Tutorial Stuff
		if(TutorialUtils.IsWildcat)
		{
			// The Wildcat tutorial replaces any offline robot with one built from the tutorial
			// robot info.
			robot = new Robot(TutorialUtils.GetTutRobotInfo());
			
			// For the Wildcat tutorial, simply get rid of the stuff on the Opponent.
			ac.misc.DestroyItemOnBody(new string[]{"Lasso", "Dynamite"});
		
			// remove control when paused
			moveWhenPaused = true;

			
		}
	}
	
	protected void CreateGUI()
	{
		GameObject go = Instantiate(
			Resources.Load("NGUI/DuelScene/GUICamera")) as GameObject;

		// The GUI camera stays disabled until Begin turns it on.
		guiCamera = go.camera;
		guiCamera.enabled = false;
		gui = go.GetComponent<GUIScript>();
		
		if(DuelContext.instance.myLuckItem != null)
		{
			gui.luckItemSlug = DuelContext.instance.myLuckItem.Slug;
		}
	}
	
	/// <summary>
	/// Clears the busy mark only while an alert dialog is showing, then stops duel audio and
	/// reports the scene closed.
	/// </summary>
	public virtual void OnDestroy()
	{
		/// IMPORTANT
		if (AlertDialogModule.Alerting==true)
		{
			HNPlayerStateManager.UnmarkBusy();
		}
		
		dustEffectPrefab = null;
		carHitEffectPrefab = null;
		generalHitEffectPrefab=null;

		DuelAudioController.instance.Stop();
		
		SceneClosed();
	}
	
	public void Update()
	{
		// The robot fires only while the scene is Running, so it stays idle before Begin and after
		// Stop.
		if (Running && robot != null)
		{
			robot.Update();
		}
	}
	
	/// <summary>
	/// Passing false pauses the avatar asset and location managers for the duel; Stop and End pass
	/// true to resume them.
	/// </summary>
	public void ActiveUnuseObjects(bool active)
	{
		if(active)
		{
			AvatarAssetManager.Resume();
			HNLocationManagerGeneric.Resume();
		}
		else
		{
			AvatarAssetManager.Pause();
			HNLocationManagerGeneric.Pause();
		}
	}
	
	public void ActiveNGUISceneCamera(bool active)
	{
		// nguiSceneCamera is read right after GetNGUISceneCamera and cleared afterwards, so the
		// reference is not kept between calls.
		HNSceneManager.instance.GetNGUISceneCamera();
		HNSceneManager.instance.nguiSceneCamera.gameObject.SetActive(active);
		HNSceneManager.instance.nguiSceneCamera = null;	
	}
	
	/// <summary>
	/// Before fixed tutorial step 23, and until the fixed steps finish, oppoWeapon is a new Weapon
	/// with no description. After that, a tutorial duel reuses the player's weapon and any other
	/// duel takes the opponent data's weapon. OnShootMessage reads its shake settings.
	/// </summary>
	void getOppoWeapon() {
		if(DuelContext.instance != null){
			oppoWeapon = new Weapon();
			//Use TutorialUtils.currentFixedStep for tutorial
			if (TutorialUtils.currentFixedStep >= 23 || TutorialUtils.FixedStepsFinished) {
				if (DuelContext.instance.duelType != DuelContext.DuelType.TUTORIAL) {
					oppoWeapon.weaponDesc = DuelContext.instance.opponentData.Weapon;
				} else {
					HNDebug.Log("Practice, fake opponent weapon");
					oppoWeapon = player.weapon;
				}
			}
		} else {
			HNDebug.Log("You shouldn't see this. The DuelContext.instance is not ready yet");
			oppoWeapon = player.weapon;
		}
		
	}
	
	public override void Begin()
	{
		bDuelActualStarted=true;
		// remove page holsterpage, if it is running
		Invoke("CleanHolsterPage",0.5f);

		// CleanHolsterPage is scheduled before this early return, so the holster page is still
		// hidden half a second later even when a dying player aborts Begin.
		if (player != null && player.isDying)
			return;

		guiCamera.enabled = true;
		getOppoWeapon();
		SceneDidAppear();
		GamePlayState.EnterScene(this);

		RegisterHandlers();
		
		player.Begin();
		opponent.Begin();
		
		ActiveNGUISceneCamera(false);
		if(gui != null)
		{
			gui.Begin();
		}
		
		base.Begin();
		
		// Holster-fault messages queued before the duel started are replayed only after
		// base.Begin. Each is handled only if the phase is Running at that point, and the queue is
		// cleared either way.
		HandleHolsterFaultMessages();
		
		ActiveUnuseObjects(false);

		DuelAudioController.instance.playBGSound();
	}
	
	public void CleanHolsterPage()
	{
		GameObject holster = GameObject.Find ("HolsterPage");
		if(holster != null){
			holster.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Stop is called when game is paused
	/// End() will be called on invidiual object after the Begin()
	/// </summary>
	public override void Stop()
	{
		//base.Stop calls EndDuel() again
		if (phase == BehaviourPhase.Ended)
			return;
		
		// Resumes the background managers that Begin paused.
		ActiveUnuseObjects(true);

		
		base.Stop ();
		// set Phase=Ended AFTER sub-behaviors End themselves
		phase = BehaviourPhase.Ended;
		
		if (opponent)
			opponent.Stop ();
		
		if (gui)
			gui.Stop ();
		
		if (player)
			player.Stop ();
		
		TutorialMask.Instance.Hide();
		
		HNDebug.Log("DuelScene.Stop >> done!");
	}
	
	/// <summary>
	/// End is called when game is exiting
	/// Stop() will be called on invidiual object after the End()
	/// </summary>
	public override void End()
	{
		// Undoes Begin's registrations and drops any queued holster-fault messages so they are not
		// replayed in a later duel.
		ActiveUnuseObjects(true);
		
		UnregisterHandlers();
		HNMessageHandler.instance.holsterfaultMsgs.Clear();
	}
	
	
	public override void OnLevelWillUnload()
	{
		// End must run before the base unload so handlers are detached while the scene still
		// exists.
		End();
		base.OnLevelWillUnload();
	}

	public virtual OpponentController GetOpponentForHit(RaycastHit hit)
	{
		return opponent;
	}
	
	/// <summary>
	/// Called when the shootMessage arrives.
	/// When arrived, damage the player
	/// </summary>
	public bool OnShootMessage(ShootMessage message)
	{
		if (!bDuelActualStarted)
		{
			return false;
		}

		// A positive hp means the opponent hit the player, and a non-positive one means a miss; on
		// a miss the missed sound plays half a second after the opponent's shot animation.
		float hp = (float)message.Hp;
		player.OnShot(hp, message.Hit_part_color);
	
		if (hp > 0)
		{
			opponent.Shoot(true);
			gui.AddBloodSprite();

			player.PlayGroanSound();
			
			if(  TutorialUtils.currentFixedStep >= 23 || TutorialUtils.FixedStepsFinished ){
				// Camera shake and vibration are skipped only on one specific device model while
				// vibration is enabled. The shake uses the head or body setting of the opponent's
				// weapon, depending on the part that was hit.
				if(UnityEngine.SystemInfo.deviceModel != "LGE Nexus 5" || !HNPlayerPrefsManager.VibrationEnabled){
					player.StartShakingCamera( message.Hit_part_color == PLAYER_PART_COLOR.Head ? oppoWeapon.shakeEffectHead : oppoWeapon.shakeEffectNonHead );
					HNVibrator.Vibrate();
				}
			}
		}
		else
		{
			Invoke("PlayOpponentMissedSound",0.5f);
			opponent.Shoot(false);
		}
		
		return true;
	}
	
	public void PlayOpponentMissedSound()
	{
		player.PlayMissedSound();
	}
	
	/// <summary>
	/// Updates the Player's hp according to the message received.
	/// </summary>
	/// <returns><c>true</c> if updated, <c>false</c> otherwise.</returns>
	/// <param name="message">The hp update message.</param>
	public bool OnUpdateTPlayerHpMessage(UpdateTPlayerHpMessage message)
	{
		// My_hp is absolute, so the difference from currentHp becomes a relative change: currentHp
		// 80 and My_hp 65 gives ChangeHp(-15).
		player.ChangeHp((float)(message.My_hp - player.currentHp));
		// A correction of zero leaves the opponent's stored hp untouched.
		if(message.Opp_corrected_hp!=0)
		{
			UpdateRelativeHpForOpp(message.Opp_corrected_hp);
		}
		
		return true;
	}
	
	/// <summary>
	/// Called when the holsterfault message arrives.
	/// Show effect and damage the faulted player
	/// </summary>
	public bool OnHolsterFaultResponseMessage(HolsterFaultResponseMessage msg)
	{
		// faultplayer's hitpoint can be smaller than zero
		
		if (phase != BehaviourPhase.Running)
			return false;
		
		// The fault belongs to the local player only when its id matches DuelContext.me; any other
		// id is treated as the opponent's.
		if (msg.Fault_player_id == DuelContext.instance.me.Id)
		{
			PlayerHolsterFault(msg);
		}
		else
		{
			OppHolsterFault(msg);
		}
		
		return true;
	}
	
	/// <summary>
	/// Called when the tPlayerStatusMessage (aka DuelResult2) arrived
	/// </summary>
	public bool OnDuelResult2Message(DuelResult2Message msg)
	{
		HNMessageHandler.instance.OnDuelResult2Message(msg);

		player.TryToStopDustEffect();
		
		CleanHolsterPage();
		
		StartCoroutine(DealDuelResultMessage());
		
		// A zero-delay Invoke defers unregistering until after this handler has returned, rather
		// than doing it during the message dispatch.
		Invoke("UnregisterHandlers", 0f);

		DuelAudioController.instance.Stop();
		return true;
	}
	
	public bool OnApplyItemMessage(ApplyItemMessage msg)
	{
		if(opponent.item!=null)
		{
			opponent.item.ApplyToPlayer();
		}
		
		return true;
	}
	
	public bool OnItemBeAppliedMessage(ItemBeAppliedMessage msg)
	{
		HNDebug.Log("DuelScene.OnItemBeAppliedMessage >> Received ItemBeAppliedMessage");
		if(player.item!=null)
		{
			player.item.ApplyToPlayer();
		}
		
		return true;
	}
	
	public void SendApplyItemMessage()
	{
		ApplyItemMessage msg = new ApplyItemMessage();
		msg.Item_slug = player.item.description.Slug;
		SocketsManager.instance.Send(msg);
	}
	
	public void SendItemBeAppliedMessage()
	{
		if(opponent.item!=null)
		{
			ItemBeAppliedMessage msg = new ItemBeAppliedMessage();
			msg.Item_slug = opponent.item.description.Slug;
			SocketsManager.instance.Send(msg);
		}
	}

	public virtual void SendEscapeMessage()
	{
		EscapeMessage msg = new EscapeMessage();
		SocketsManager.instance.Send(msg);
	}
	
	////////////////////////  FingerGestures Events  /////////////////////////
	
	public virtual void OnFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		// Only the first finger counts, and only while Running; the debug panel swallows touches.
		if (fingerIndex != 0 || !Running)
			 return;
				 
		if(player.isDebugPanelShowing)
			 return;
				 
		if (gui.RunButtonIsAt(fingerPos))
		{
			hitRunButton = true;
		}
		else
			player.OnFingerDown(fingerPos);
	}
	
	public virtual void OnFingerUp( int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		/* possible to be called with index=1 in ANDROID plateform, see
		http://developer.android.com/training/gestures/multi.html#problems 
		*/

		if (fingerIndex != 0 || !Running)
			return;
				 
		if(player.isDebugPanelShowing)
			 return;
				 
		if (hitRunButton)			 
			hitRunButton = false;
		else
			player.OnFingerUp(fingerPos);
	}
	
	public virtual void OnDrag(int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
		if (fingerIndex != 0)
			return;
		
		// A drag that began on the run button never turns the player.
		if (hitRunButton)
			return;


		player.OnDrag(delta);
	}
	
	//////////////////////////////////////////////////////////////////
	
	
	protected virtual void RegisterHandlers()
	{
		SocketsManager.instance.RegisterMessageHandler(this);
		FingerGestures.OnFingerDown += OnFingerDown;
		FingerGestures.OnFingerUp += OnFingerUp;
		
		// Drag is subscribed only in the macOS editor. UnregisterHandlers always removes it, and
		// removing a delegate that was never added is a no-op in C#.
		if(Application.platform == RuntimePlatform.OSXEditor)
		{
			FingerGestures.OnDragMove += OnDrag;
		}
	}
	
	protected virtual void UnregisterHandlers()
	{
		HNDebug.LogWarning("[DuelScene UnregisterHandlers]");
		SocketsManager.instance.UnregisterMessageHandler(this);
		FingerGestures.OnFingerDown -= OnFingerDown;
		FingerGestures.OnFingerUp -= OnFingerUp;
		FingerGestures.OnDragMove -= OnDrag;
		
		if(player!=null && player.weapon!=null)
		{
			player.weapon.UnregisterReloadFingerGestures();
		}
	}
	
	/// <summary>
	/// Update the opponent hp relatively.
	/// </summary>
	/// <param name="hp">Hp.</param>
	protected virtual void UpdateRelativeHpForOpp(double hp)
	{
		DuelContext context = DuelContext.instance;
		// Applies a relative correction and clamps it to 0..Max_hp: Hp 50 with -20 gives 30, and
		// Hp 50 with +70 gives 120, clamped to a Max_hp of 100.
		float newHp = (float)(context.opponentData.Hp + hp);
		
		context.opponentData.Hp = Mathf.Clamp(newHp,0,(float)context.opponentData.Max_hp);
	}
	
	private void PlayerHolsterFault(HolsterFaultResponseMessage msg)
	{
		GameObject sheriff = Instantiate(
			Resources.Load("Duel/SheriffPrefab")) as GameObject;

		sheriff.transform.parent = player.transform;
		
		// msg.Hp is absolute, so only the difference from currentHp is applied; the value may go
		// below zero.
		player.ChangeHp((float)(msg.Hp - player.currentHp));
	}
	
	private void OppHolsterFault(HolsterFaultResponseMessage msg)
	{
		if(!opponent.lassoMark)
		{
			GameObject sheriff = Instantiate(
				Resources.Load("Duel/SheriffToOpp")) as GameObject;

			// The sheriff is spawned only when the opponent is not lasso-marked, but the hp change
			// applies in both cases.
			sheriff.transform.localPosition = new Vector3(0, SHERIFF_DIST_TO_OPP, 0);
		}
			
		opponent.ChangeHp((float)(msg.Hp - opponent.currentHp));
	}
	
	private void LoadAndPlayCoffinAnimation()
	{
		player.PlayLosingSound();
		
		GameObject go = Instantiate(
			Resources.Load("Duel/CoffinPrefab_New")) as GameObject;

		coffin = go.GetComponent<CoffinScript>();
		StartCoroutine(coffin.PlayAnimation());
	}
	
	public void LoadAndPlayWinAnimation()
	{
		opponent.HideHPBar ();
		
		string prefabPath = "Duel/WinBulletPrefab";
		
		if (player.weapon.weaponDesc.Slug.Contains("shotgun"))
		{
			prefabPath = "Duel/WinBulletPrefab_Shotgun";
		}
		
		// The uzi check runs after the shotgun check, so a slug containing both words loads the
		// Uzi prefab.
		if (player.weapon.weaponDesc.Slug.Contains("uzi"))
		{
			prefabPath = "Duel/WinBulletPrefab_Uzi";
		}
		
		GameObject go = Instantiate(
			Resources.Load(prefabPath)) as GameObject;
		
		winbullet = go.GetComponent<WinBulletScript>();
		if(winbullet)
		{
			if(DuelContext.instance.opponent.Is_female == true)
			{
				player.PlayWinSoundF();
			}
			else
			{
				player.PlayWinSoundM();
			}
			StartCoroutine(winbullet.PlayAnimation());
		}
	}
	
	public IEnumerator DealDuelResultMessage()
	{
		DuelContext context = DuelContext.instance;
		DuelResult2Message resultMsg = context.cachedDuelResultMessage;
		
		TPlayer winner = resultMsg.Winner;
		TPlayer loser = resultMsg.Loser;
		TPlayer tPlayer = context.me.Id==winner.Id? winner:loser;
		
		UserContext.instance.myOldBounty = context.me.Bounty;
		UserContext.instance.needToPlayRewardAnim = true;
		
		DuelAudioController.instance.StopLassoSounds();

		// For any result other than NORMAL, no win or lose animation plays and the result screen
		// opens at once.
		if(resultMsg.Result == DUEL_RESULT_CODE.NORMAL)
		{
			float timeToWait = 0f;
			
			if(context.me.Id == winner.Id)
			{
				// player win
				opponent.ResetPosition();
				
				float time = player.OnWin();	// finish player voice
				
				ComicScript comic = ComicScript.Open(this);
				// On a win, the comic death animation is awaited in full before the GUI ends, and
				// timeToWait stays 0.
				yield return StartCoroutine(comic.PlayDeathAnimation());

				gui.End();
			}
			else
			{
				// opponent win
				LoadAndPlayCoffinAnimation ();
				opponent.OnWin();
				// On a loss, the wait is the duration returned by player.OnDie, which covers the
				// coffin animation.
				timeToWait += player.OnDie();	// finish player voice including coffin animation
				
				gui.End();
			}
			
			yield return new WaitForSeconds(timeToWait);
		}
		
		DuelResult.Open(false);
	}
	
	private void HandleHolsterFaultMessages()
	{
		if(HNMessageHandler.instance.holsterfaultMsgs.Count==0) return;
		
		// Holster-fault messages that arrived before Begin are processed in arrival order.
		for(int i=0; i<HNMessageHandler.instance.holsterfaultMsgs.Count;i++)
		{
			OnHolsterFaultResponseMessage((HolsterFaultResponseMessage)HNMessageHandler.instance.holsterfaultMsgs[i]);
		}
		
		HNMessageHandler.instance.holsterfaultMsgs.Clear();
	}
	
	public void Pause()
	{
		// Pause and Resume are meant for the tutorial only and throw once the fixed tutorial steps
		// are finished.
		if(TutorialUtils.FixedStepsFinished)
		{
			throw new Exception("Shouldn't be called except in tutorial ");
		}
		
		opponent.Pause();
		player.Pause();

		if(robot != null)
			robot.Pause();
	}
	
	public void Resume()
	{
		if(TutorialUtils.FixedStepsFinished)
		{
			throw new Exception("Shouldn't be called except in tutorial");
		}
		
		opponent.Resume();
		player.Resume();

		if(robot != null)
			robot.Resume();
	}

	public void LogTutorialDuel(LogSystem.TUTORIAL_ACTION action)
	{
		if (!TutorialUtils.IsLevel1)
			return;
		
		bool firstTime = false;
		// The Hashtable is used as a set of actions, so firstTime is true only for the first log
		// of each action in this scene.
		if (!firstActivityInTutorial.ContainsKey(action))
		{
			firstActivityInTutorial.Add(action, null);
			firstTime = true;
		}
		LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.DUEL, action, String.Empty, firstTime);
	}
	
	//////////////////////////////////////////////////////////////////


	protected class Robot
	{
		private const float HIT_HEAD_PROB = 0.2f;

		RobotInfo info;
		float nextFireTime;

		public Robot()
		{
			info = new RobotInfo();
			// The first robot shot comes no sooner than minFireInterval plus 10 seconds after
			// creation.
			nextFireTime = Time.time + info.minFireInterval + 10;
		}
		
		public Robot(RobotInfo info)
		{
			this.info = info;
			nextFireTime = Time.time + info.minFireInterval + 10;
		}

		public void Update()
		{
			// The robot fires only while both sides are alive, then draws the next delay between
			// minFireInterval and maxFireInterval.
			if(Time.time > nextFireTime &&
			   DuelManager.duelScene.player.IsAlive() &&
			   DuelManager.duelScene.opponent.IsAlive())
			{
				Shoot();
				nextFireTime = Time.time + UnityEngine.Random.Range(info.minFireInterval, info.maxFireInterval);
			}
		}

		void Shoot()
		{
			DuelScene ds = DuelManager.duelScene;

			float hp = 0;
			// With probability shootRatio a damage value in the min..max damage range is drawn;
			// otherwise hp stays 0 and the shot is a miss.
			if (UnityEngine.Random.value < info.shootRatio)
				hp = UnityEngine.Random.Range(info.minDamage, info.maxDamage);

			// A robot set to lose leaves the player at least 10 hp: with currentHp 25 a roll of 30
			// becomes 15, and with currentHp 8 min gives -2, which max raises to 0.
			if(info.shouldLose)
				hp = Mathf.Max(Mathf.Min(hp, ds.player.currentHp - 10), 0);
				
			ShootMessage message = new ShootMessage();
			message.Hp = hp;
			if (UnityEngine.Random.value < HIT_HEAD_PROB)
				message.Hit_part_color = PLAYER_PART_COLOR.Head;
			UpdateTPlayerHpMessage message2 = new UpdateTPlayerHpMessage();
			// Sends the player's resulting absolute hp through the same handlers that server
			// messages use.
			message2.My_hp = ds.player.currentHp - hp;
				
			ds.OnShootMessage(message);
			ds.OnUpdateTPlayerHpMessage(message2);
		}
		
		public void Pause()
		{
			// An infinite fire time stops Update from shooting until Resume draws a new delay.
			nextFireTime = float.PositiveInfinity;
		}
		
		public void Resume()
		{
			nextFireTime = Time.time + UnityEngine.Random.Range(info.minFireInterval, info.maxFireInterval);
		}
	}
}
