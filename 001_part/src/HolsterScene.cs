/*
 * Runs the wait before a duel: while the duel scene loads in the background, it shows the waiting
 * sign and an avatar fixed to the camera, and listens for socket messages. A duel start message
 * schedules OnDuelStart for the server's stop time. Once that has fired and loading is done,
 * Update switches the sign, reports a holster fault if needed, ends this scene and begins the duel
 * scene. A duel result arriving instead opens the result screen. In the Wildcat tutorial, or in
 * the editor after five seconds, a mocked start message takes the place of the server's.
 */
using UnityEngine;
using System;


public class HolsterScene : HNBaseBehaviour {

	/// <summary>
	/// Holster state read by Update and StartDuel.
	/// </summary>
	private bool holstered = true;
	
	private bool duelShouldStart = false;
	private bool previousHolstered;
	private DuelResult2Message duelResultMessage = null;
	public Transform mainCamera;

    static Vector3 CHARACTER_RELATIVE_POSITION = new Vector3(0.2f, -0.83f, 3.6f);
    static Quaternion CHARACTER_RELATIVE_ROTATION = Quaternion.Euler(0, 90, 0);

    /// <summary>
    /// Async load of the duel scene started in Start; Update waits for isDone before beginning the
    /// duel.
    /// </summary>
    private AsyncOperation duelSceneLoading;
    /// <summary>
    /// Time.time when the current holstered stretch began, compared against tutorialWaiting.
    /// </summary>
    private float timerForTutorial;
    public float tutorialWaiting;
    /// <summary>
    /// True while a holstered stretch is being timed, so timerForTutorial is set only on its first
    /// frame.
    /// </summary>
    private bool holsterTrigger;
    /// <summary>
    /// Keeps BeginResultAndEndDuel to one call even though duelResultMessage stays set.
    /// </summary>
    private bool duelResultStarted = false;
	
	// need holster tutorial one time
	private bool needLogTutorial = true;

    private GameObject characterGo;
    private HolsterCharacter character;
    public GameObject signWait;
    public GameObject signFight;

    public GameObject luckHp;
    public GameObject luckDamage;

    public void Awake()
    {
        character = null;
    }

    public void Start ()
    {
		GamePlayState.EnterScene(this);
		DuelContext.instance.skipHolster = false;
		CacheReferences();

        if(TutorialUtils.IsWildcat)
        {
        }


		// Registered here and unregistered in OnDestroy, so the message handler methods below
		// receive socket messages while the scene exists.
		SocketsManager.instance.RegisterMessageHandler(this);

        duelSceneLoading = DuelManager.OpenAsync();
		
		// security measure
		if(TutorialUtils.IsWildcat && Application.isEditor) { // delay tutorial duel for AutoTest
			// The mocked start runs five seconds later; SetDuelShouldStart rechecks Running
			// because the scene may have ended by then.
			Invoke("SetDuelShouldStart", 5f);
		}

        Begin();

        signWait.SetActive(true);
        signFight.SetActive(false);

        // A luck item named "GrantHp" shows the HP sign, any other luck item shows the damage
        // sign, and no item shows neither.
        luckHp.SetActive(DuelContext.instance.myLuckItem != null && DuelContext.instance.myLuckItem.Name == "GrantHp");
        luckDamage.SetActive(DuelContext.instance.myLuckItem != null && DuelContext.instance.myLuckItem.Name != "GrantHp");

        PrepareAvatar();

        ChallengeAudioController.instance.Stop();
        ChallengeAudioController.instance.PlayWaitingSound();
	}

    /// <summary>
    /// Parenting the avatar to the camera keeps it at the same offset and angle in view wherever
    /// the camera moves.
    /// </summary>
    void PrepareAvatar()
    {

        characterGo = new GameObject("Holster1");
        character = characterGo.AddComponent<HolsterCharacter>();

        character.TransformRef.parent = mainCamera;
        character.TransformRef.localPosition = CHARACTER_RELATIVE_POSITION;
        character.TransformRef.localRotation = CHARACTER_RELATIVE_ROTATION;
    }

    private void WaitToFight()
    {
        ChallengeAudioController.instance.PlayExplosionSound();

        signWait.SetActive(false);
        signFight.SetActive(true);
    }

