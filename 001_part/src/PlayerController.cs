/*
 * Runs the local player's first-person side of a duel. Each frame it turns device tilt, or editor
 * drags, into camera pitch and yaw. It watches that tilt to start and end weapon reloads, animates
 * zoom and the lasso roll-over effect, and shows or hides an aiming prompt. Touch callbacks lead
 * into TryToShoot, which casts one ray per pellet, spawns impact effects and bullet holes, totals
 * per-part damage, lets the opponent's passive item reduce it, passes it to the opponent and
 * reports the shot to the server. Update runs only while Running and uses the weapon that Begin
 * creates; OnWin and OnDie end the duel, and isDying then stops Update.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : HNBaseBehaviour {
    /// <summary>
    /// Weight given to each new accelerometer sample in DetectAccelerometer's low-pass filter; the
    /// rest comes from the previous filtered value, so a factor of 0.06 keeps 94% of the old x each
    /// frame.
    /// </summary>
    private const float LOW_PASS_FILTER_FACTOR_X = 0.06f;
    private const float LOW_PASS_FILTER_FACTOR_Y = 0.065f;
    private const float LOW_PASS_FILTER_FACTOR_Z = 0.051f;

    /// <summary>
    /// Device pitch, in degrees, treated as the neutral aim; Awake, Pause and Resume turn the
    /// reload pitch into a cursor threshold relative to it.
    /// </summary>
    private const float BALANCED_ANGLE = 45f;
    private const float RELOAD_ANGLE = 31f;
    /// <summary>
    /// Used in place of RELOAD_ANGLE before the tutorial reaches reloading and while paused, which
    /// gives a threshold of (0 - 45) / 30 = -1.5.
    /// </summary>
    private const float NO_NEED_RELOAD_ANGLE = 0f;
    /// <summary>
    /// Degrees of camera rotation per unit of cursor; CursorToRotation multiplies cursor.y by 30
    /// and cursor.x by 75 before clamping.
    /// </summary>
    private const float TILT_ANGLE_VERTICAL = 30f;
    private const float TILT_ANGLE_HORIZONTAL = 75f;
    /// <summary>
    /// Upper clamp for vertical aim; CursorToRotation uses a literal -40 as the lower clamp.
    /// </summary>
    private const float TILT_ANGLE_RANGE_VERTICAL = 40f;
    /// <summary>
    /// Not const because Awake rescales it by aspect ratio; used as the vertical clamp while the
    /// opponent carries a lasso mark.
    /// </summary>
    private float TILT_ANGLE_RANGE_VERTICAL_WHEN_LASSO = 13f;

    private const float TILT_ANGLE_RANGE_HORIZONTAL = 30f;

    /// <summary>
    /// Lasso roll sequence: OFF; TURN_OVER rolls the camera 180°; FLIPPING plays the FlipEffect
    /// clip until OnFlipTerminated has counted flipTimes loops; TURN_BACK rolls 180° the other way
    /// and then returns to OFF.
    /// </summary>
    private const int FLIP_PHASE_OFF = 0;
    private const int FLIP_PHASE_TURN_OVER = 1;
    private const int FLIP_PHASE_FLIPPING = 2;
    private const int FLIP_PHASE_TURN_BACK = 3;

    /// <summary>
    /// World units per second, used only to delay impact effects by the bullet's travel time.
    /// </summary>
    private const float BULLET_SPEED = 1600f;
    /// <summary>
    /// Fixed extra delay, in seconds, added to every delayed impact effect.
    /// </summary>
    private const float DUST_EFFECT_DELAY_BASE = 0.25f;
    
    /// <summary>
    /// Length of the window over which SetAimingPromptState adds up aim movement before deciding
    /// whether to show the prompt again.
    /// </summary>
    private const float AIMING_PROMPT_CHECKING_INTERVAL = 3f;     // seconds
    private const float AIMING_PROMPT_ANGLE_OFFSET_LIMIT = 10f;   // degrees

    public AudioClip glassBreaksSound;
    public AudioClip itemThrowingSound;
    public AudioClip winSoundM;
    public AudioClip winSoundF;
    public AudioClip losingSound;
    public AudioClip[] groanSoundsMale;
    public AudioClip[] groanSoundsFemale;
    /// <summary>
    /// Picked in Begin from the male or female array to match the local player's profile; it stays
    /// null in the level 1 tutorial or when there is no profile, and PlayGroanSound then plays
    /// nothing.
    /// </summary>
    private AudioClip[] groanSounds;
    public AudioClip missedSound;

    /// <summary>
    /// Set to max HP in Begin and changed in this class only through ChangeHp; IsAlive and
    /// TryToShoot treat 0 or less as dead.
    /// </summary>
    public float currentHp;

    [HideInInspector]
    public Weapon weapon;
    /// <summary>
    /// Time.time of the last accepted trigger pull, live or dry, used for the Shoot_interval rate
    /// limit.
    /// </summary>
    private float latestShootingTimestamp = 0f;
	
	[HideInInspector]
    public BaseDuelItem item;

    /// <summary>
    /// Latch that must be true before tilting into reload attitude starts a reload; UpdateWeapon,
    /// Begin and TryToShoot set it once the device is outside reload attitude or the magazine is
    /// empty.
    /// </summary>
    private bool canReload = false;
    
    [HideInInspector]
    public bool holsterFault = false;

    /// <summary>
    /// Aim input in tilt units, with x driving yaw and y driving pitch; DetectAccelerometer writes
    /// it on devices and OnDrag adds to it in the editor.
    /// </summary>
    private Vector2 cameraCursor = new Vector2();
    /// <summary>
    /// Cursor y threshold below which IsReloadAttitude reports a reload tilt; normally (31 - 45) /
    /// 30 ≈ -0.467.
    /// </summary>
    private float reloadAttitude = 0f;
    /// <summary>
    /// Unit vector (sin 45°, -cos 45°) ≈ (0.707, -0.707), set in Awake; the dot product of the
    /// accelerometer's (y, z) with it measures tilt away from the 45° holding angle.
    /// </summary>
    private Vector2 balancedVectorNorm = new Vector2();
    
    /// <summary>
    /// True when the user's aiming method setting is above zero; Begin sets it and then also
    /// enables the gyroscope.
    /// </summary>
    private bool enableGyro;
    private Vector3 cameraEulerAngles = Vector3.zero;
    private Vector3 relativeGyroEulerAngles = Vector3.zero;
    /// <summary>
    /// Sum of absolute per-frame aim changes since the last prompt reset, compared with the 10°
    /// limit.
    /// </summary>
    private float accHorAngleOffset = 0f;
    /// <summary>
    /// Aim angle at which the prompt was last shown; moving 10° away from it hides the prompt.
    /// </summary>
    private float lastHorAngleToShowAimingPrompt = 0f;
    
    [HideInInspector]
    public Vector2 flipAxis = new Vector2();
    [HideInInspector]
    public Vector3 cameraOriginalRotation = Vector3.zero;
    [HideInInspector]
    public int flipEffectPhase = FLIP_PHASE_OFF;
    /// <summary>
    /// Number of completed FlipEffect loops, compared with flipTimes in OnFlipTerminated.
    /// </summary>
    private int flipCounter = 0;
    private int flipTimes = 0;
    /// <summary>
    /// Degrees rolled so far in the current half-turn; reset to zero on reaching 180.
    /// </summary>
    private float angleCounter = 0f;
    /// <summary>
    /// Limits TestHasEverShot's tutorial pause to the first live shot.
    /// </summary>
    private bool hasEverShot = false;

    private bool paused = false;

    public float currentFieldOfView;
    /// <summary>
    /// Zoom interpolation state: Zoom fills these fields and UpdateZooming lerps currentFieldOfView
    /// from fromFieldOfView to toFieldOfView over zoomDuration seconds.
    /// </summary>
    private float fromFieldOfView;
    private float toFieldOfView;
    private float zoomDuration;
    private float zoomElapsedTime;
    private float zoomNormalizedTime;
    private bool zooming;
    [HideInInspector]
    public bool isDying;

    public float defaultVerticalFOV = 35f;

    /// <summary>
    /// Last filtered accelerometer reading; Vector3.zero means there is no sample yet, so the next
    /// raw reading seeds the filter instead of being blended.
    /// </summary>
    private Vector3 preAcceleration = Vector3.zero;
    /// <summary>
    /// Time at which the prompt logic next acts; the starting value of -1 marks that the prompt has
    /// never been shown.
    /// </summary>
    private float hideAimingPromptUtilTime = -1f;

    public bool isDebugPanelShowing = false;
    public Camera closeShotCamera;
    public PlayerCameraShaker cameraShaker;
    /// <summary>
    /// When true, StartShakingCamera uses the debug sliders' static values instead of the table
    /// passed in.
    /// </summary>
    private bool tweakShakingEffect = false;
    
    public bool isFemale = false;
    /// <summary>
    /// Damage overrides switched on from the debug panel; TryToShoot checks them in this order, and
    /// the first one that is set replaces the computed damage.
    /// </summary>
    private bool oneHitKill = false;
    private bool almostKill = false;
    private bool aimHead = false;
    private bool aimBody = false;

    /// <summary>
    /// Item button area in screen pixels, 102×105 at reference scale, anchored at the origin; touch
    /// positions are tested against it without flipping y.
    /// </summary>
    private Rect itemRect = new Rect(0f, 0f, 102f * GameUtils.SCREEN_SCALE.x, 105f * GameUtils.SCREEN_SCALE.y);
    /// <summary>
    /// Switch button area in GUI coordinates, where y grows downward, so SwitchButtonIsAt flips y
    /// before testing.
    /// </summary>
    private Rect switchBtnRect = new Rect(200f * GameUtils.SCREEN_SCALE.x, 30f * GameUtils.SCREEN_SCALE.y, 100f * GameUtils.SCREEN_SCALE.x, 25f * GameUtils.SCREEN_SCALE.y);

    /// <summary>
    /// realtimeSinceStartup of the latest ChangeHp call.
    /// </summary>
    private float _LastHpChangeTime = 0f;
    public float LastHpChangeTime {
        get {
            return _LastHpChangeTime;
        }
    }

    /// <summary>
    /// AimingEnabled false freezes aim in UpdateAiming; ShootingEnabled false makes TryToShoot do
    /// nothing.
    /// </summary>
    public bool AimingEnabled = true;
    public bool ShootingEnabled = true;

    /// <summary>
    /// Ground bullet holes farther than z 10 are scaled by 2.5; sky holes are always scaled by 6.5.
    /// </summary>
    private float distanceCutoff = 10f;
    private float scaleAmplifier = 2.5f;
    private float skyScaleAmplifier = 6.5f;
    /// <summary>
    /// Set by OnWin; after that, lasso starts and flip-loop callbacks force the camera back instead
    /// of carrying on.
    /// </summary>
    private bool interruptLasso = false;

    /// <summary>
    /// Sets the FlipEffect clip speed to 4 × 0.4 = 1.6 in Awake.
    /// </summary>
    private static readonly float lassoFlipSpeedFactor = 0.4f;

    /// <summary>
    /// Selects the accelerometer path that blends in the gyro rotation rate when
    /// accelerometer-plus-gyro controls are on.
    /// </summary>
    private bool newWay = true;
    /// <summary>
    /// Weight of the integrated gyro rotation in that blend: 0.09 on Android and 0.333 on other
    /// platforms.
    /// </summary>
    private float gyroRatio = Application.platform == RuntimePlatform.Android ? 0.09f : 0.333f;

    public void OnGUI(){
        // Draws the debug panel only when the global debug GUI setting is on.
        if(Settings.debugGui){
            GUIDebugPanel();
        }
    }

    // debug panel to look for the correct balance of values to 
    // emulate shaking type of being shot from the bullet weapon
    static float shakeIntensity = 2f;
    /// <summary>
    /// Shake parameters adjusted by the debug sliders and used by StartShakingCamera when
    /// tweakShakingEffect is set; they are static, so their values are shared by all instances.
    /// </summary>
    static float shakeDuration = 3f;
    static float shakeSpeed = 200f;
    static float shakeDecay = 0.2f;

    private void GUIDebugPanel(){
       
        // The damage override buttons are drawn before GUI.matrix is scaled, so they are laid out
        // in real screen pixels along the left edge.
        if(GUI.Button(new Rect(0, Screen.height * 0.4f, 100, Screen.height * 0.08f), "RESET")){
            oneHitKill = false;
            almostKill = false;
            aimHead = false;
            aimBody = false;
        }
        if(GUI.Button(new Rect(0, Screen.height * 0.5f, 100, Screen.height * 0.08f), "KILL")){
            oneHitKill = true;
        }
        if(GUI.Button(new Rect(0, Screen.height * 0.6f, 100, Screen.height * 0.08f), "1 HP")){
            almostKill = true;
        }
        if(GUI.Button(new Rect(0, Screen.height * 0.7f, 100, Screen.height * 0.08f), "HEAD")){
            aimHead = true;
        }
        if(GUI.Button(new Rect(0, Screen.height * 0.8f, 100, Screen.height * 0.08f), "BODY")){
            aimBody = true;
        }


        float reso_ratio_x = Screen.width / 320f;
        float reso_ratio_y = Screen.height / 480f;
        // Every later GUI call in this pass is scaled from a 320×480 reference layout to the real
        // screen; on 640×960, for example, both factors are 2.
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(reso_ratio_x, reso_ratio_y, 1f));
    
        // A collapsed ">" button opens the shake tuning panel, and its OK button collapses it
        // again.
        if(!isDebugPanelShowing){
            if(GUI.Button(new Rect(0, 60, 35, 35), ">")){
                isDebugPanelShowing = true;
            }
        }
        else{
            GUILayout.BeginArea(new Rect(10, 60, 300, 400));
                GUILayout.BeginVertical("box");
                    GUILayout.Label("Shaking when being shot!");

                    GUILayout.BeginHorizontal();
                        GUILayout.Label("shakeIntensity: " + shakeIntensity.ToString("#.000"), GUILayout.Width(100));
                        shakeIntensity = GUILayout.HorizontalSlider(shakeIntensity, 0.1f, 20f);
                    GUILayout.EndHorizontal();

                    GUILayout.BeginHorizontal();
                        GUILayout.Label("shakeDuration: " + shakeDuration.ToString("#.0"), GUILayout.Width(100));
                        shakeDuration = GUILayout.HorizontalSlider(shakeDuration, 0.1f, 10f);
                    GUILayout.EndHorizontal();

                    GUILayout.BeginHorizontal();
                        GUILayout.Label("shakeSpeed: "+shakeSpeed.ToString("#.000"), GUILayout.Width(100));
                        shakeSpeed = GUILayout.HorizontalSlider(shakeSpeed, 200, 5000);
                    GUILayout.EndHorizontal();
                    
                    GUILayout.BeginHorizontal();
                        GUILayout.Label("shakeDecay: "+shakeDecay.ToString("#.000"), GUILayout.Width(100));
                        shakeDecay = GUILayout.HorizontalSlider(shakeDecay, 0f, 0.3f);
                    GUILayout.EndHorizontal();

                    GUILayout.BeginHorizontal();
                        GUILayout.FlexibleSpace();
                        if(GUILayout.Button("OK", GUILayout.Width(100))){
                            isDebugPanelShowing = false;
                        }
                        if(GUILayout.Button("Shake", GUILayout.Width(100))){
                            StartShakingCamera(new Hashtable());
                        }
                        GUILayout.FlexibleSpace();
                    GUILayout.EndHorizontal();

                GUILayout.EndVertical();
            GUILayout.EndArea();
        }
    }

    public void Awake(){
        float scr_w = Screen.width;
        float scr_h = Screen.height;
        // Scales the lasso vertical clamp by aspect ratio × 1.5: about 1.778 × 1.5 × 13 ≈ 34.7° on
        // a 16:9 landscape screen, and about 11° on a 9:16 portrait one.
        TILT_ANGLE_RANGE_VERTICAL_WHEN_LASSO = (scr_w/scr_h) * 1.5f * TILT_ANGLE_RANGE_VERTICAL_WHEN_LASSO;
        float reloadTilt = RELOAD_ANGLE;
        // Before the tutorial's reload step the threshold becomes (0 - 45) / 30 = -1.5; a resting
        // device keeps cursor y within ±1, so tilting cannot start a reload.
        if(TutorialUtils.IsBeforeReload){
            reloadTilt = NO_NEED_RELOAD_ANGLE;
        }
        reloadAttitude = (reloadTilt - BALANCED_ANGLE) / TILT_ANGLE_VERTICAL;

        // Online, flipAxis follows the user's inversion settings; offline, both axes stay
        // uninverted.
        if(Settings.needConnectToServer){
            SetControls();
        }
        else{
            flipAxis = new Vector2(1f, 1f);
        }

        animation["FlipEffect"].speed = 4f * lassoFlipSpeedFactor;
        float rad = 45f * Mathf.Deg2Rad;
        // balancedVectorNorm ≈ (0.707, -0.707); DetectAccelerometer projects gravity's (y, z) onto
        // it to get vertical aim.
        balancedVectorNorm = new Vector2(Mathf.Sin(rad), -Mathf.Cos(rad));

        // Puts both cameras at the default field of view before the first frame.
        ResetCamera();
    }

    public void SetControls(){
        // A setting of 0 inverts that axis (-1); any other value keeps it (1).
        float hor = UserContext.instance.flipHorizontalControlSetting == 0 ? -1 : 1;
        float ver = UserContext.instance.flipVerticalControlSetting == 0 ? -1 : 1;
        flipAxis = new Vector2(hor, ver);
    }
    
    public void Start() {
        CacheReferences();
        // Depends on CacheReferences having filled transformRef first.
        cameraOriginalRotation = transformRef.eulerAngles;
        if (Settings.accelerometerPlusGyroControls) {
            Input.gyro.enabled = true;
        }
    }

    public void OnDestroy()
    {
    }

    public override void Begin() {
        DuelContext duelContext = DuelContext.instance;
        
        // In the level 1 tutorial, or without a profile, the serialized isFemale value is kept.
        if(!TutorialUtils.IsLevel1 && duelContext.me != null){
            isFemale = duelContext.me.Is_female;
        }
        // HP is reset even while isDying, because this comes before the early return below.
        currentHp = System.Convert.ToSingle(duelContext.myData.Max_hp);

        if (isDying){ return; }
        // Update and the touch handlers later use weapon without a null check, so it must be
        // created here.
        weapon = Weapon.CreateWeapon(duelContext.myData.Weapon);
        
        if (duelContext.myData.City_items != null){
            // City boosts take the opponent's city items as well as the player's own.
            weapon.ApplyCityBoosts(duelContext.myData.City_items, duelContext.opponentData.City_items);
        }
        weapon.player = this;
        weapon.InitBulletHUD();
         
        // The secondary item may be null; later code checks for that before using it.
        item = ItemUtils.Create(duelContext.mySecondaryItem, true);
        if (null != item){   item.Begin(); }

        enableGyro = UserContext.instance.aimingMethodSetting > 0;
        if (enableGyro) {
            Input.gyro.enabled = true;
        }

        if (holsterFault) {
            // Samples the aim now, so IsReloadAttitude reflects the current tilt rather than a
            // zero cursor.
            UpdateAiming();

            if (!IsReloadAttitude()){
                canReload = true;
            } 
        }

        if(!TutorialUtils.IsLevel1 && duelContext.me != null){
            groanSounds = duelContext.me.Is_female ? groanSoundsFemale : groanSoundsMale;
        }

        // base.Begin comes last, after the weapon, item and sensors are ready.
        base.Begin();
    }

    public override void Stop() {
        if (weapon) {
            weapon.Stop();
        }

        if (item is LassoItem && item != null) {
            (item as LassoItem).StopSound();
        }
        
        // Puts the default field of view back and cancels any zoom in progress.
        ResetCamera();
        base.Stop();
    }
    
    public override void End()
    {
        if (weapon)
        {
            weapon.End();
        }
        if (item)
        {
            item.End();
        }
        base.End();
    }

    public void Update()
    {
        // While a comic cutscene instance exists, nothing here updates.
        if(ComicScript.instance != null){
            return;
        }

        if (!Running) { return; }

        if (isDying){
            return;
        }

        // During the lasso effect the flip phase advances alongside aiming, and the tutorial
        // crosshair check below is skipped.
        if (flipEffectPhase != FLIP_PHASE_OFF){
            if (IsAlive()){
                UpdateAiming();
                UpdateFlipEffect();
                UpdateWeapon();
                UpdateZooming();
            }
            return;
        }

        if (IsAlive()) {
            UpdateAiming();
            UpdateWeapon();
            UpdateZooming();
        }

        // In tutorial step 3 the crosshair turns red while the centre ray lands on an opponent
        // collider, and such a hit also hides the aiming prompt.
        if ((weapon.crosshair != null) && (TutorialUtils.CurrentFixedStep == 3)){
            RaycastHit collideHitRay = GetWeaponRay();
            if ((collideHitRay.transform != null) && (collideHitRay.transform.tag == "AvatarCollider")){
                weapon.crosshair.ChangeToRedColor();
                SetAimingPromptWhenHittingOpp();
			}else{
				weapon.crosshair.ChangeToDefaultColor();
			}
		}

    }
    
    private void UpdateAiming(){
        // Aim freezes while paused unless the scene allows the camera to move when paused, and
        // whenever aiming is disabled.
        if ((paused && !DuelManager.duelScene.moveWhenPaused) || !AimingEnabled) { return; }

        UpdateAimingWithAcce();
    }
    
    private void UpdateAimingWithAcce() {
        // The editor has no accelerometer, so cameraCursor keeps whatever OnDrag has added up.
        if (Application.isEditor) {
            // no-op; jump to logic below
        }
        else {
            cameraCursor = DetectAccelerometer();
        }

        Vector3 cameraEulerAngles = CursorToRotation(cameraCursor);
        // The prompt normally follows yaw, but follows pitch (x) while the camera is rolled over,
        // because CursorToRotation swaps the axes then.
        SetAimingPromptState(flipEffectPhase != FLIP_PHASE_OFF ? cameraEulerAngles.x : cameraEulerAngles.y);

        Quaternion euler_rot = Quaternion.Euler(cameraEulerAngles.x, cameraEulerAngles.y, 0f);
        // Only the x and y components of the new quaternion are copied; z and w are kept from the
        // current rotation.
        transform.rotation = new Quaternion(euler_rot.x, euler_rot.y, transform.rotation.z, transform.rotation.w);
    }
    
    private void UpdatingAimingWithGyro() {
        Quaternion baseRotation = UserContext.instance.gyroInitRotation;
        Quaternion currentRotation = GetComponent<GyroScript>().GetRotation();
            
        Quaternion relativeRotation = Quaternion.Inverse(baseRotation) * currentRotation;
        Vector3 rotation = relativeRotation.eulerAngles;
        
        relativeGyroEulerAngles = rotation;
        rotation.x = Mathf.Clamp(Misc.ConvertAngle(rotation.x), -40, TILT_ANGLE_RANGE_VERTICAL);
        rotation.y = Mathf.Clamp(Misc.ConvertAngle(rotation.y), -TILT_ANGLE_RANGE_HORIZONTAL, TILT_ANGLE_RANGE_HORIZONTAL);
        
        if (flipEffectPhase != FLIP_PHASE_OFF) {
            cameraEulerAngles = new Vector3(-flipAxis.x * rotation.y, flipAxis.y * rotation.x, 0f);
        }
        else {
            cameraEulerAngles = new Vector3(flipAxis.y * rotation.x, flipAxis.x * rotation.y, 0f);
        }

        SetAimingPromptState(flipEffectPhase != FLIP_PHASE_OFF ? cameraEulerAngles.x : cameraEulerAngles.y);
        Quaternion euler_rot = Quaternion.Euler(cameraEulerAngles.x, cameraEulerAngles.y, 0f);
        transform.rotation = new Quaternion(euler_rot.x, euler_rot.y, transform.rotation.z, transform.rotation.w);
    }
    
    private void ResetAimingPromptValues() {
        // Starts a new checking window: clears the accumulated movement and sets the next check
        // three seconds ahead.
        accHorAngleOffset = 0f;
        hideAimingPromptUtilTime = Time.time + AIMING_PROMPT_CHECKING_INTERVAL;
    }
    
    private void SetAimingPromptState(float newAngle) {
        // While the prompt is visible, it hides once aim has moved 10° from where it appeared.
        // While hidden, it comes back at the end of each 3 s window if the total movement in that
        // window stayed under 10°. Jitter of 0.5° per frame for 3 s at 60 fps adds up to 90°, so
        // the prompt stays hidden.
        if (!DuelManager.duelScene.gui.aimingPrompt) { 
            return; 
        }

        // First call: shows the prompt at once and pushes the first check six seconds ahead (the
        // reset adds three and this line adds three more).
        if (hideAimingPromptUtilTime < 0f) {
            DuelManager.duelScene.gui.aimingPrompt.Show();
            lastHorAngleToShowAimingPrompt = enableGyro ? cameraEulerAngles.y : 0f;
            ResetAimingPromptValues();
            hideAimingPromptUtilTime += AIMING_PROMPT_CHECKING_INTERVAL;
            return;
        }
        
        // Read before UpdateAimingWithAcce writes the new rotation, so this is the previous
        // frame's angle and the difference is one frame's movement.
        float lastHorAngle = flipEffectPhase != FLIP_PHASE_OFF ? transform.eulerAngles.x : transform.eulerAngles.y;
        float diffWithLastShowingAimingPromptAngle = Mathf.Abs(Misc.ConvertAngle(newAngle - lastHorAngleToShowAimingPrompt));
        accHorAngleOffset += Mathf.Abs(Misc.ConvertAngle(newAngle - lastHorAngle));

        if (DuelManager.duelScene.gui.aimingPrompt.IsVisible()) {
            if (diffWithLastShowingAimingPromptAngle >= AIMING_PROMPT_ANGLE_OFFSET_LIMIT) {
                DuelManager.duelScene.gui.aimingPrompt.Hide();
                ResetAimingPromptValues();
            }
        }
        else {
            if (Time.time >= hideAimingPromptUtilTime) {
                if (accHorAngleOffset < AIMING_PROMPT_ANGLE_OFFSET_LIMIT) {
                    DuelManager.duelScene.gui.aimingPrompt.Show();
                    lastHorAngleToShowAimingPrompt = newAngle;
                }
                ResetAimingPromptValues();
            }
        }
    }
    
    private void SetAimingPromptWhenHittingOpp() {
        if (!DuelManager.duelScene.gui.aimingPrompt) { 
            return; 
        }
        
        // hideAimingPromptUtilTime minus one interval is the time of the last reset, so the prompt
        // hides once that moment has passed; after the first show this means waiting three
        // seconds.
        if (Time.time >= (hideAimingPromptUtilTime - AIMING_PROMPT_CHECKING_INTERVAL)) {
            DuelManager.duelScene.gui.aimingPrompt.Hide();
            ResetAimingPromptValues();
        }
    }

    public bool IsReloadAttitude(){
        // Gyro mode compares the stored relative pitch, converted by Misc.ConvertAngle, against
        // 31°. Otherwise a device held flat, reading (y, z) = (0, -1), gives cursor y ≈ -0.707,
        // which is below -0.467 and counts as a reload tilt; held at 45° the cursor is 0 and it
        // does not.
        if (enableGyro) {
            return (Misc.ConvertAngle(relativeGyroEulerAngles.x) > RELOAD_ANGLE);
        }
        else {
            return cameraCursor.y < reloadAttitude;
        }
    }

    private void UpdateWeapon(){
        // Tilt drives the reload: tilting into reload attitude starts a reload only when canReload
        // is set, and leaving the attitude ends it.
        if( TutorialUtils.IsBeforeReload ){
            return;
        }
        if(ComicScript.instance != null){
            return;
        }

        switch (weapon.state) {
            case WeaponState.fireEnd:
                // In fireEnd, a reload tilt with canReload set calls ForceToFireEnd on the weapon
                // cast as a WeaponRifle.
                if (IsReloadAttitude() && canReload) {
                    WeaponRifle weaponrifle = weapon as WeaponRifle;
                    weaponrifle.ForceToFireEnd();
                }
                break;
            case WeaponState.ready:
                bool reloadAttitude = IsReloadAttitude();
                if ((weapon.crosshair != null) && (reloadAttitude && canReload)) {
                    // A reload is not started while a speed loader item is in the middle of a
                    // speed load.
                    if (!weapon.isSpeedLoading || item == null || !(item is SpeedLoaderItem)){
                        weapon.ReloadBegin();
                        if (item && item is SpeedLoaderItem) {
                            (item as SpeedLoaderItem).ReloadBegin();
                        }
                    }
                }
                else if(!reloadAttitude && !weapon.isSpeedLoading){
                    // Being out of reload attitude, and not speed-loading, sets the latch.
                    canReload = true;
                }
                break;
            case WeaponState.reloading:
                // Leaving reload attitude ends the reload, and ends it on a speed loader item too.
                if (!IsReloadAttitude()) {
                    weapon.ReloadEnd();
                    if (item && item is SpeedLoaderItem) {
                        (item as SpeedLoaderItem).ReloadEnd();
                    }
                }
                break;
            default:
                // In any other state the latch is set once the device is out of reload attitude.
                if (!canReload && !IsReloadAttitude()) {
                    canReload = true;
                }
                break;
        }
    }

    private void UpdateZooming(){
        if (zooming){
            zoomElapsedTime += Time.deltaTime;
            // For a zoom from 37 to 35 over 0.2 s, after 0.1 s the normalized time is 0.5 and the
            // field of view is 36.
            zoomNormalizedTime = Mathf.Clamp01(zoomElapsedTime / zoomDuration);

            currentFieldOfView = Mathf.Lerp(fromFieldOfView, toFieldOfView, zoomNormalizedTime);

            SetCamera(currentFieldOfView);
            // Stops when elapsed time reaches the duration; the clamp has already put that last
            // frame exactly on toFieldOfView.
            if (zoomElapsedTime >= zoomDuration)
                zooming = false;
        }
    }

    public void ChangeHp(float val){
        // Positive values heal and negative values damage; the result is clamped to [0, Max_hp],
        // so 20 HP plus -35 gives 0.
        _LastHpChangeTime = Time.realtimeSinceStartup;
        currentHp = Mathf.Clamp(currentHp + val, 0f, (float)DuelContext.instance.myData.Max_hp);
    }

    public void OnShot(float damage, PLAYER_PART_COLOR hitPart){
        // Reacts to a hit on the local player but leaves HP unchanged; hits are ignored until the
        // duel has actually started.
        if(DuelManager.duelScene == null || !DuelManager.duelScene.bDuelActualStarted){
            return;
        }

        // A hit that would bring HP to zero or below plays the glass-breaking sound.
        if (currentHp - damage <= 0) {
            AudioController.PlaySoundClip(glassBreaksSound, gameObject, true);
        }

        Debug.Log("Got shot, damage = " + damage + ", hitPart = " + hitPart);
        if (hitPart != PLAYER_PART_COLOR.NONE) {
            // Head hits let a false teeth item apply; hits on other parts that arrived with zero
            // damage apply an armor item.
            if ((int)hitPart == (int)PLAYER_PART_COLOR.HEAD) {
                ApplyFalseTeethItemIfNeeded(hitPart);
            }
            else {
                if (damage == 0f) {
                    ApplyArmorItemIfNeeded();
                }
            }
        }
    }
    
    public void PlayGroanSound(){
        if (groanSounds != null && groanSounds.Length > 0){
            // Random.Range with int arguments excludes the upper bound, so n is always a valid
            // index.
            int n = UnityEngine.Random.Range(0, groanSounds.Length);
            AudioController.PlaySoundClip(groanSounds[n], AppController.instance.gameObject, true);
        }
    }
    
    public void PlayMissedSound(){
        AudioController.PlaySoundClip(missedSound, AppController.instance.gameObject, true);
    }

    public void PlayWinSoundM(){
        AudioController.PlaySoundClip(winSoundM, AppController.instance.gameObject, true);
    }

    public void PlayWinSoundF(){
        AudioController.PlaySoundClip(winSoundF, AppController.instance.gameObject, true);
    }
    
    public void PlayLosingSound(){
        AudioController.PlaySoundClip(losingSound, AppController.instance.gameObject, true);
    }

    private void ApplyFalseTeethItemIfNeeded(PLAYER_PART_COLOR hitPart) {
        if (item != null && item is FalseTeethItem && item.CanApply()) {
            item.ApplyToPlayer();
        }
    }

    private void ApplyArmorItemIfNeeded() {
        if (item != null && item is ArmorItem) {
            item.ApplyToPlayer();
        }
    }
    
    public void StartShakingCamera(Hashtable shakeEffect){
        // Returns while any Transition-tagged object exists. Otherwise it reads intensity, speed,
        // duration and decay from the table, each through Convert.ToSingle.
        if(GameObject.FindGameObjectsWithTag("Transition").Length > 0){
            HNDebug.Log("[PlayerController StartShakingCamera] Duel not start yet, still in Holster");
            return;
        }
        
        if(shakeEffect == null && !tweakShakingEffect){
            HNDebug.Log("[PlayerController StartShakingCamera] No shake effect to use");
            return;
        }

        float intensity = tweakShakingEffect ? shakeIntensity : System.Convert.ToSingle(shakeEffect["intensity"]);
        float speed     = tweakShakingEffect ? shakeSpeed     : System.Convert.ToSingle(shakeEffect["speed"]);
        float duration  = tweakShakingEffect ? shakeDuration  : System.Convert.ToSingle(shakeEffect["duration"]);
        float decay     = tweakShakingEffect ? shakeDecay     : System.Convert.ToSingle(shakeEffect["decay"]);
        
        // The argument order here is duration, then decay, then speed, which differs from the
        // order of the locals above.
        PlayerCameraShaker.StartShaking(gameObject, intensity, duration, decay, speed);
    }
    
    public void StopShakingCamera(){
        PlayerCameraShaker.StopShaking(gameObject);
    }

    private RaycastHit GetWeaponRay(){
        // Casts one spread ray and picks a hit. When there are several hits, it takes, among those
        // tagged avatar, general object, car, prop, skybox or ground, the one with the smallest
        // world z below 400. A single hit is taken whatever its tag. No hit returns a default
        // RaycastHit whose transform is null, which callers check.
        Vector3 bulletCastPos = weapon.BulletCastPos();
        Ray pelletCastRay = CalculatePelletRay(bulletCastPos);
        RaycastHit[] hits = Physics.RaycastAll(pelletCastRay);
        RaycastHit returnHit = new RaycastHit();
        float closestZ;

        if (hits.Length > 1) {
            closestZ = 400f;
            // The scan runs from last to first and keeps a hit only if its z is strictly smaller,
            // so for equal z the later entry in the array wins.
            for (int i = hits.Length - 1; i >= 0; i--) {
                if ( hits[i].transform.tag == "AvatarCollider"
                  || hits[i].transform.tag == "GeneralObject"
                  || hits[i].transform.tag == "Cars"
                  || hits[i].transform.tag == "PropObject"
                  || hits[i].transform.tag == "Skybox"
                  || hits[i].transform.tag == "Ground"
                ){   
                    // The male hair collider is never chosen when several hits exist.
                    if (hits[i].transform.name != "g_Hair_M_collider") {
                        if (hits[i].point.z < closestZ) {
                            returnHit = hits[i];
                            closestZ = returnHit.point.z;
                        }
                    }
                }
            }
        }
        else if (hits.Length > 0) {
            returnHit = hits[0];
            closestZ = returnHit.point.z;
        }
        
        return returnHit;
    }

    
    private void DetectHack(){
        // Sends a HACK_SHOOT ping to the server whenever the weapon's configured Shoot_interval is
        // below 0.1 s; it is checked on every TryToShoot that gets past the first gates.
        if (weapon.weaponDesc.Shoot_interval < 0.1f) {
            PongMessage message = new PongMessage();
            message.Flag = PING_FLAG.HACK_SHOOT;
            message.Info = "shoot_interval";
            SocketsManager.instance.Send(message);
        }
    }
    
    private void TestHasEverShot(){
        // On the first live shot in the Wildcat tutorial with a usable item, pauses the duel and
        // shows the dynamite mask through Invoke.
        if (!hasEverShot) {
            hasEverShot = true;
            if (TutorialUtils.IsWildcat && item && item.CanApply()) {
                Invoke("ShowTutorialMaskForDynamite", 0f);
                DuelManager.duelScene.Pause();
            }
        }
    }
    
    /// <summary>
    /// After weapon shoot action, send an ShootMessage to server
    /// 
    /// the criterion to send ShootMessage: 
    ///		(1) hit opponent who was actually hit, or 
    ///		(2) player actually shoot bullets
    ///	Note that:
    ///		- force send ShootMessage when "reloading its weapon"
    /// </summary>
    /// <param name='totalDamage'>Total damage.</param>
    /// <param name='isHeadShot'>If set to <c>true</c> is head shot.</param>
    /// <param name='hitPart'>Hit part.</param>
    /// <param name='clientData'>Client data.</param>
    private void SendShootMessage(float totalDamage, bool isHeadShot, PLAYER_PART_COLOR hitPart, int clientData){
        // No shoot message is sent up to and including tutorial step 23.
        if(TutorialUtils.CurrentFixedStep <= 23){
            return;
        }

        ShootMessage message = new ShootMessage();
        message.Hp = System.Convert.ToDouble(totalDamage);
        // A head shot is reported as HEAD even when several hits have turned partColor into BODY.
        message.Hit_part_color =  isHeadShot ? PLAYER_PART_COLOR.HEAD : hitPart;
        message.Client_data = clientData;
        message.Reload_msg = null;
        SocketsManager.instance.Send(message);
    }
    
    private int CalculateClientData(int hitCount, Vector3 lastShootLocalPos){
        // Packs the last avatar hit's local x and y, truncated to int, into the upper 24 bits. x
        // keeps its sign bit at bit 31 and puts its low 11 bits at bits 20–30; y moves its sign
        // bit to bit 19 and its low 11 bits to bits 8–18. The low byte holds the bullet count: x
        // 3, y 5 and 6 bullets give (3<<20) + (5<<8) + 6 = 3147014. With no hits, only the bullet
        // count is sent.
        int client_data = 0;
        if (hitCount > 0) {
            int x, y;
            x = (int)lastShootLocalPos.x;
            y = (int)lastShootLocalPos.y;
            x = (int)( (x & 0x80000000) + ((x & 0x000007ff) << 20) );
            y = (int)( ((y & 0x80000000) >> 12) + ((y & 0x000007ff) <<  8) );
            client_data = (int)((x + y) & 0xffffff00);
        }
        return client_data + weapon.currentBulletNumber;
    }
    
    private float MultiplyDamage(float totalDamage){
        // Damage under 0.01 becomes 0; without a duel context it is returned unchanged; otherwise
        // it is scaled by a random 0.95–1.05, so 20 becomes 19–21. damageMult is fixed at 1.
        if (totalDamage < 0.01f) {
            return 0f;
        }
        
        if (DuelContext.instance == null) {
            return totalDamage;
        }
        
        float result = UnityEngine.Random.Range(0.95f, 1.05f);
        float damageMult = 1f;
        result *= totalDamage * damageMult;
        
        return result;
    }
    
    /// <summary>
    /// Applies the opponent's passive item into shoot action.
    ///		designed for opponent's passive items
    /// </summary>
    private float ApplyPassiveItemToOpp(float baseDamage, float headDamage, OpponentController opponent) {        
        // Lets the opponent's usable passive item change the shot. With false teeth and any head
        // damage, the result is head × ratio + body, with the ratio at 1. With armor and body
        // damage, only the head damage is kept, at the chance given by GetPossiblity, so 30 total
        // with 10 to the head becomes 10. Either case sends the item's slug to the server.
        if (baseDamage < 0.01f) {
            return 0f;
        }
        
        float resultDamage = baseDamage;
        bool skinOrEyeProtectionItemEffected = false;
        float bodyDamage = baseDamage - headDamage;

        if (opponent.item && opponent.item.CanApply()) {
            //Skin or Eye Protection Item (false teeth)
            if (headDamage > 0f && opponent.item is FalseTeethItem) {
                skinOrEyeProtectionItemEffected = true;
				float protectionRatio = 1f;
                resultDamage = headDamage * protectionRatio + bodyDamage;
                opponent.item.ApplyToOpponent();
            }
            //armor
            else if (bodyDamage > 0f && opponent.item is ArmorItem) {
                float effectWeight = (opponent.item as ArmorItem).GetPossiblity();
                if (UnityEngine.Random.value < effectWeight) {
                    skinOrEyeProtectionItemEffected = true;
                    resultDamage = headDamage;
                    opponent.item.ApplyToOpponent();
                }
            }
        }
        
        if (skinOrEyeProtectionItemEffected) {
            ItemBeAppliedMessage message = new ItemBeAppliedMessage();
            message.Item_slug = opponent.item.description.Slug;
            SocketsManager.instance.Send(message);
        }
        
        return resultDamage;
    }
    
    public void ShootEffect(float angle, float time){
        // Recoil zoom: widens by angle degrees, capped at default + 3 × angle, then goes back to
        // default over time. With a default of 35 and angle 2, a zoom from rest runs 37 → 35;
        // starting mid-recoil at 40, it begins at min(42, 41) = 41.
        Zoom(Mathf.Min(currentFieldOfView + angle, defaultVerticalFOV + angle * 3), defaultVerticalFOV, time);
    }

    public void TryToShoot(){
        if(!ShootingEnabled){
            return;
        }

        // If the player is dead, the weapon is not ready or the game is paused, continuous fire
        // (isDartle) is cancelled and the shot is dropped.
        if (currentHp <= 0f || !weapon.ReadyToShoot() || paused) {
            weapon.isDartle = false;
            return;
        }
        
        DetectHack();
        // The interval limit applies only while bullets remain; an empty magazine dry-fires at any
        // rate.
        if ((Time.time - latestShootingTimestamp < weapon.weaponDesc.Shoot_interval) && weapon.currentBulletNumber > 0) {
            return;
        }
        
        latestShootingTimestamp = Time.time;
        if (weapon.currentBulletNumber <= 0) {
            weapon.DryShoot();
            return;
        }
        
        weapon.Shoot();

        // Emptying the magazine with this shot sets the latch, so the next reload tilt starts a
        // reload.
        if (!canReload && weapon.currentBulletNumber <= 0) {
            canReload = true;
        }
        
        TestHasEverShot();
        
        // Starts as the scene's opponent and is replaced by the owner of each avatar hit.
        OpponentController opponent = DuelManager.duelScene.opponent;
        float headDamage = 0f;
        float damage = 0f;
        int partColor = (int)PLAYER_PART_COLOR.NONE;

        int hittedCount = 0;
        Vector3 currentHitPos = Vector3.zero;
        
        bool isHeadShot = false;
        Vector3 lastHitNormal = Vector3.zero;
        Transform lastHitTransform = null;
        
        // Casts one ray per pellet of each bullet; CalculatePelletRay rolls a new spread offset
        // for every pellet.
        for (int i = 0; i < weapon.weaponDesc.Bullets_per_shoot; i++) {        
            for (int j = 0; j < weapon.weaponDesc.Pellets_per_bullet; j++) {
                RaycastHit hit = GetWeaponRay();
                
                if (hit.transform == null) { continue; }
                
                if (hit.transform.tag == "Ground") {

                    // Impact coroutines are started by name, so TryToStopDustEffect can cancel
                    // pending dust effects.
                    StartCoroutine("ShowDustEffect", hit.point);
                    AddBulletHole(hit, bulletHoleTargetType.GROUND);
                }
				else if (hit.transform.tag == "GeneralObject") {

                    StartCoroutine("ShowCarHitEffect", hit.point);
                } 
                else if (hit.transform.tag == "Cars") {

                    StartCoroutine("ShowGeneralHitEffect", hit.point);
                } 
                else {
                    if (hit.transform.tag == "PropObject"  && hit.collider != null && hit.collider.gameObject != null) {

                        StartCoroutine("ShowPropHitEffect", hit.collider.gameObject);
                    }
                
                    // Each avatar pellet adds its per-part damage; the hit position, normal and
                    // transform that are kept all belong to the last avatar hit.
                    if (hit.transform.tag == "AvatarCollider") {
                        AddBulletHole(hit, bulletHoleTargetType.AVATAR);
                        opponent = DuelManager.duelScene.GetOpponentForHit(hit);

                        lastHitNormal = hit.normal;
                        lastHitTransform = hit.transform;
                    
                        partColor = ConvertColliderNameToPartColor(hit.transform.name);

                        float baseDamage = CalculateOppDamageByPart((PLAYER_PART_COLOR)partColor);
                        // Stored in the opponent's local space and later packed by
                        // CalculateClientData.
                        currentHitPos = opponent.transform.InverseTransformPoint(hit.point);
                        hittedCount++;
                    
                        if (partColor == (int)PLAYER_PART_COLOR.HEAD) {
                            isHeadShot = true;
                            headDamage += baseDamage;
                        }
                        damage += baseDamage;
                    }
                
                    if (hit.transform.tag == "Skybox") {
                        AddBulletHole(hit, bulletHoleTargetType.SKYBOX);
                    } 
                
                    if (hit.transform.tag == "GeneralObject") {
                        AddBulletHole(hit, bulletHoleTargetType.BUILDINGS);
                    }
                }
            }
        }
        
        int clientData = CalculateClientData(hittedCount, currentHitPos);
        
        // Two or more avatar hits are reported as BODY, wherever they landed.
        if (hittedCount > 1) {
            partColor = (int)PLAYER_PART_COLOR.BODY;
        }
        
        // Apply Passive Item to Opp
        damage = ApplyPassiveItemToOpp(damage, headDamage, opponent);
        
        // Apply boosts
        damage = MultiplyDamage(damage);
        
        // Debug overrides replace the damage after boosts; almostKill leaves the opponent on
        // exactly 1 HP.
        if (oneHitKill) {
            damage = 9999f; 
        }
        else if (almostKill){
            damage = opponent.currentHp - 1;
        }
        else if (aimHead) {
            damage = CalculateOppDamageByPart(PLAYER_PART_COLOR.HEAD);
        }
        else if (aimBody) {
            damage = CalculateOppDamageByPart(PLAYER_PART_COLOR.BODY);
        }
        
        // The opponent's OnShot runs as a coroutine, and only for positive damage.
        if (damage > 0f){
            StartCoroutine(
                opponent.OnShot(
                    damage, currentHitPos, weapon.weaponDesc.Weapon_type,
                    (PLAYER_PART_COLOR)partColor, lastHitNormal, lastHitTransform
                )
            );
        }
        
        weapon.PlayShootSound();

        // A shot with no hit part and no damage plays the missed sound 0.3 s later.
        if (partColor == (int)PLAYER_PART_COLOR.NONE && damage == 0f) {
            Invoke("PlayMissedSound", .3f);
        }

        // Every live shot, hit or miss, reaches SendShootMessage, which applies the tutorial
        // cutoff.
        SendShootMessage(damage, isHeadShot, (PLAYER_PART_COLOR)partColor, clientData);
    }
    
    private void AddBulletHole(RaycastHit hit, bulletHoleTargetType type){
        // Each hole is instantiated fresh from Resources, turned to face along the surface normal
        // and parented to the hit transform so it moves with it; its lifetime depends on the type.
        GameObject bulletHole = Instantiate( Resources.Load("Duel/BulletHole")) as GameObject;
        bulletHole.name = "bulletHolePrefab";
        bulletHole.transform.position = hit.point;
        bulletHole.transform.forward = hit.normal;
        bulletHole.transform.parent = hit.transform;

        BulletHoleAutoDestructor autoDestructor = bulletHole.AddComponent<BulletHoleAutoDestructor>();

        switch(type){
            case bulletHoleTargetType.AVATAR:
                autoDestructor.life = 2f;           
            break;

            case bulletHoleTargetType.GROUND:
                // Ground holes lie flat with x at 270 and sit 0.1 above the hit point.
                bulletHole.transform.eulerAngles = 
                    new Vector3(270, bulletHole.transform.eulerAngles.y, bulletHole.transform.eulerAngles.z);
                bulletHole.transform.position += Vector3.up * 0.1f;
                if(bulletHole.transform.position.z > distanceCutoff){
                    bulletHole.transform.localScale *= scaleAmplifier;
                }
                autoDestructor.life = 3f;
            break;

            case bulletHoleTargetType.SKYBOX:
                // Sky holes are moved 2 units toward -z and scaled by 6.5.
                bulletHole.transform.position -= Vector3.forward * 2;
                bulletHole.transform.localScale *= skyScaleAmplifier;
                autoDestructor.life = 1f;
            break;

            case bulletHoleTargetType.BUILDINGS:
                autoDestructor.life = 3f;
            break;
        }
    }
    
    private void ShowTutorialMaskForDynamite() {
        // Highlights the item with the tutorial mask and starts its scaling, as long as the item
        // can still be applied.
        if (item && item.CanApply()) {
            TutorialMask.Instance.Show(
                item.gameObject, CameraRef,
                TutorialMask.PIVOT.CENTER, 210, 400, false,
                new Vector2(-30, 0)
            );
            item.StartScaling();
        }
    }
    
    public void StartLassoEffect(float time){
        // After a win, a lasso start resets the camera instead.
        if (interruptLasso) {
            Debug.LogWarning("Start lasso effect got interrupted");
            ForceToStopLassoEffect();
            return;
        }
        
        // Turns the lasso duration into a whole number of FlipEffect loops: speed × time /
        // LassoItem.speedFactor / clip length, rounded by Convert.ToInt32. With speed 1.6, a
        // speedFactor of 1 and a 0.8 s clip, 3 s gives 6 loops.
        flipTimes = System.Convert.ToInt32(animation["FlipEffect"].speed * time / LassoItem.speedFactor / animation["FlipEffect"].length);
        flipEffectPhase = FLIP_PHASE_TURN_OVER;
    }

    public void ForceToStopLassoEffect(){
        // Stops the clip, queues the roll back and snaps the rotation to the one recorded in
        // Start.
        animation.Stop("FlipEffect");
        flipEffectPhase = FLIP_PHASE_TURN_BACK;
        transformRef.eulerAngles = cameraOriginalRotation;
    }
    
    public void TryToStopDustEffect(){
        // Cancels dust effects still waiting on their delay.
        StopCoroutine("ShowDustEffect");
    }

    public void Zoom(float from, float to, float duration){
        // Applies the starting value to the main camera at once; UpdateZooming then moves toward
        // the target through SetCamera.
        currentFieldOfView = from;
        fromFieldOfView = from;
        camera.fieldOfView = currentFieldOfView;
        toFieldOfView = to;
        zoomDuration = duration;
        zoomElapsedTime = 0f;
        zooming = true;
    }
    
    public float OnWin() {
        // Returns the camWinning clip length so the caller can wait for it to finish.
        weapon.TriggerEnd();
        StopShakingCamera();
        
        if (weapon && weapon.gameObject) {            
            weapon.gameObject.SetActive(false);
        }

        if (item && item.gameObject) {
            item.gameObject.SetActive(false);
        }

        if (item is LassoItem && item != null) {
            (item as LassoItem).StopLassoOnOpponentKilled();
        }

        Debug.LogWarning("Force to stop lasso effect on player winning");
        // From here on, lasso callbacks abort the effect.
        interruptLasso = true;
        
        ResetCamera();
        return animationRef["camWinning"].length;
    }
    
    public float OnDie() {
        // Returns the Die clip length; setting isDying stops Update.
        StopShakingCamera();
        if (weapon != null) weapon.End();

        if (item) {
            item.End();
        }
        
        ResetCamera();
        // Plays on the component's own animation when animationRef is not set.
        if ((null != animationRef)) {
            animationRef.Play("Die");
        }
        else {
            animation.Play("Die");
        }
        isDying = true;
        return animationRef["Die"].length;
    }

    public void OnFlipTerminated(){
        // Called once per FlipEffect loop; after flipTimes loops the roll back starts, and the
        // counter resets for the next lasso.
        if (interruptLasso) {
            Debug.LogWarning("OnFlipTerminated got interrupted");
            ForceToStopLassoEffect();
            return;
        }
        
        if (++flipCounter == flipTimes) {
            animation.Stop("FlipEffect");
            flipEffectPhase = FLIP_PHASE_TURN_BACK;
            flipCounter = 0;
        }
    }
    
    public void OnDieAnimationTerminated(){
    }
	
	/// <summary>
	/// Called by EasyJoystick when finger doesn't touch the screen
	/// </summary>
	/// <param name="fingerPos">Finger position.</param>
	public void OnFingerUp(Vector2 fingerPos) { 
        // Releasing always ends the trigger first, even when the touch lands on the switch button.
        weapon.TriggerEnd();

        if (SwitchButtonIsAt(fingerPos)) {
            return;
        }
        if (DuelManager.duelScene.opponent.IsAlive() == false){
            return;
        }
        
        // A tap in the item area throws an active item (not false teeth, armor or bullets) when
        // not reloading and the item can apply; taps on passive items fall through to shooting.
        if (ItemIsAt(fingerPos) && weapon.state != WeaponState.reloading && item.CanApply() &&
                  !(item is FalseTeethItem) && !(item is ArmorItem) && !(item is BulletsItem))
        {
            // Heal items are used without the throw sound.
            if (!(item is HealItem)) {
                AudioController.PlaySoundClip(itemThrowingSound, AppController.instance.gameObject, true);
            }
            item.ApplyToOpponent();
            
            // In the Wildcat tutorial the tap resumes the duel paused by TestHasEverShot and logs
            // the tutorial step.
            if (TutorialUtils.IsWildcat) {
                item.StopScaling();
                TutorialMask.Instance.Hide();
                DuelManager.duelScene.Resume();
                LogSystem.LogTutorialStage((TutorialUtils.IsMissionWildcat ? 
                    LogSystem.TUTORIAL_STAGE.S_015 : LogSystem.TUTORIAL_STAGE.S_013), 
                                           LogSystem.TUTORIAL_SUBSTAGE.B_1, 
                                           LogSystem.TUTORIAL_ACTION.DYNAMITE_CLICK_1_3, 
                                           LogSystem.TUTORIAL_CLICK_TYPE.ITEM);
            }
        }
        else if (weapon.state != WeaponState.reloading) {
            // Otherwise releasing fires, unless the weapon is reloading.
            TryToShoot();
        }
    }	
	
	/// <summary>
	/// Called by EasyJoystick from "OnTouchStart" joystick member event
	/// </summary>
	/// <param name="fingerPos">Finger position.</param>
    public void OnFingerDown(Vector2 fingerPos) {

        if (SwitchButtonIsAt(fingerPos)) {
            return;
        }
        if (DuelManager.duelScene.opponent.IsAlive() == false){
            return;
        }

        // A press outside the item area, or on a passive item, readies the weapon: in fireEnd it
        // keeps continuous fire on through isDartle, and otherwise it calls Trigger unless
        // reloading.
        if (!ItemIsAt(fingerPos) || 
            (ItemIsAt(fingerPos) && ((item is FalseTeethItem) || (item is ArmorItem) || (item is BulletsItem)))) {
            if (weapon.state == WeaponState.fireEnd){
                weapon.isDartle = true;
            }else if(weapon.state != WeaponState.reloading){
                weapon.Trigger();
            }
        }
    }

    public void OnDrag(Vector2 delta) {
        // Editor aiming: 100 px of horizontal drag adds 0.5 to cursor x, which is 37.5° of yaw
        // before the 30° clamp.
        cameraCursor += delta * 0.005f;
    }

    public bool IsAlive(){ return currentHp > 0f; }
    
    private void UpdateFlipEffect(){
		// Only the two rolling phases need work each frame; FLIPPING is driven by the animation
		// and OnFlipTerminated.
		switch (flipEffectPhase) {
        case FLIP_PHASE_TURN_OVER:
            UpdateTurnOver(true);
            break;

        case FLIP_PHASE_TURN_BACK:
            UpdateTurnOver(false);
            break;
        }
    }

    private void UpdateTurnOver(bool dir){
        // Rolls at 540°/s, capped so the half-turn ends exactly at 180°: at 60 fps that is 9° a
        // frame over 20 frames.
        float delta_angle = Mathf.Min(Time.deltaTime * 540f, 180f - angleCounter);
        angleCounter += delta_angle;
        int sign = (dir) ? 1 : -1;
        transform.Rotate(Vector3.forward, delta_angle * sign);
        // When the half-turn is done, turning over moves on to FLIPPING and starts the clip, while
        // turning back ends the effect.
        if(angleCounter >= 180f){
            angleCounter = 0f;
            flipEffectPhase++;
            if(dir){
                animation.Play("FlipEffect");
                flipEffectPhase = FLIP_PHASE_FLIPPING;
            }else{
                flipEffectPhase = FLIP_PHASE_OFF;
            }
        }
    }

    private void AccTestsGUI(){
        float height = (float)(Screen.currentResolution.height / 800f);
        newWay = GUI.Toggle( new Rect(40, 200 * height, 1000, 100), newWay, "Edited" );
        gyroRatio = GUI.HorizontalSlider( new Rect(25, 250 * height, 500, 30), gyroRatio, 0f, 1f);
        GUI.Label(new Rect(5, 250 * height, 200, 30), "ratio: " + gyroRatio.ToString("f2"));
    }

    private Vector2 DetectAccelerometer() {
        // Low-pass filters the accelerometer into an aim cursor: x is the negated filtered x, and
        // y is the negated dot product of filtered (y, z) with balancedVectorNorm. A previous x of
        // 0.2 and a new x of 0.5 give 0.06 × 0.5 + 0.94 × 0.2 = 0.218.
        float x;
        float y;
        float z;
        Vector2 vector_norm = Vector2.zero;
        // This path also blends x toward the previous x plus the integrated gyro y rate.
        if (Settings.accelerometerPlusGyroControls && newWay) {
            Vector3 swayVec = Vector3.zero;
            float interval = 0f;
            
            try {
                foreach (var evnt in Input.accelerationEvents) {
                    swayVec += evnt.acceleration * evnt.deltaTime;
                    interval = evnt.deltaTime;
                }
                swayVec = swayVec / interval;
            }
            catch (UnityException) {
                swayVec = Input.acceleration;
            }
            
            // The absolute value of the previous y, clamped to [0, 1]; its square weights the gyro
            // estimate, so a previous y of -0.5 gives the gyro value 25% weight.
            float fade = Mathf.Clamp(Mathf.Abs(preAcceleration.y), 0f, 1f);
            if (preAcceleration == Vector3.zero) {
                preAcceleration = Input.acceleration;
                x = Input.acceleration.x;
                y = Input.acceleration.y;
                z = Input.acceleration.z;
            }else{
                x = Input.acceleration.x * LOW_PASS_FILTER_FACTOR_X + (1 - LOW_PASS_FILTER_FACTOR_X) * preAcceleration.x;
                y = Input.acceleration.y * LOW_PASS_FILTER_FACTOR_Y + (1 - LOW_PASS_FILTER_FACTOR_Y) * preAcceleration.y;
                z = Input.acceleration.z * LOW_PASS_FILTER_FACTOR_Z + (1 - LOW_PASS_FILTER_FACTOR_Z) * preAcceleration.z;
            }
            
            float interv = Input.gyro.updateInterval;
            // Falls back to frame time when the gyro reports no update interval.
            if (interv == 0f) {
                interv = Time.deltaTime;
            }
            float v = preAcceleration.x + Input.gyro.rotationRateUnbiased.y * interv * gyroRatio;
            x = Mathf.Lerp(x, v, fade * fade);
            
            preAcceleration.x = x;
            preAcceleration.y = y;
            preAcceleration.z = z;
            // (y, z) = (-0.707, -0.707) gives a cursor y of 0, and (0, -1) gives -0.707.
            vector_norm = new Vector2(-x, -Vector2.Dot(balancedVectorNorm, new Vector2(y, z)));
        }else{
            if (preAcceleration == Vector3.zero) {
                preAcceleration = Input.acceleration;
                x = Input.acceleration.x;
                y = Input.acceleration.y;
                z = Input.acceleration.z;
            }
            else {
                x = Input.acceleration.x * LOW_PASS_FILTER_FACTOR_X + (1 - LOW_PASS_FILTER_FACTOR_X) * preAcceleration.x;
                y = Input.acceleration.y * LOW_PASS_FILTER_FACTOR_Y + (1 - LOW_PASS_FILTER_FACTOR_Y) * preAcceleration.y;
                z = Input.acceleration.z * LOW_PASS_FILTER_FACTOR_Z + (1 - LOW_PASS_FILTER_FACTOR_Z) * preAcceleration.z;
            }
            preAcceleration.x = x;
            preAcceleration.y = y;
            preAcceleration.z = z;
            vector_norm = new Vector2(-x, -Vector2.Dot(balancedVectorNorm, new Vector2(y, z)));
        }
        return vector_norm;
    }
    
    private Vector3 CursorToRotation(Vector2 cursor) {
        // Normally pitch = flipAxis.y × (2 - clamp(y × 30, -40, range)) and yaw = flipAxis.x ×
        // clamp(x × 75, ±30). A cursor of (0.2, -0.5) with no inversion gives pitch 2 + 15 = 17°
        // and yaw 15°. While rolled over the roles swap, with cursor x driving pitch and cursor y
        // driving yaw.
        if (flipEffectPhase != FLIP_PHASE_OFF) {
            float horAngle = -Mathf.Clamp(cursor.y * TILT_ANGLE_VERTICAL, -40, TILT_ANGLE_RANGE_VERTICAL);
            float verAngle = Mathf.Clamp(cursor.x * TILT_ANGLE_HORIZONTAL, -TILT_ANGLE_RANGE_HORIZONTAL, TILT_ANGLE_RANGE_HORIZONTAL);
            return new Vector3(flipAxis.x * (2f - verAngle), flipAxis.y * horAngle, 0f);
        }else{
            // The vertical range narrows while the opponent carries a lasso mark.
            float tiltAngleRangeVertical = DuelManager.duelScene.opponent.lassoMark ? 
                TILT_ANGLE_RANGE_VERTICAL_WHEN_LASSO : TILT_ANGLE_RANGE_VERTICAL;
            float verAngle = Mathf.Clamp(cursor.y * TILT_ANGLE_VERTICAL, -40, tiltAngleRangeVertical);
            float horAngle = Mathf.Clamp(cursor.x * TILT_ANGLE_HORIZONTAL, -TILT_ANGLE_RANGE_HORIZONTAL, TILT_ANGLE_RANGE_HORIZONTAL);
            return new Vector3(flipAxis.y * (2f - verAngle), flipAxis.x * horAngle, 0f);
        }
    }
    
    private Ray CalculatePelletRay(Vector3 bullentCastPos){
        // Shifts the screen-point ray's origin to a random point in a disc of radius
        // Pellet_spread_radius / 100, spanned by two vectors perpendicular to the ray. The
        // direction is unchanged, so the pellets travel parallel.
        float radius = UnityEngine.Random.Range(0, weapon.weaponDesc.Pellet_spread_radius) / 100f;
        float angle = UnityEngine.Random.Range(0f, 2 * Mathf.PI);
        Vector3 diff = new Vector3(radius * Mathf.Sin(angle), radius * Mathf.Cos(angle), 0);
        Ray pelletCastRay = Camera.main.ScreenPointToRay(bullentCastPos);
        Vector3 offx = Vector3.Cross(pelletCastRay.direction, Vector3.up).normalized * diff.x;
        Vector3 offy = Vector3.Cross(pelletCastRay.direction, Vector3.left).normalized * diff.y;
        pelletCastRay.origin += offx + offy;
        return pelletCastRay;
    }
    
    private float CalculateOppDamageByPart(PLAYER_PART_COLOR hitPart) {
        // Per-pellet damage is the weapon's head or body damage divided by pellets per bullet, so
        // 90 head damage over 9 pellets is 10 per pellet. Limb parts count as body, and any other
        // part gives 0.
        if ((int)hitPart == (int)PLAYER_PART_COLOR.HEAD) {
            return (float)(weapon.weaponDesc.Damage_head_shoot / weapon.weaponDesc.Pellets_per_bullet);
        }
        else if ((int)hitPart == (int)PLAYER_PART_COLOR.BODY ||
                 (int)hitPart == (int)PLAYER_PART_COLOR.SCAPULA_L ||
                 (int)hitPart == (int)PLAYER_PART_COLOR.SCAPULA_R ||
                 (int)hitPart == (int)PLAYER_PART_COLOR.LEG_L ||
                 (int)hitPart == (int)PLAYER_PART_COLOR.LEG_R ||
                 (int)hitPart == (int)PLAYER_PART_COLOR.CALF_L ||
                 (int)hitPart == (int)PLAYER_PART_COLOR.CALF_R ||
                 (int)hitPart == (int)PLAYER_PART_COLOR.COXA_L ||
                 (int)hitPart == (int)PLAYER_PART_COLOR.COXA_R
                 ) {
            return (float)(weapon.weaponDesc.Damage_shoot / weapon.weaponDesc.Pellets_per_bullet);
        }
        return 0f;
    }
    
    private int ConvertColliderNameToPartColor(string hitName) {
        int partColor = (int)PLAYER_PART_COLOR.NONE;
        
        // Removes every "_M", so g_Head_M_collider matches g_Head_collider.
        hitName = hitName.Replace("_M", string.Empty);

        switch (hitName) {
			case "g_Head_collider" :
        	case "g_Hair_collider" :
            case "g_Neck_collider" :
                partColor = (int)PLAYER_PART_COLOR.HEAD; 
                break;
            
            // The root maps to COXA_R and the chest to COXA_L; unknown names stay NONE and
            // therefore deal 0 damage.
            case "g_Root_collider" :
                partColor = (int)PLAYER_PART_COLOR.COXA_R; 
                break;
            
            case "g_Chest_collider" :
                partColor = (int)PLAYER_PART_COLOR.COXA_L; 
                break;
            
            case "g_Scapula_L_collider" :
            case "g_Elbow_L_collider" :
            case "g_Shoulder_L_collider" :
                partColor = (int)PLAYER_PART_COLOR.SCAPULA_L; 
                break;
            
            case "g_Scapula_R_collider" :
            case "g_Elbow_R_collider" :
            case "g_Shoulder_R_collider" :
                partColor = (int)PLAYER_PART_COLOR.SCAPULA_R; 
                break;
            
            case "g_Hip_L_collider" :
            case "g_Knee_L_collider" :
            case "g_Ankle_L_collider" :
                partColor = (int)PLAYER_PART_COLOR.LEG_L; 
                break;
            
            case "g_Hip_R_collider" :
            case "g_Knee_R_collider" :
            case "g_Ankle_R_collider" :
                partColor = (int)PLAYER_PART_COLOR.LEG_R; 
                break;

            default:
                break;
        }
        return partColor;
    }
    
    private bool ItemIsAt(Vector2 position) {
        // Returns false when there is no item, so taps never reach a null item.
        if (item == null) {
            return false;
        }
        return itemRect.Contains(position);
    }
    
    private bool ItemIsExactlyAt(Vector2 position) {
        if (item == null) {
            return false;
        }
        
        Ray pRay = Camera.main.ScreenPointToRay(new Vector3(position.x, position.y, 0f));
        RaycastHit rayHit = new RaycastHit();
        return Physics.Raycast(pRay, out rayHit) && rayHit.transform.tag == "Item"; 
    }
    
    IEnumerator ShowDustEffect(Vector3 hitWorldPos) {
        float distance = (hitWorldPos - transformRef.position).magnitude;
        // Delays the dust by flight time plus 0.25 s: 80 units away waits 80 / 1600 + 0.25 = 0.3
        // s.
        float waitTime = distance / BULLET_SPEED + DUST_EFFECT_DELAY_BASE;
		
        yield return new WaitForSeconds(waitTime);
        Instantiate(DuelManager.duelScene.dustEffectPrefab, hitWorldPos, Quaternion.identity);
    }
   
    IEnumerator ShowCarHitEffect(Vector3 hitWorldPos) {
        float distance = (hitWorldPos - transformRef.position).magnitude;
        float waitTime = (distance / BULLET_SPEED) + DUST_EFFECT_DELAY_BASE;
		
        yield return new WaitForSeconds(waitTime);
        Instantiate(DuelManager.duelScene.carHitEffectPrefab, hitWorldPos, Quaternion.identity);
    }
	
	IEnumerator ShowGeneralHitEffect(Vector3 hitWorldPos) {
        float distance = (hitWorldPos - transformRef.position).magnitude;
        float waitTime = (distance / BULLET_SPEED) + DUST_EFFECT_DELAY_BASE;
		
        yield return new WaitForSeconds(waitTime);
        Instantiate(DuelManager.duelScene.generalHitEffectPrefab, hitWorldPos, Quaternion.identity);
    }
    
    IEnumerator ShowPropHitEffect(GameObject go) {
        // A null object ends at once; otherwise the distance is measured from the prop's local
        // position, and every child particle system plays after the delay.
        if (go == null) {
            yield break;
        }
        
        Vector3 hitWorldPos = go.transform.localPosition;
        float distance = (hitWorldPos - transformRef.position).magnitude;
        float waitTime = distance / BULLET_SPEED + DUST_EFFECT_DELAY_BASE;
		
        yield return new WaitForSeconds(waitTime);
        
        ParticleSystem[] particles = go.GetComponentsInChildren<ParticleSystem>();
        
		foreach (var particle in particles) {
			particle.Play();
		}
    }
    
    private bool SwitchButtonIsAt(Vector2 position) {
        // Converts the bottom-origin touch y to GUI's top-origin y before testing.
        position.y = Screen.height - position.y;
        return switchBtnRect.Contains(position);
    }
    
    private void ResetCamera() {
        zooming = false;
        zoomElapsedTime = 0f;
        SetCamera(defaultVerticalFOV);
    }

    // Make the whole system standarised based on one of the camera type
    // we chose for this game, set the FOV and make all the other camera types adjusted
    // to the same FOV value
    public void SetCamera(float FOV){
        // Gives both cameras the same field of view. The crosshair centre is the main camera's
        // viewport centre on the near plane, raised in world y by the returned ratio and projected
        // back to screen space.
        float w2h_ratio = Misc.StandarizeCameraWithConstantHorFOV(camera, FOV);
        Misc.StandarizeCameraWithConstantHorFOV(closeShotCamera, FOV);
        Vector3 world_pos = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, camera.nearClipPlane));
        DuelManager.duelScene.crosshairCenterPos = camera.WorldToScreenPoint(new Vector3(world_pos.x, world_pos.y + (float)w2h_ratio, world_pos.z));
        currentFieldOfView = FOV;
    }
    
    public void SetWeaponSilent(bool silent) {
        weapon.silent = silent;
    }
    
    public void Pause(){
        // Repeated calls do nothing. Pausing silences the weapon and, past the tutorial's reload
        // step, raises the reload threshold to -1.5 so tilting does not reload.
        if (paused) { return; }
        paused = true;
        SetWeaponSilent(true);
        if (TutorialUtils.IsBeforeReload) {
            return;
        }
        float tiltReload = NO_NEED_RELOAD_ANGLE;
        reloadAttitude = (tiltReload - BALANCED_ANGLE) / TILT_ANGLE_VERTICAL;

    }

    public void Resume(){
        // Restores the normal threshold of (31 - 45) / 30 ≈ -0.467 and unmutes the weapon.
        if (!paused) { return; }
        paused = false;
        SetWeaponSilent(false);
        if (TutorialUtils.IsBeforeReload) {
            return;
        }
        float tiltReload = RELOAD_ANGLE;
        reloadAttitude = (tiltReload - BALANCED_ANGLE) / TILT_ANGLE_VERTICAL;
    }
    
    public bool OnSpeedLoadExecute() {
        // Fills and reloads all bullets and hides the reload prompts; returns false when there is
        // no speed loader item.
        if (item && item is SpeedLoaderItem) {
            weapon.FillAllBullets();
            weapon.ReloadAllBullets();
            if(DuelManager.duelScene.gui != null){
                DuelManager.duelScene.gui.HideReloadPrompt();
                DuelManager.duelScene.gui.HideReloadInstruction();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Surface kinds for AddBulletHole, which sets the hole's lifetime and placement from them.
    /// </summary>
    public enum bulletHoleTargetType{
        SKYBOX,
        BUILDINGS,
        AVATAR,
        GROUND
    }
}
