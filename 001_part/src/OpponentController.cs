/*
 * Runs the computer-controlled duel opponent: Begin and InitStateUpdate set up the avatar, HP bar,
 * damage and recover labels, gun controller and secondary item, and each NormalStateUpdate then
 * drives a sidestepping sub-state machine. Every sub-state change goes through JumpToStatus, which
 * plays clips, sets utilNumber and schedules the next step by name with Invoke, timed from clip
 * length divided by sideWalkAnimSpeed; StopWalk cancels those pending steps. Shots, dynamite and
 * lasso come in through OnShot, OnDynamite, OnStartLasso and OnStopLasso, which change HP through
 * ChangeHp and interrupt the walk. While lassoMark is set, walking is frozen. BeforeDie and OnDie
 * return how long the death should take.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class OpponentController : CharacterBaseController
{
    /// <summary>
    /// Walk limits on world x; JumpToStatus keeps targets inside these, minus one start/finish step
    /// on each side.
    /// </summary>
    private const int DEFAULT_LEFT_MOVING_BOUNDARY = -10;
    private const int DEFAULT_RIGHT_MOVING_BOUNDARY = 22;
    private const float AVATAR_SCALE = 3.65f;

    private const string AVATAR_RIGHT_FOOT_COLLIDER = "g_Ankle_R_collider";
    private const string AVATAR_LEFT_FOOT_COLLIDER = "g_Ankle_L_collider";

    /// <summary>
    /// Sub-states stored in normalSubState, numbered 0 to 7 in declaration order; only JumpToStatus
    /// assigns them.
    /// </summary>
    private const int STATUS_STANDING = 0;
    private const int STATUS_START_RUN = STATUS_STANDING + 1;
    private const int STATUS_RUNNING = STATUS_START_RUN + 1;
    private const int STATUS_FINISH_RUN = STATUS_RUNNING + 1;
    private const int STATUS_BEING_HIT = STATUS_FINISH_RUN + 1;
    private const int STATUS_WAITING_TO_DIE = STATUS_BEING_HIT + 1;
    private const int STATUS_DIED = STATUS_WAITING_TO_DIE + 1;
    private const int STATUS_BEING_HIT_BY_DYNAMITE = STATUS_DIED + 1;

    /// <summary>
    /// Foot phase markers for UpdateFootStatus; each foot switches only between these two values.
    /// </summary>
    private const int FOOT_STATUS_DOWN = 7;
    private const int FOOT_STATUS_UP = 8;

    private const float MOVE_DIST_WHEN_HIT_ARM = 16;
    private const float MOVE_DIST_WHEN_HIT_FOOT = 12;

    /// <summary>
    /// World-space height of a foot collider that separates lifted from planted in
    /// UpdateFootStatus.
    /// </summary>
    private const float RIGHT_FOOT_FACTOR = 0.4f;
    private const float LEFT_FOOT_FACTOR = 0.4f;

    /// <summary>
    /// Portion of the hit-reaction clip length to wait before walking again, e.g. 0.25 × 0.8 s =
    /// 0.2 s.
    /// </summary>
    private const float TIME_FACTOR_TO_WALK_WHEN_HIT = 0.25f;

    private const float MOVE_DIST_FACTOR_WHEN_HIT_BY_DYNAMITE = 4f;

    /// <summary>
    /// Fallback durations used when a clip is missing from avatarAnim, so the timing math still
    /// gets a length.
    /// </summary>
    private const float MOVE_CLIP_MOCK_LENGTH = 1f;
    private const float LASSO_TRICE_CLIP_MOCK_LENGTH = 2.5f;
    private const float LASSO_FALLDOWN_CLIP_MOCK_LENGTH = 1f;

    /// <summary>
    /// Scales walking speed and step length; CalculateWalkParams sets it to 0.68 times Mv/150.
    /// </summary>
    private float mvFactor = 1f;
    /// <summary>
    /// Seconds after InitStateUpdate finishes during which NormalStateUpdate only plays the
    /// stand-still clip.
    /// </summary>
    private const double NO_MOVE_INTERVAL = 2.0;

    public AudioClip opponentRevolverSounds;
    public AudioClip opponentRifleSounds;
    public AudioClip opponentShotgunSounds;
    public AudioClip[] opponentSniperSounds;

    public AudioClip[] groanSoundsMale;
    public AudioClip[] groanSoundsFemale;
    /// <summary>
    /// Chosen in Begin from the opponent's gender; PlayGroanSound does nothing while it is null or
    /// empty.
    /// </summary>
    private AudioClip[] groanSounds;

    public GameObject newBloodFxPrefab;
    
    public GameObject damageLabelPrefab;
    public GameObject recoverLabelPrefab;

    protected HpBar hpBar;

    protected LabelController damageLabelController;
    protected LabelController recoverLabelController;

    
    private OppBloodSpatterManager bloodSpatterMgr;

    /// <summary>
    /// Local HP, kept between 0 and opponentData.Max_hp by ChangeHp.
    /// </summary>
    public float currentHp;

    /// <summary>
    /// While set, NormalStateUpdate returns early and Shoot skips its clip, so only lasso clips
    /// drive the body; OnStartLasso sets it, and StopLassoCo and OnWin clear it.
    /// </summary>
    [HideInInspector]
    public bool lassoMark;
    /// <summary>
    /// When set, OnDie takes the dynamite path and adds the DynamiteDeath clip length to the
    /// returned time.
    /// </summary>
    [HideInInspector]
    public bool dynamiteMark;

    /// <summary>
    /// Current STATUS_ value; defaults to STATUS_STANDING (0).
    /// </summary>
    private int normalSubState;

    /// <summary>
    /// Has two meanings by sub-state: while standing, the seconds left before walking, counted down
    /// in UpdateStanding; while walking, the target world x that UpdateRunning moves toward.
    /// </summary>
    private float utilNumber;

    /// <summary>
    /// Distance covered by one loop of the walk clip and by the start or finish clip; both are
    /// computed in InitStateUpdate.
    /// </summary>
    private float avatarStepLength;
    private float avatarStartOrFinishStepLength;

    /// <summary>
    /// Walk direction on world x, set to +1 or −1 in STATUS_START_RUN; it stays 0 until the first
    /// walk.
    /// </summary>
    private float transDir;

    private float sideWalkAnimSpeed;
    private string moveClipName;

    private Transform rightFootTransform;
    private Transform leftFootTransform;

    /// <summary>
    /// Last phase per foot, so each lift or landing is counted once rather than on every frame.
    /// </summary>
    private int rightFootStatus;
    private int leftFootStatus;

    private float rightFootPreHeight;
    private float rightFootCurHeight;

    private float leftFootPreHeight;
    private float leftFootCurHeight;

    /// <summary>
    /// Walk speed in world units per second before mvFactor, from CalculateWalkParams.
    /// </summary>
    private float opponentDataMv;

    private float leftMovingBoundary;
    private float rightMovingBoundary;

    /// <summary>
    /// −1 means not computed yet; JumpToStatus fills both on the first entry to STATUS_STANDING.
    /// </summary>
    private float standDurationMin = -1f;
    private float standDurationMax = -1f;

    /// <summary>
    /// Hit clip chosen in OnShot and played when STATUS_BEING_HIT is entered; null when the hit
    /// part has no mapped clip.
    /// </summary>
    private string reactClipNameOnShot;

    [HideInInspector]
    public BaseDuelItem item;

    /// <summary>
    /// Set by Pause and cleared by Resume; JumpToStatus reads it to keep the opponent standing
    /// unless the scene sets moveWhenPaused.
    /// </summary>
    private bool paused;
    
    /// <summary>
    /// Set when InitStateUpdate completes; NormalStateUpdate measures NO_MOVE_INTERVAL from it.
    /// </summary>
    private DateTime startTime;

    public GameObject footDownDirtFX;
    public GameObject footUpDirtFX;

    public Transform lassoParentTrans;
    public Vector3 lassoLocalPosition;
    public Transform hpBarParentTrans;

    /// <summary>
    /// Lasso attach offsets keyed by avatar transform name; InitStateUpdate unboxes the entry, so
    /// the name must be one of these two keys.
    /// </summary>
    private static Hashtable LASSO_LOCAL_POSITION = new Hashtable()
    {
        { "male", new Vector3(0.0443f, -0.00351f, 0.00445f) },
        { "female", new Vector3(-0.0342f, 0.0984f, -0.0811f) },
    };

    /// <summary>
    /// Resets the avatar to the controller's origin and scales it by AVATAR_SCALE times the gender
    /// ratio, picked by whether the avatar is named "female".
    /// </summary>
    protected override void SetAvatarTransform()
    {
        avatarComponents.AvatarTransform.localPosition = Vector3.zero;
        avatarComponents.AvatarTransform.localRotation = Quaternion.identity;
        avatarComponents.AvatarTransform.localScale = Vector3.one
            * AVATAR_SCALE
            * CharacterBaseController.AvatarScaleRatioForGender(avatarComponents.AvatarTransform.name == "female");
    }

    /// <summary>
    /// Creates the HP bar and labels at Start so they exist before Begin calls hpBar.Begin.
    /// </summary>
    public override void Start()
    {
        CacheReferences();
        name = "Opponent";

        CreateHpBar();
        SetMovingBoundary();
    }

    private void SetMovingBoundary()
    {
        leftMovingBoundary = DEFAULT_LEFT_MOVING_BOUNDARY;
        rightMovingBoundary = DEFAULT_RIGHT_MOVING_BOUNDARY;
    }

    private bool isUsingLongBarrelledGun;
    private OpponentGunController gunController;

    /// <summary>
    /// Order matters: CalculateWalkParams sets sideWalkAnimSpeed and mvFactor, which
    /// ConfigAnimClips and the step lengths in InitStateUpdate read later, and base.Begin runs last
    /// once the opponent's own state is ready.
    /// </summary>
    public override void Begin()
    {
        DuelContext context = DuelContext.instance;
        currentHp = (float)context.opponentData.Max_hp;

        ToggleWeapon(DuelContext.instance.opponentData.Weapon.Slug);

        CalculateWalkParams();

        if (hpBar != null)
            hpBar.Begin();

        item = ItemUtils.Create(context.opponentSecondaryItem, false);
        if (item != null)
            item.Begin();

        // Adds a new OpponentGunController to the weapon object; End destroys this component.
        gunController = this.avatarMisc.WeaponObjectRef.AddComponent<OpponentGunController>();
        gunController.Begin();

        groanSounds = context.opponent.Is_female ? groanSoundsFemale : groanSoundsMale;

        base.Begin();
    }
    
    public void OnDestroy()
    {
        newBloodFxPrefab = null;
        damageLabelPrefab = null;
        recoverLabelPrefab = null;
    }

    #region Changing Status
    /// <summary>
    /// `this == null` uses Unity's override of ==, so a destroyed controller returns here.
    /// CancelInvoke with no argument clears every pending step, including walk transitions and
    /// PlayLassoRocky.
    /// </summary>
    public override void Stop()
    {
        if (this == null)
            return;
        base.CancelInvoke();
        if (avatarAnim != null)
            avatarAnim.Stop();
        if(hpBar != null)
            hpBar.Stop();
        base.Stop();
    }

    /// <summary>
    /// Tears down what Begin and Start created, puts the weapon back on the table and parks the
    /// avatar at FAR_POSITION before the base class ends.
    /// </summary>
    public override void End()
    {
        if (hpBar != null)
            hpBar.End();
        if (damageLabelController != null)
            damageLabelController.End();
        if (recoverLabelController != null)
            recoverLabelController.End();
        if (newBloodFxPrefab != null)
            newBloodFxPrefab = null;
        if (item != null)
            item.End();
        if (bloodSpatterMgr != null)
            GameObject.Destroy(bloodSpatterMgr.gameObject);
        if (gunController != null)
            GameObject.Destroy(gunController);

        this.avatarMisc.ModifyWeaponTransform(AvatarMiscController.WEAPON_POSITION_TYPE.ON_TABLE);
        avatarComponents.AvatarTransform.position = FAR_POSITION;
        base.End();
    }

    /// <summary>
    /// Only raises the flag; its effect comes the next time JumpToStatus picks a sub-state.
    /// </summary>
    public void Pause()
    {
        if (!paused)
        {
            paused = true;
        }
    }

    /// <summary>
    /// Resetting utilNumber ends any standing countdown on the next UpdateStanding, including the
    /// infinite one set while paused, so walking restarts right away.
    /// </summary>
    public void Resume()
    {
        if (paused)
        {
            paused = false;
            utilNumber = 0f;
            return;
        }
    }

    #endregion
    
    /// <summary>
    /// Both labels are put under the object named "UIRoot"; damageLabelPrefab and
    /// recoverLabelPrefab must be assigned, because ChangeHp uses the controllers taken from them.
    /// </summary>
    protected void CreateHpBar()
    {
        // UIHpBar
        hpBar = HpBar.Open(HpBarType.opponent);

        GameObject labelGo;

        // DamageLabel
        labelGo = (Instantiate(damageLabelPrefab) as GameObject);
        labelGo.transform.parent = GameObject.Find("UIRoot").transform;
        damageLabelController = labelGo.GetComponentInChildren<LabelController>();

        // RecoverLabel
        labelGo = (Instantiate(recoverLabelPrefab) as GameObject);
        labelGo.transform.parent = GameObject.Find("UIRoot").transform;
        recoverLabelController = labelGo.GetComponentInChildren<LabelController>();
    }

    /// <summary>
    /// Runs until the animation can play and dressing is done; on that frame it caches the feet,
    /// attach bones and step lengths, then switches to NORMAL, which starts the two-second
    /// stand-still hold.
    /// </summary>
    protected override void InitStateUpdate()
    {
        if (avatarAnim.CanPlay && !avatarDressing.IsGenerating)
        {
            // Foot colliders are looked up by name; their y positions feed UpdateFootStatus, and
            // both feet start as planted.
            rightFootTransform = avatarMisc.bodypartColliders[AVATAR_RIGHT_FOOT_COLLIDER].transform;
            leftFootTransform = avatarMisc.bodypartColliders[AVATAR_LEFT_FOOT_COLLIDER].transform;

            rightFootCurHeight = rightFootTransform.position.y;
            leftFootCurHeight = leftFootTransform.position.y;

            this.rightFootStatus = FOOT_STATUS_DOWN;
            this.leftFootStatus = FOOT_STATUS_DOWN;

            string avatarName = this.avatarComponents.AvatarTransform.name;
            // The male avatar uses the root bone for both the HP bar and the lasso; other avatars
            // use the waist for the bar and the right ankle for the lasso.
            if (avatarName == Gender.MALE)
            {
                hpBarParentTrans = lassoParentTrans = avatarDressing.bones["g_Root_M"];
            }
            else
            {
                hpBarParentTrans = avatarDressing.bones["g_Waist"];
                lassoParentTrans = avatarDressing.bones["g_Ankle_R"];
            }
            lassoLocalPosition = (Vector3)LASSO_LOCAL_POSITION[avatarName];

            ConfigAnimClips();
            this.animConfiged = true;

            // Step length is speed × loop clip length ÷ playback speed. With opponentDataMv 9,
            // mvFactor 0.68, a 1 s clip and speed 2.04: 9 × 0.68 × 1 ÷ 2.04 = 3.0 units. The start
            // step omits mvFactor: 9 × 1 ÷ 2.04 ≈ 4.41.
            if (avatarAnim["Duel_SidewalkRight_"] != null)
                this.avatarStepLength = opponentDataMv * mvFactor * avatarAnim["Duel_SidewalkRight_"].length / sideWalkAnimSpeed;
            if (avatarAnim["Duel_StartSidewalkRight_"] != null)
                this.avatarStartOrFinishStepLength = opponentDataMv * avatarAnim["Duel_StartSidewalkRight_"].length / sideWalkAnimSpeed;

            this.avatarMisc.ModifyWeaponTransform(AvatarMiscController.WEAPON_POSITION_TYPE.IN_HAND);

            this.status = Status.NORMAL;
            this.startTime = System.DateTime.Now;
        }
    }

   
    /// <summary>
    /// Registers every clip the opponent plays. The walk clips receive sideWalkAnimSpeed, the same
    /// value JumpToStatus divides clip lengths by when it schedules transitions.
    /// </summary>
    protected override void ConfigAnimClips()
    {
        AnimClipConfig standStillClipCfg = new AnimClipConfig("Duel_StandStill_", WrapMode.Loop, AnimationBlendMode.Blend, -1, 50, -1);
        AnimClipConfig sideWalkLeftClipCfg = new AnimClipConfig("Duel_SidewalkLeft_", WrapMode.Loop, AnimationBlendMode.Blend, -1, 51, sideWalkAnimSpeed);
        AnimClipConfig sideWalkStartLeftFootClipCfg = new AnimClipConfig("Duel_StartSidewalkLeft_", WrapMode.Once, AnimationBlendMode.Blend, -1, 51, sideWalkAnimSpeed);
        AnimClipConfig sideWalkFinishLeftFootClipCfg = new AnimClipConfig("Duel_FinishSidewalkLeft_", WrapMode.Once, AnimationBlendMode.Blend, -1, 51, sideWalkAnimSpeed);
        AnimClipConfig sideWalkRightClipCfg = new AnimClipConfig("Duel_SidewalkRight_", WrapMode.Loop, AnimationBlendMode.Blend, -1, 51, sideWalkAnimSpeed);
        AnimClipConfig sideWalkStartRightFootClipCfg = new AnimClipConfig("Duel_StartSidewalkRight_", WrapMode.Once, AnimationBlendMode.Blend, -1, 51, sideWalkAnimSpeed);
        AnimClipConfig sideWalkFinishRightFootClipCfg = new AnimClipConfig("Duel_FinishSidewalkRight_", WrapMode.Once, AnimationBlendMode.Blend, -1, 51, sideWalkAnimSpeed);
        AnimClipConfig playLAClipCfg = new AnimClipConfig("Duel_DebutLA", WrapMode.Once, AnimationBlendMode.Blend, -1, 51, 1);

        AnimClipConfig deathClipCfg = new AnimClipConfig("Duel_ChestDie_", WrapMode.Once, AnimationBlendMode.Blend, -1, 1, 1);

        AnimClipConfig lassolDeathClipCfg = new AnimClipConfig("Duel_LassoDeath", WrapMode.ClampForever, AnimationBlendMode.Blend, -1, 1, 0.5f);
        AnimClipConfig dynamiteDeathClipCfg = new AnimClipConfig("Duel_DynamiteDeath", WrapMode.ClampForever, AnimationBlendMode.Blend, -1, 1, 1);
        // The death clip depends on the player's weapon slug. The checks run in sequence, so a
        // later match wins: a slug with both "rifle" and "shotgun" gets the shotgun clip.
        AnimClipConfig lostLifeDeathClipCfg = deathClipCfg;
        if (DuelContext.instance.myData.Weapon.Slug.ToLower().Contains("rifle") || DuelContext.instance.myData.Weapon.Slug.ToLower().Contains("scope"))
        {
            lostLifeDeathClipCfg = new AnimClipConfig("Duel_Rifledeath_", WrapMode.ClampForever, AnimationBlendMode.Blend, -1, 1, 1);
        }
        if (DuelContext.instance.myData.Weapon.Slug.ToLower().Contains("uzi"))
        {
            lostLifeDeathClipCfg = new AnimClipConfig("Duel_Uzideath_", WrapMode.ClampForever, AnimationBlendMode.Blend, -1, 1, 1);
        }
        if (DuelContext.instance.myData.Weapon.Slug.ToLower().Contains("shotgun"))
        {
            lostLifeDeathClipCfg = new AnimClipConfig("Duel_Shotgundeath_", WrapMode.ClampForever, AnimationBlendMode.Blend, -1, 1, 1);
        }
        AnimClipConfig scareFaceCfg = new AnimClipConfig("Duel_ScareFace", WrapMode.ClampForever, AnimationBlendMode.Blend, -1, 1, 1);

        AnimClipConfig shootClipCfg = new AnimClipConfig("Duel_Shoot_", WrapMode.Once, AnimationBlendMode.Additive, -1, 100, -1);
        AnimClipConfig chestShotClipCfg = new AnimClipConfig("Duel_ChestShot_", WrapMode.Once, AnimationBlendMode.Additive, -1, 101, -1);
        AnimClipConfig headShotClipCfg = new AnimClipConfig("Duel_HeadShot_", WrapMode.Once, AnimationBlendMode.Additive, -1, 101, -1);
        AnimClipConfig stomachShotClipCfg = new AnimClipConfig("Duel_StomachShot_", WrapMode.Once, AnimationBlendMode.Additive, -1, 101, -1);
        AnimClipConfig rightShoulderShotClipCfg = new AnimClipConfig("Duel_RightShoulderShot_", WrapMode.Once, AnimationBlendMode.Additive, -1, 101, -1);
        AnimClipConfig leftShoulderShotClipCfg = new AnimClipConfig("Duel_LeftShoulderShot_", WrapMode.Once, AnimationBlendMode.Additive, -1, 101, -1);
        AnimClipConfig rightLegShotClipCfg = new AnimClipConfig("Duel_RightLegShot_", WrapMode.Once, AnimationBlendMode.Additive, -1, 101, -1);
        AnimClipConfig leftLegShotClipCfg = new AnimClipConfig("Duel_LeftLegShot_", WrapMode.Once, AnimationBlendMode.Additive, -1, 101, -1);


        // The lasso swing loop takes its speed from LassoItem.speedFactor.
        AnimClipConfig lassoRockyClipCfg = new AnimClipConfig("Duel_LassoRocky", WrapMode.Loop, AnimationBlendMode.Blend, -1, -1, LassoItem.speedFactor);
        AnimClipConfig lassoFallDownClipCfg = new AnimClipConfig("Duel_LassoFallDown", WrapMode.Once, AnimationBlendMode.Blend, -1, -1, -1);
        AnimClipConfig lassoTriceClipCfg = new AnimClipConfig("Duel_LassoTrice", WrapMode.Once, AnimationBlendMode.Blend, -1, -1, -1);

        AnimClipConfig dynamiteJumpLeftClipCfg = new AnimClipConfig("Duel_DynamiteJumpLeft", WrapMode.Once, AnimationBlendMode.Blend, -1, 101, -1);
        AnimClipConfig dynamiteJumpRightClipCfg = new AnimClipConfig("Duel_DynamiteJumpRight", WrapMode.Once, AnimationBlendMode.Blend, -1, 101, -1);

        avatarAnim.Config(new AnimClipConfig[]{
            playLAClipCfg,
            standStillClipCfg,
            sideWalkLeftClipCfg,
            sideWalkStartLeftFootClipCfg,
            sideWalkFinishLeftFootClipCfg,
            sideWalkRightClipCfg,
            sideWalkStartRightFootClipCfg,
            sideWalkFinishRightFootClipCfg,
            deathClipCfg,
            lassolDeathClipCfg,
            dynamiteDeathClipCfg,
            lostLifeDeathClipCfg,
            shootClipCfg,
            chestShotClipCfg,
            headShotClipCfg,
            stomachShotClipCfg,
            rightShoulderShotClipCfg,
            leftShoulderShotClipCfg,
            rightLegShotClipCfg,
            leftLegShotClipCfg,
            lassoRockyClipCfg,
            lassoFallDownClipCfg,
            lassoTriceClipCfg,
            dynamiteJumpLeftClipCfg,
            dynamiteJumpRightClipCfg,
            scareFaceCfg,
        });
    }

    /// <summary>
    /// Derives walking parameters from the opponent data and must run before ConfigAnimClips and
    /// InitStateUpdate use them.
    /// </summary>
    private void CalculateWalkParams()
    {
        // Scales the shared DuelContext Mv in place, so every later reader sees the reduced value,
        // and another call would reduce it again.
        if (TutorialUtils.IsWildcat && !TutorialUtils.IsMissionWildcat)
        {
            DuelContext.instance.opponentData.Mv *= 0.8f;
        }
        isUsingLongBarrelledGun = !DuelContext.instance.opponentData.Weapon.Slug.Contains("revolver");
        // Example: Mv 150 and Dodge_ratio 0.2 give ratio 1 and dodgeFactor 1.2; with a revolver
        // sideWalkAnimSpeed = 1.7 × 1 × 1.2 = 2.04, and the field mvFactor becomes 0.68.
        float mvFactor = (float)(DuelContext.instance.opponentData.Mv / 150.0);
        float dodgeFactor = (float)(DuelContext.instance.opponentData.Dodge_ratio + 1.0);
        this.sideWalkAnimSpeed = (isUsingLongBarrelledGun ? 1.5f : 1.7f) * mvFactor * dodgeFactor;
        // Converts Mv into world units per second with the screen factor: for a factor of 20, 150
        // ÷ 20 × 1.2 = 9.
        this.opponentDataMv = (float)(DuelContext.instance.opponentData.Mv / CalcDistanceToPixelFactor() * dodgeFactor);

        this.mvFactor = 0.68f * mvFactor;
    }

    /// <summary>
    /// Measures how many pixels one world unit on x covers at the opponent's position, normalised
    /// to a 320-pixel-wide screen. Example: 40 px on a 640 px screen gives 40 ÷ 640 × 320 = 20.
    /// </summary>
    float CalcDistanceToPixelFactor()
    {
        Camera cam = DuelManager.duelScene.player.camera;
        float screenPosxWithTranslationXEquals1 = cam.WorldToScreenPoint(new Vector3(this.transform.position.x + 1f, this.transform.position.y, this.transform.position.z)).x;
        float screenPosx = cam.WorldToScreenPoint(this.transform.position).x;
        float factor = (screenPosxWithTranslationXEquals1 - screenPosx) / Screen.width * 320f;
        return factor;
    }

    /// <summary>
    /// Per-frame driver: waits out the lasso and the opening hold, advances the current sub-state,
    /// turns toward the player and tracks footsteps.
    /// </summary>
    protected override void NormalStateUpdate()
    {
        if (!this.enabled)
            return;

        if (lassoMark)
            return;

        // Uses wall-clock time, so the two-second hold is not affected by Time.timeScale.
        double diffTime = (System.DateTime.Now - startTime).TotalSeconds;
        if (diffTime < NO_MOVE_INTERVAL)
        {
          avatarAnim.Play(new string[] { "Duel_StandStill_" });
          return;
        }

        switch(normalSubState)
        {
            case STATUS_STANDING:               
                this.UpdateStanding();

                break;

            // Start, main and finish phases all just move toward utilNumber; the phase changes
            // come from the Invoke calls set in JumpToStatus.
            case STATUS_START_RUN:               
                this.UpdateRunning();

                break;

            case STATUS_RUNNING:
                this.UpdateRunning();

                break;

            case STATUS_FINISH_RUN:
                this.UpdateRunning();

                break;

            case STATUS_BEING_HIT:
                break;

            case STATUS_BEING_HIT_BY_DYNAMITE:
                break;

            case STATUS_WAITING_TO_DIE:
                this.UpdateWaitToDie();

                break;

            default:
                break;
        }

        // Looks at the player at the opponent's own height, so only yaw changes.
        Vector3 lookAtPos = DuelManager.duelScene.player.TransformRef.position;
        lookAtPos.Set(lookAtPos.x, this.transform.position.y, lookAtPos.z);
        this.transformRef.LookAt(lookAtPos);

        UpdateFootStatus();
    }

    /// <summary>
    /// Tracks foot height from frame to frame: a foot becomes UP when rising to 0.4 or above, and
    /// DOWN when falling below 0.4, which spawns dirt at ground level y = 0. The else-if chain
    /// handles at most one transition per frame, and the right foot is checked first.
    /// </summary>
    private void UpdateFootStatus()
    {
        this.leftFootPreHeight = this.leftFootCurHeight;
        this.rightFootPreHeight = this.rightFootCurHeight;

        this.leftFootCurHeight = this.leftFootTransform.position.y;
        this.rightFootCurHeight = this.rightFootTransform.position.y;

        if (this.rightFootCurHeight > this.rightFootPreHeight && this.rightFootCurHeight >= RIGHT_FOOT_FACTOR && this.rightFootStatus == FOOT_STATUS_DOWN)
        {
            this.rightFootStatus = FOOT_STATUS_UP;
        } 
        else if (this.rightFootCurHeight < this.rightFootPreHeight && this.rightFootCurHeight < RIGHT_FOOT_FACTOR && this.rightFootStatus == FOOT_STATUS_UP)
        {
            this.rightFootStatus = FOOT_STATUS_DOWN;

            Instantiate(footDownDirtFX, new Vector3(rightFootTransform.position.x, 0, rightFootTransform.position.z), footDownDirtFX.transform.rotation);
        }
        else if (this.leftFootCurHeight > this.leftFootPreHeight && this.leftFootCurHeight >= LEFT_FOOT_FACTOR && this.leftFootStatus == FOOT_STATUS_DOWN)
        {
            this.leftFootStatus = FOOT_STATUS_UP;
        }
        else if (this.leftFootCurHeight < this.leftFootPreHeight && this.leftFootCurHeight < LEFT_FOOT_FACTOR && this.leftFootStatus == FOOT_STATUS_UP)
        {
            this.leftFootStatus = FOOT_STATUS_DOWN;
            
            Instantiate(footDownDirtFX, new Vector3(leftFootTransform.position.x, 0, leftFootTransform.position.z), footDownDirtFX.transform.rotation); 
        }
    }

    /// <summary>
    /// Counts the standing time down; when it reaches 0 or below, the next walk starts.
    /// </summary>
    private void UpdateStanding()
    {
        this.utilNumber -= Time.deltaTime;
        if (this.utilNumber <= 0f)
        {
            this.JumpToStatus(STATUS_START_RUN);
        }
    }

    /// <summary>
    /// Moves along transDir by the smaller of the distance left and this frame's travel. Example: 9
    /// × 0.68 = 6.12 units/s at dt 0.02 gives 0.1224, so 0.05 units from the target moves 0.05.
    /// Only the distance is capped; the direction always follows transDir.
    /// </summary>
    private void UpdateRunning()
    {
        float xDist = this.utilNumber - this.transformRef.position.x;

        float moveDist = 0f;
        moveDist = Mathf.Min(Mathf.Abs(xDist), opponentDataMv * mvFactor * Time.deltaTime);

        this.transformRef.Translate(moveDist * this.transDir, 0f, 0f, Space.World);
    }

    /// <summary>
    /// Reads the server-side opponentData.Hp rather than currentHp; for example 1.2 rounds up to 2
    /// and returns to standing, while 0.5 rounds up to 1 and keeps waiting.
    /// </summary>
    private void UpdateWaitToDie()
    {
        if (Mathf.Ceil((float)DuelContext.instance.opponentData.Hp) > 1f)
        {
            this.JumpToStatus(STATUS_STANDING);
        }
    }

    #region Shooting & Attacking

    /// <summary>
    /// Fires through the gun controller and plays a sound chosen by slug in this order: revolver,
    /// rifle, shotgun, and any other slug picks a random sniper clip.
    /// </summary>
    public void Shoot(bool hit)
    {
        if (gunController)
        {
            this.gunController.Fire(hit);
        }
        if (DuelContext.instance.opponentData.Weapon.Slug.Contains("revolver"))
        {
            AudioController.PlaySoundClip(opponentRevolverSounds, AppController.instance.gameObject, true);
        }
        else if (DuelContext.instance.opponentData.Weapon.Slug.Contains("rifle"))
        {
            AudioController.PlaySoundClip(opponentRifleSounds, AppController.instance.gameObject, true);
        }
        else if (DuelContext.instance.opponentData.Weapon.Slug.Contains("shotgun"))
        {
            AudioController.PlaySoundClip(opponentShotgunSounds, AppController.instance.gameObject, true);
        }
        else
        {
            Debug.Log("SNIPPERRRRR");
            int index = UnityEngine.Random.Range(0, opponentSniperSounds.Length);
            AudioController.PlaySoundClip(opponentSniperSounds[index], AppController.instance.gameObject, true);
        }

        // Overlays the shoot clip only while something is playing and no lasso is active.
        if (!lassoMark && avatarAnim.isPlaying)
        {
            avatarAnim.Play("Duel_Shoot_");
        }
    }
    
    /// <summary>
    /// This is an iterator, so nothing in it runs unless a caller drives it, for example with
    /// StartCoroutine. The groan plays 0.2 s later via Invoke.
    /// </summary>
    public virtual IEnumerator OnShot(float damage, Vector3 shotLocalPosition,
        WEAPON_TYPE weaponType, PLAYER_PART_COLOR partColor, Vector3 hitNormal,Transform hitTransform)
    {
        Invoke("PlayGroanSound", 0.2f);
        // Blood effects appear only after the tutorial is finished or from fixed step 12 on.
        if (TutorialUtils.AllStepsFinished || TutorialUtils.currentFixedStep >= 12)
        {
            ShowBloodSpatters(shotLocalPosition, weaponType, hitNormal, hitTransform);
        }
        
        ChangeHp(-damage);
        reactClipNameOnShot = ConvertPartColorToHitClipName(partColor);
        // A surviving opponent reacts to the hit unless lassoed; a killed one notifies the
        // tutorial scene, and in wildcat mode waits 0.1 s and then reports a mocked duel result.
        if (currentHp > 0)
        {
            if (!lassoMark)
                JumpToStatus(STATUS_BEING_HIT);
        }
        else
        {
            if (DuelManager.duelScene is TutorialDuelScene)
            {
                ((TutorialDuelScene)DuelManager.duelScene).OpponentDied();
            }
            if(TutorialUtils.IsWildcat)
            {
                yield return new WaitForSeconds(0.1f);
                var msg = TutorialUtils.MockDuelResultMessage(DuelContext.instance);
                DuelManager.duelScene.OnDuelResult2Message(msg);
            }
        }
    }

    /// <summary>
    /// Clamps HP between 0 and Max_hp, then shows the change on a label 2, 7, -1 from the opponent.
    /// </summary>
    public void ChangeHp(float val)
    {
        float oldHp = currentHp;
        currentHp = Mathf.Clamp(currentHp + val, 0, (float)DuelContext.instance.opponentData.Max_hp);

        // Damage shown is limited to the HP actually lost: HP 30 hit for 50 ends at 0 and shows
        // "-30". Healing is not limited: HP 90 of 100 healed by 20 shows "+20". The "#" format
        // rounds, so -12.6 shows "-13", and 0 gives empty text on the damage label.
        val = Mathf.Max(val, Mathf.Min(-oldHp, 0));

        Vector3 labelPosition = this.transformRef.position + new Vector3(2, 7, -1);

        string sign = ((val > 0) ? "+" : string.Empty);
        LabelController labelController = val > 0 ? recoverLabelController : damageLabelController;

        labelController.DisplayText(labelPosition, sign + val.ToString("#"));
        if (currentHp <= 0 && item != null)
        {
            item.SetGameObjectVisible(false);
        }
    }

    /// <summary>
    /// Does nothing if the player has no item or this opponent is already at 0 HP.
    /// </summary>
    public void OnDynamite()
    {
        if (DuelManager.duelScene.player.item == null || currentHp <= 0)
        {
            return;
        }
        PlayGroanSound();
        
        JumpToStatus(STATUS_BEING_HIT_BY_DYNAMITE);
    }

    private void PlayGroanSound()
    {
        if (groanSounds != null && groanSounds.Length > 0)
        {
            int index = Random.Range(0, groanSounds.Length);
            AudioController.PlaySoundClip(groanSounds[index], AppController.instance.gameObject, true);
        }
    }

    /// <summary>
    /// Half the jump clip length for the current direction, the same value PlayDynamiteAnims uses,
    /// so callers can time their effects with the jump.
    /// </summary>
    public float WaitTimeForJumpAnim()
    {
        string jumpAnimName = transDir == -1 ? "Duel_DynamiteJumpRight" : "Duel_DynamiteJumpLeft";
        return WaitTimeForJumpAnim(jumpAnimName);
    }

    private float WaitTimeForJumpAnim(string jumpAnimName)
    {
        return avatarAnim[jumpAnimName].length / 2;
    }
    
    /// <summary>
    /// Plays the jump clip for transDir, slides 4 units along transDir over half the clip, then
    /// starts a new walk. With transDir still 0 there is no slide.
    /// </summary>
    private void PlayDynamiteAnims()
    {
        string jumpAnimName = transDir == -1 ? "Duel_DynamiteJumpRight" : "Duel_DynamiteJumpLeft";
        float waitTime = WaitTimeForJumpAnim(jumpAnimName);

        avatarAnim.Play(jumpAnimName);
        iTween.MoveTo(objectRef, new Vector3(transformRef.position.x + transDir * MOVE_DIST_FACTOR_WHEN_HIT_BY_DYNAMITE, transformRef.position.y, transformRef.position.z), waitTime);
        Invoke("JumpToStartRun", waitTime);
    }

    /// <summary>
    /// Cancels walk transitions and raises lassoMark first, so NormalStateUpdate stops moving the
    /// body. Skinned renderers then keep updating offscreen during the lasso clips. After 0.3 s the
    /// trice clip plays, and the rocky loop follows when it ends.
    /// </summary>
    public IEnumerator OnStartLasso()
    {
        StopWalk();
        lassoMark = true;

        // The exact type check skips every renderer that is not a SkinnedMeshRenderer itself.
        foreach (var rd in avatarDressing.categoryRenderers.Values)
        {
            if (rd.GetType() != typeof(SkinnedMeshRenderer)) continue;

            SkinnedMeshRenderer smr = rd as SkinnedMeshRenderer;
            smr.updateWhenOffscreen = true;
        }

        avatarAnim.Stop();

        yield return new WaitForSeconds(0.3f);

        float triceClipLength = avatarAnim["Duel_LassoTrice"].length;
        avatarAnim.Play("Duel_LassoTrice");

        Invoke("PlayLassoRocky", triceClipLength);
    }

    private void PlayLassoRocky()
    {
        avatarAnim.Play("Duel_LassoRocky");
    }

    public void OnStopLasso()
    {
        StartCoroutine(StopLassoCo());
    }
    /// <summary>
    /// Waits for the fall-down clip, falling back to 1 s if it is missing, and restores offscreen
    /// culling. It then picks standing or walking with equal odds, and clears lassoMark only after
    /// the new sub-state is set.
    /// </summary>
    private IEnumerator StopLassoCo()
    {
        avatarAnim.Play("Duel_LassoFallDown");
        float fallDownClipLength = avatarAnim["Duel_LassoFallDown"] == null ? LASSO_FALLDOWN_CLIP_MOCK_LENGTH : avatarAnim["Duel_LassoFallDown"].length;
        yield return new WaitForSeconds(fallDownClipLength);
        avatarAnim.Stop();

        foreach (var rd in avatarDressing.categoryRenderers.Values)
        {
            if (rd.GetType() != typeof(SkinnedMeshRenderer)) continue;

            SkinnedMeshRenderer smr = rd as SkinnedMeshRenderer;
            smr.updateWhenOffscreen = false;
        }

        float temp = UnityEngine.Random.value;

        if (temp >= 0.5f)
        {
            JumpToStatus(STATUS_STANDING);
        }
        else
        {
            JumpToStatus(STATUS_START_RUN);
        }
        lassoMark = false;
    }

    public void HideHPBar()
    {
        hpBar.gameObject.SetActive(false);
    }

    public void ShowHPBar()
    {
        hpBar.gameObject.SetActive(true);
    }

    /// <summary>
    /// Stops all pending steps and animation; a lassoed opponent then falls down and is released.
    /// </summary>
    public void OnWin()
    {
        Stop();
        if (lassoMark)
        {
            avatarAnim.Play("Duel_LassoFallDown");
            lassoMark = false;
        }
    }

    /// <summary>
    /// Computes how long the death will take without changing sub-state; only the death clip speed
    /// is set. ChestDie plays at speed 1, otherwise Death_ at speed 2, so a 1.6 s Death_ clip takes
    /// 0.8 s. A lasso adds the fall-down length.
    /// </summary>
    public float BeforeDie()
    {
        if(item != null)
            item.SetGameObjectVisible(false);

        string deathClipName;
        float animSpeed;

        // The AnimationState converts to bool, which is true only when the ChestDie clip exists.
        if (avatarAnim["Duel_ChestDie_"])
        {
            deathClipName = "Duel_ChestDie_";
            animSpeed = 1f;
        }
        else
        {
            deathClipName = "Duel_Death_";
            animSpeed = 2f;
        }
        float oppDeathClipLength = 0;
        if (avatarAnim[deathClipName] != null)
        {
            oppDeathClipLength = avatarAnim[deathClipName].length;
            avatarAnim[deathClipName].speed = animSpeed;
        }
        if(lassoMark)
        {
            float fallDownClipLength = avatarAnim["Duel_LassoFallDown"] == null ? LASSO_FALLDOWN_CLIP_MOCK_LENGTH : avatarAnim["Duel_LassoFallDown"].length;
            return fallDownClipLength + oppDeathClipLength / animSpeed;
        }     
        return oppDeathClipLength / animSpeed;
    }

    /// <summary>
    /// Hides the bar and item, then returns the death duration. Only the plain path enters
    /// STATUS_DIED; the lasso and dynamite paths return without changing sub-state.
    /// </summary>
    public virtual float OnDie()
    {
        HideHPBar();
        if (item != null)
            item.SetGameObjectVisible(false);

        if (hpBar.viewController.CurrentDisplayingHpLabelNumber != 0)
        {
            hpBar.viewController.CurrentDisplayingHpLabelNumber = 0;
        }

        string deathClipName;
        float animSpeed;

        if (avatarAnim["Duel_ChestDie_"])
        {
            deathClipName = "Duel_ChestDie_";
            animSpeed = 1f;
        }
        else
        {
            deathClipName = "Duel_Death_";
            animSpeed = 2f;
        }

        float playerDeathClipLength = 0;
        if (avatarAnim[deathClipName] != null)
        {
            playerDeathClipLength = avatarAnim[deathClipName].length;
            avatarAnim[deathClipName].speed = animSpeed;
        }

        if(lassoMark)
        {
            float fallDownClipLength = avatarAnim["Duel_LassoFallDown"] == null ? LASSO_FALLDOWN_CLIP_MOCK_LENGTH : avatarAnim["Duel_LassoFallDown"].length;
            CancelInvoke("PlayLassoRocky");
            avatarAnim.Stop("Duel_LassoRocky");
            avatarAnim.Play("Duel_LassoDeath");
            // Freezes LassoDeath on its first frame and pauses, which keeps the next standing
            // countdown at infinity unless the scene allows moving while paused.
            avatarAnim.animation["Duel_LassoDeath"].speed = 0;
            avatarAnim.animation["Duel_LassoDeath"].time = 0;
            Pause();
            return fallDownClipLength + playerDeathClipLength / animSpeed;
        }   
        else if (dynamiteMark)
        {
         
            // The dynamite path adds the DynamiteDeath clip length, or MOVE_CLIP_MOCK_LENGTH when
            // that clip is missing.
            float dynamiteDeathClipLength = avatarAnim["Duel_DynamiteDeath"] == null ? MOVE_CLIP_MOCK_LENGTH : avatarAnim["Duel_DynamiteDeath"].length;
         
            return dynamiteDeathClipLength + playerDeathClipLength / animSpeed;
        }
        JumpToStatus(STATUS_DIED);
        return playerDeathClipLength / animSpeed;
    }

    /// <summary>
    /// Only the male avatar plays and waits for the fall-down clip. Both then drop the rocky loop,
    /// restore offscreen culling, clear lassoMark, wait one frame and play the death clip.
    /// </summary>
    private IEnumerator LassoFallDownThenDie(float fallDownClipLength)
    {
        CancelInvoke("PlayLassoRocky");

        if (avatarComponents.Name == Gender.MALE)
        {
            avatarAnim.Play("Duel_LassoFallDown");
            yield return new WaitForSeconds(fallDownClipLength);
        }

        avatarAnim.Stop("Duel_LassoRocky");
        foreach (var rd in avatarDressing.categoryRenderers.Values)
        {
            if (rd.GetType() != typeof(SkinnedMeshRenderer)) continue;

            SkinnedMeshRenderer smr = rd as SkinnedMeshRenderer;
            smr.updateWhenOffscreen = false;
        }

        lassoMark = false;
        yield return 0;
        JumpToStatus(STATUS_DIED);
    }

    /// <summary>
    /// False only in WAITING_TO_DIE and DIED; all other sub-states, including being hit, count as
    /// alive.
    /// </summary>
    public bool IsAlive()
    {
        return normalSubState != STATUS_WAITING_TO_DIE && normalSubState != STATUS_DIED;
    }

    public void ResetAnimation()
    {
        avatarAnim.Play("base");
    }

    #endregion

    #region Blood Spatter

    /// <summary>
    /// Spawns the blood effect at the hit point, converted from local to world, turned so the
    /// prefab's forward matches the hit normal. The BloodDrop and BloodSpray children are moved
    /// under the opponent before the root is moved under hitTransform, so they stay with the body
    /// while the root follows the hit bone.
    /// </summary>
    private void ShowBloodSpatters(Vector3 displayPosition, WEAPON_TYPE weaponType, Vector3 hitNormal, Transform hitTransform)
    {
        GameObject newBloodFxInstance = Instantiate(newBloodFxPrefab,
            transformRef.TransformPoint(displayPosition),
            Quaternion.FromToRotation(newBloodFxPrefab.transform.forward, hitNormal)) as GameObject;
        newBloodFxInstance.transform.parent = transformRef;

        Transform dropTransform = null;
        Transform sprayTransform = null;

        foreach (Transform trans in newBloodFxInstance.transform)
        {
            if (trans.name == "BloodDrop")
            {
                dropTransform = trans;
            }
            else if (trans.name == "BloodSpray")
            {
                sprayTransform = trans;
            }
        }

        if (dropTransform != null)
        {
            dropTransform.transform.parent = transformRef;

            OppBloodSpatter dropSpatter = dropTransform.GetComponent<OppBloodSpatter>();
            dropSpatter.ShowBloodDropAndSpray();
        }

        if (sprayTransform != null)
        {
            sprayTransform.transform.parent = transformRef;

            OppBloodSpatter drayBloodSpatter = sprayTransform.GetComponent<OppBloodSpatter>();
            drayBloodSpatter.ShowBloodDropAndSpray();          
        }
        
        OppBloodSpatter bloodSpatter = newBloodFxInstance.GetComponent<OppBloodSpatter>();
        bloodSpatter.ShowBloodSpatter();
        
        newBloodFxInstance.transform.parent = hitTransform;
    }

    #endregion

    #region Private & Protected Parts
    /// <summary>
    /// Enters a sub-state: it sets utilNumber, plays clips and schedules the next link by Invoke,
    /// then stores target. Branches that redirect to STANDING return after the nested call, so the
    /// redirected target is never stored.
    /// </summary>
    private void JumpToStatus(int target)
    {
        switch (target)
        {
            case STATUS_STANDING:              
                this.StopWalk();

                // Standing time shrinks with dodge: a minimum of 3 with Dodge_ratio 0.2 becomes
                // 2.5.
                if (standDurationMin < 0)
                {
                    standDurationMin = (float)(DuelContext.instance.opponentData.Stand_state_duration_min / (1.0 + DuelContext.instance.opponentData.Dodge_ratio));
                    standDurationMax = (float)(DuelContext.instance.opponentData.Stand_state_duration_max / (1.0 + DuelContext.instance.opponentData.Dodge_ratio));
                }
                // When paused and moving is not allowed, the countdown is infinite, so the
                // opponent stands until Resume.
                this.utilNumber = paused && !DuelManager.duelScene.moveWhenPaused ? Mathf.Infinity : Random.Range(standDurationMin, standDurationMax);              
                avatarAnim.Play("Duel_StandStill_");

                break;

            case STATUS_START_RUN:               
                // Zero speed or a blocking pause turns a walk request into standing.
                if (opponentDataMv == 0 || (paused && !DuelManager.duelScene.moveWhenPaused))
                {
                    StopWalk();
                    JumpToStatus(STATUS_STANDING);

                    return;
                }
               
                // Near an edge the direction is forced inward. With step 4.41, x above 22 − 8.82 =
                // 13.18 forces −1, and x below −10 + 8.82 = −1.18 forces +1; otherwise the
                // direction is a coin flip.
                if (this.transformRef.position.x + this.avatarStartOrFinishStepLength > (this.rightMovingBoundary - this.avatarStartOrFinishStepLength))
                {
                    this.transDir = -1;
                }
                else if (this.transformRef.position.x - this.avatarStartOrFinishStepLength < (this.leftMovingBoundary + this.avatarStartOrFinishStepLength))
                {
                    this.transDir = 1;                    
                }
                else
                {
                    this.transDir = Random.value;
                    this.transDir = (this.transDir >= 0.5f) ? 1 : -1;
                }
                
                this.utilNumber = this.transformRef.position.x + this.transDir * this.avatarStartOrFinishStepLength;

                // Moving toward −x uses the Right clips and toward +x the Left clips; every walk
                // phase below follows the same mapping.
                this.moveClipName = this.transDir == -1 ? "Duel_StartSidewalkRight_" : "Duel_StartSidewalkLeft_";
                this.avatarAnim.Play(this.moveClipName);

                // The start clip time is divided by playback speed: a 1 s clip at 2.04 gives 0.49
                // s before running.
                Invoke("JumpToRunning", (this.avatarAnim[this.moveClipName] == null ? MOVE_CLIP_MOCK_LENGTH : this.avatarAnim[this.moveClipName].length) / this.sideWalkAnimSpeed);

                break;
            
            case STATUS_RUNNING:
                if (opponentDataMv == 0 || (paused && !DuelManager.duelScene.moveWhenPaused))
                {
                    StopWalk();
                    JumpToStatus(STATUS_STANDING);
                    return;
                }
                
                // Picks a random target between the current x and the far limit (boundary minus
                // one finish step), or stays put if a full step would not fit.
                if (this.transDir == 1)
                {
                    if (this.transformRef.position.x + avatarStepLength <= this.rightMovingBoundary - avatarStartOrFinishStepLength)
                    {
                        this.utilNumber = Random.Range(this.transformRef.position.x, this.rightMovingBoundary - avatarStartOrFinishStepLength);
                    }
                    else
                    {
                        this.utilNumber = this.transformRef.position.x;
                    }
                }
                else
                {
                    if (this.transformRef.position.x - avatarStepLength >= this.leftMovingBoundary + avatarStartOrFinishStepLength)
                    {
                        this.utilNumber = Random.Range(this.leftMovingBoundary + avatarStartOrFinishStepLength, this.transformRef.position.x);
                    }
                    else
                    {
                        this.utilNumber = this.transformRef.position.x;
                    }
                }
                // Rounds the move down to whole steps. From x 0 with target 10 and step 3, that is
                // 3 steps, so the target becomes 9 and the walk lasts 3 × 1 ÷ 2.04 ≈ 1.47 s with a
                // 1 s clip. With 0 steps no walk clip starts and finishing is scheduled with no
                // delay.
                float totalMoveDist = this.utilNumber - this.transformRef.position.x;
                float walkTime;
                // With no step length, the time is distance divided by real speed instead.
                if (avatarStepLength < float.Epsilon)
                {
                    walkTime = Mathf.Abs(totalMoveDist) / (opponentDataMv * mvFactor);
                }
                else
                {
                    int stepTimes = (int)Mathf.Floor(Mathf.Abs(totalMoveDist) / avatarStepLength);
                    totalMoveDist = Mathf.Sign(totalMoveDist) * avatarStepLength * stepTimes;

                    this.moveClipName = this.transDir == -1 ? "Duel_SidewalkRight_" : "Duel_SidewalkLeft_";
                    if (stepTimes >= 1) {
                        this.avatarAnim.Play(this.moveClipName);
                    }
                    walkTime = stepTimes * this.avatarAnim[this.moveClipName].length / this.sideWalkAnimSpeed;
                }

                this.utilNumber = this.transformRef.position.x + totalMoveDist;
                Invoke("JumpToFinishWalk", walkTime);

                break;

            case STATUS_FINISH_RUN:
                if (opponentDataMv == 0 || (paused && !DuelManager.duelScene.moveWhenPaused))
                {
                    StopWalk();
                    JumpToStatus(STATUS_STANDING);
                    return;
                }

                this.moveClipName = this.transDir == -1 ? "Duel_FinishSidewalkRight_" : "Duel_FinishSidewalkLeft_";
                this.avatarAnim.Play(this.moveClipName);

                // The finish step adds one start/finish step length in transDir to the target.
                // Standing follows after the finish clip time, or at once if the clip is missing.
                this.utilNumber = this.transformRef.position.x + this.transDir * this.avatarStartOrFinishStepLength;

                Invoke("JumpToStanding", this.avatarAnim[this.moveClipName] == null ? 0 : this.avatarAnim[this.moveClipName].length / this.sideWalkAnimSpeed);
                break;

            // Stops walking, restarts the stand-still clip and overlays the hit clip, then walks
            // again after 25% of its length. Without a hit clip it falls back to standing.
            case STATUS_BEING_HIT:
                StopWalk();
                this.avatarAnim.Stop();
                avatarAnim.Play("Duel_StandStill_");

                this.utilNumber = 0f;

                if (avatarAnim.IsPlaying("Duel_StandStill_") && avatarAnim[reactClipNameOnShot] != null)
                {
                    avatarAnim.Play(reactClipNameOnShot);
                    Invoke("JumpToStartRun", avatarAnim[reactClipNameOnShot].length * TIME_FACTOR_TO_WALK_WHEN_HIT);
                }
                else
                {
                    JumpToStatus(STATUS_STANDING);
                    return;
                }
                break;

            // Clears the walk, then PlayDynamiteAnims slides the body and schedules the next walk.
            case STATUS_BEING_HIT_BY_DYNAMITE:
                StopWalk();
                    this.avatarAnim.Stop();
                    avatarAnim.Play("Duel_StandStill_");
                    this.utilNumber = 0f;

                    PlayDynamiteAnims();

                

                break;

            case STATUS_WAITING_TO_DIE:
                this.StopWalk();

                break;

            // Chooses the death clip by the player's weapon in priority order (uzi, shotgun,
            // scope/rifle, ChestDie, then Death_), each only if the clip exists, cross-fading over
            // 0.1 s and stopping everything else.
            case STATUS_DIED:
                this.StopWalk();

                bool flag = false;
                if (DuelContext.instance.myData.Weapon.Slug.ToLower().Contains("uzi") && this.avatarAnim["Duel_Uzideath_"])
                {
                    this.avatarAnim.CrossFade("Duel_Uzideath_", 0.1f, PlayMode.StopAll);
                    flag = true;
                }
                if (!flag && DuelContext.instance.myData.Weapon.Slug.ToLower().Contains("shotgun") && this.avatarAnim["Duel_Shotgundeath_"])
                {
                    this.avatarAnim.CrossFade("Duel_Shotgundeath_", 0.1f, PlayMode.StopAll);
                    flag = true;
                }
                if (!flag && (DuelContext.instance.myData.Weapon.Slug.ToLower().Contains("scope") || DuelContext.instance.myData.Weapon.Slug.ToLower().Contains("rifle")) && this.avatarAnim["Duel_Rifledeath_"])
                {
                    this.avatarAnim.CrossFade("Duel_Rifledeath_", 0.1f, PlayMode.StopAll);
                    flag = true;
                }
                if (!flag && this.avatarAnim["Duel_ChestDie_"])
                {
                    this.avatarAnim.CrossFade("Duel_ChestDie_", 0.1f, PlayMode.StopAll);
                    flag = true;
                }
                if (!flag)
                {
                    this.avatarAnim.CrossFade("Duel_Death_", 0.1f, PlayMode.StopAll);
                }
                break;

            default:
                break;
        }
        this.normalSubState = target;
    }
    
    /// <summary>
    /// Cancels only the four walk-chain callbacks; lasso callbacks are left alone.
    /// </summary>
    private void StopWalk()
    {
        CancelInvoke("JumpToStartRun");
        CancelInvoke("JumpToRunning");
        CancelInvoke("JumpToFinishWalk");
        CancelInvoke("JumpToStanding");

        this.utilNumber = 0f;
    }

    /// <summary>
    /// The Jump* helpers are links of the walk chain, called by name through Invoke from
    /// JumpToStatus.
    /// </summary>
    private void JumpToStartRun()
    {
        JumpToStatus(STATUS_START_RUN);
    }

    private void JumpToRunning() //final stage of JumpToStartRun
    {
        this.avatarAnim.Stop("Duel_StartSidewalkRight_");
        JumpToStatus(STATUS_RUNNING);
    }

    private void JumpToFinishWalk()
    {
        this.avatarAnim.Stop("Duel_SidewalkRight_");
        JumpToStatus(STATUS_FINISH_RUN);
    }

    private void JumpToStanding() //final stage of JumpToFinishWalk
    {
        this.avatarAnim.Stop("Duel_FinishSidewalkRight_");
        this.JumpToStatus(STATUS_STANDING);
    }

    /// <summary>
    /// Maps the hit collider to a hit clip. The upper-right collider gives the left-shoulder clip
    /// and the upper-left gives the right-shoulder clip, while the thighs keep their side. Any
    /// other part returns null.
    /// </summary>
    private string ConvertPartColorToHitClipName(
        PLAYER_PART_COLOR partColor)
    {
        string clipName = null;
        switch (partColor)
        {
            case PLAYER_PART_COLOR.HEAD:
                clipName = "Duel_HeadShot_";
                break;

            case PLAYER_PART_COLOR.COLLIDER_CHEST_TBC:
                clipName = "Duel_ChestShot_";
                break;
                
            case PLAYER_PART_COLOR.COLLIDER_ABDOMEN_B:
                clipName = "Duel_ChestShot_";
                break;

            case PLAYER_PART_COLOR.COLLIDER_STOMACH_T:
                clipName = "Duel_StomachShot_";
                break;

            case PLAYER_PART_COLOR.COLLIDER_UPPER_RIGHT_LL:
                clipName = "Duel_LeftShoulderShot_";
                break;

            case PLAYER_PART_COLOR.COLLIDER_UPPER_LEFT_UR:
                clipName = "Duel_RightShoulderShot_";
                break;

            case PLAYER_PART_COLOR.COLLIDER_THIGH_LEFT_UL:
                clipName = "Duel_LeftLegShot_";
                break;

            case PLAYER_PART_COLOR.COLLIDER_THIGH_RIGHT_LR:
                clipName = "Duel_RightLegShot_";
                break;

            default:
                break;
        }
        return clipName;
    }

    /// <summary>
    /// Clears the labels and leaves the sub-state at DIED, so IsAlive is false. It stops the death
    /// clip at once and places the opponent at a fixed local position.
    /// </summary>
    public void ResetPosition()
    {
        if (this.damageLabelController != null)
        {
            this.damageLabelController.End();
        }
        if (this.recoverLabelController != null)
        {
            this.recoverLabelController.End();
        }
        this.JumpToStatus(STATUS_DIED);
        avatarAnim.Stop();
        transformRef.localPosition = new Vector3(6.5f, 0, 10f);
    }

    #endregion
    
}