    /// <summary>
    /// Feeds a hand-built start message through OnDuelStartMessage, the same path a server message
    /// takes.
    /// </summary>
    public void MockBossStartDuel()
    {
        DuelStartMessage msg = new DuelStartMessage();
        msg.Conf = new TDuelConf();
        msg.My_data = MockPlayerData(120, "hp_20", 209);
        msg.Opponent_data = MockPlayerData(1, "lasso_1", 1000);
        OnDuelStartMessage(msg);
    }

    TPlayerData MockPlayerData(int hp, string itemName, int playerID)
    {
        return new TPlayerData()
        {
            Secondary_item = MockSecondaryItem(itemName),
            State = 1,
            Weapon = MockWeapon(),
            Mv = 10,
            Player_id = playerID,
            Protection = 0,
            Base_hp = hp,
            Dodge_ratio = 0,
            Hp = hp,
            Max_hp = hp
        };
    }


    TItemDesc MockSecondaryItem(string itemName)
    {
        return new TItemDesc()
        {
            Apply_interval = 9999,
            Is_passive = false,
            Qty = 1,
            Slug = itemName
        };
    }

    Gun MockWeapon()
    {
        var gun = new Gun();
        gun.Weapon_type = WEAPON_TYPE.LASSO;
        gun.Default_slug = "rifle";
        gun.Price = 0;
        gun.Required_level = 2;
        gun.Slug = "gold-rifle";
        gun.Weight = 0.33846154808998108;
        gun.Is_auto_shoot = false;
        gun.Shoot_interval = 0.80000001192092896;
        gun.Bullet_count = 4;
        gun.Bullets_per_shoot = 1;
        gun.Pellets_per_bullet = 1;
        gun.Pellet_spread_radius = 0;
        gun.Bullet_reload_duration = 0.20000000298023224;
        gun.Damage_shoot = 42;
        gun.Damage_head_shoot = 71;
        gun.Acc_radius_min = 1;
        gun.Acc_radius_max = 1;
        gun.Acc_drop_shoot = 19.230770111083984;
        gun.Acc_drop_hit = 19.230770111083984;
        gun.Acc_drop_move = 0.11538461595773697;
        gun.Acc_inc_v = 30;
        gun.Recoil_throw_up_vector = new TVector();
        gun.Recoil_throw_up_vector.X = 0;
        gun.Recoil_throw_up_vector.Y = 20;
        gun.Recoil_throw_up_duration = 0.20000000298023224;
        gun.Recoil_throw_up_recover_duration = 0.40000000596046448;
        gun.Recoil_viewport_shake = 0;
        gun.Recoil_viewport_shakeDuration = 0;
        gun.Show_acc_circle = true;
        gun.Acc_radius_interference_max = 24;
        gun.Acc_circle_alpha = 0.53307825326919556;
        return gun;
    }
	
	/// <summary>
	/// Stores a start message mocked from the current opponent as the duel data, then lets Update
	/// start the duel as soon as loading is done.
	/// </summary>
	private void SetDuelShouldStart()
	{
		if (!Running || DuelContext.instance == null) {
			return;
		}
		DuelStartMessage msg = TutorialUtils.MockDuelStartMessage(DuelContext.instance.opponent);
        HNMessageHandler.instance.SetDuelData(msg);
		duelShouldStart = true;
	}

    public override void End()
    {
        Destroy(objectRef);
		
		// Steps up to 16 log the first holster stage, steps above 16 up to 24 log the second, and
		// later steps log nothing.
		if(TutorialUtils.currentFixedStep <= 24) {
			if(TutorialUtils.currentFixedStep <= 16) {
				LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.HOLSTER_SCENE, LogSystem.TUTORIAL_SUBSTAGE.HOLSTER_SCENE_TO_DUEL, LogSystem.TUTORIAL_ACTION.STAGE_BEGIN);
			} else {
				LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.HOLSTER_SCENE2, LogSystem.TUTORIAL_SUBSTAGE.HOLSTER_SCENE_TO_DUEL, LogSystem.TUTORIAL_ACTION.STAGE_BEGIN);			
			}
		}
    }


    void Update ()
    {
        if (!Running)
        {
            return;
        }

        previousHolstered = holstered;
        if (holstered)
        {
            if (!holsterTrigger)
            {
                timerForTutorial = Time.time;
                holsterTrigger = true;
            }
            // Once the player has stayed holstered longer than tutorialWaiting seconds in the
            // Wildcat tutorial, the duel is forced to start; e.g. holstered at 10.0 with
            // tutorialWaiting 3, it fires on the first frame after 13.0.
            if (timerForTutorial + tutorialWaiting < Time.time && TutorialUtils.IsWildcat)
            {
                SetDuelShouldStart();
                LogTutorialHolster(LogSystem.TUTORIAL_ACTION.TIME_OUT);
            }
        }
        else if(holsterTrigger)
        {
            holsterTrigger = false;
        }

        //If Duel Result prepared, start result scene 
        if (duelResultMessage != null && duelResultStarted == false)
        {
            // Checked before the start branch, so once a result has arrived the result screen
            // opens instead of the duel.
            BeginResultAndEndDuel();
        }
        //If Duel started, start it
        else if (duelSceneLoading != null && duelSceneLoading.isDone && duelShouldStart)
        {
            ChallengeAudioController.instance.Stop();
            WaitToFight();
            StartDuel();
        }
    }
	
	public void LogTutorialHolster(LogSystem.TUTORIAL_ACTION action) {
		if(!TutorialUtils.IsLevel1) {
			return;
		}
	}

    public bool OnDuelStartMessage(DuelStartMessage msg)
    {
        HNDebug.Log("["+DateTime.Now.Hour+":"+DateTime.Now.Minute+":"+DateTime.Now.Second+"]!!! OnDuelStartMessage = " +msg);
		// Holster_scene_stop_time is epoch time from the server; it is turned into UTC, then into
		// local time through the socket, and the gap from now gives the delay.
		DateTime utcTime = Misc.EpochToUniversalTime(msg.Conf.Holster_scene_stop_time);
		DateTime localTime = SocketsManager.instance.curSocket.ConvertToLocalTime(utcTime);
		float waitStartTime = (float)Misc.TimeIntervalBetween(DateTime.UtcNow, localTime);
        // A wait over 15 seconds is replaced by 6: a computed 20 s wait becomes 6 s, while 4 s
        // stays 4 s.
        if (waitStartTime > 15)
        {
            HNDebug.LogWarning("!!! HolsterScene.OnDuelStartMessage() waitStartTime is "+waitStartTime+"! Adjust to 6s");
            waitStartTime = 6;
        }

        float switchTime = Mathf.Max(waitStartTime - 0.3f, 0);
        HNDebug.LogWarning("[" + DateTime.Now.Hour + ":" + DateTime.Now.Minute + ":" + DateTime.Now.Second + "]!!! OnDuelStartMessage  waitStartTime = " + waitStartTime);
        Invoke("OnDuelStart", waitStartTime);

        // The duel data is stored at once, ahead of the delayed start.
        HNMessageHandler.instance.SetDuelData(msg);
		
        return true;

    }
    public void OnDuelStart()
    {
        // If the socket dropped during the wait, duelShouldStart stays false and Update never
        // starts the duel.
        if (!SocketsManager.instance.IsConnected())
        {
            Debug.LogWarning("HolsterScene.OnDuelStart() Disconnected When Duel Start!!!!!!!!");
            return;
        }
        HNDebug.Log("Duel scheduled to start NOW!");
        duelShouldStart = true;
    }



    public void StartDuel()
    {
        // Reset first so a flag left on the player from before does not carry into this duel; a
        // fault is reported only when the player is not holstered, the gesture is not skipped and
        // this is not the Wildcat tutorial.
        DuelManager.duelScene.player.holsterFault = false;
        if (!holstered && !Settings.skipHolsterGesture && !TutorialUtils.IsWildcat)
        {
            SocketsManager.instance.Send(new HolsterFaultMessage());
            DuelManager.duelScene.player.holsterFault = true;
        }

        End();
        DuelManager.duelScene.Begin();
    }

    public bool OnDuelResult2Message(DuelResult2Message msg)
    {
        // Passes the result to the message handler and keeps it so the next Update opens the
        // result screen.
        HNMessageHandler.instance.OnDuelResult2Message(msg);
        duelResultMessage = msg;
        return true;
    }

    private void BeginResultAndEndDuel()
    {
        duelResultStarted = true;
        DuelResult.Open();
    }


    /// <summary>
    /// Stops the waiting sound and drops the message registration made in Start.
    /// </summary>
    public void OnDestroy() {
         if(ChallengeAudioController.instance != null) {
            ChallengeAudioController.instance.Stop();
         }
        SocketsManager.instance.UnregisterMessageHandler(this);

    }
}
