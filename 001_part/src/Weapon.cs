/*
 * Base behaviour for a duel gun: it builds the gun object from a Gun description and keeps the
 * magazine count, fire timing, state and per-frame sway. CreateWeapon loads the prefab through
 * CreateWeaponObject, hangs it under the main camera, copies the description (whose setter parses
 * shake effects), creates the bullet HUD manager and tints "preset" guns. Start then resets ammo,
 * state, transition table and shot timer, and Update sways the gun against camera turns while
 * needLag holds. ToState moves between states through the transition table. Firing and reloading
 * hooks are empty here for subclasses to fill.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Weapon : HNBaseBehaviour
{
    // If the difference between the last frame and this frame is smaller than this threshold, then the weapon will not lag. 
    private const float LAG_THRESHOLD = 1;

    #region Public variables

    /// <summary>
    /// Filled by the weaponDesc setter from the decoded effects without their isHeadShot key; stays
    /// null until an effect of that kind is found.
    /// </summary>
    public Hashtable shakeEffectNonHead;
    public Hashtable shakeEffectHead;

    /// <summary>
    /// Set in CreateWeapon from the weapon type and appended to the bullet manager prefab name.
    /// </summary>
    public string bulletType;
    public string gunType;

    // realtime state
    public WeaponState state;
    // The revolver and the rifle name the states of WeaponUtils' transition table after the gun's steps.
    protected const WeaponState GunStateNormal = WeaponState.AIMING;
    protected const WeaponState GunStateFire = WeaponState.FIRING;
    protected const WeaponState GunStateReadyToLoad = WeaponState.AIMING_TO_RELOAD;
    protected const WeaponState GunStateReload = WeaponState.RELOAD;
    protected const WeaponState GunStateReloadSpin = WeaponState.RELOAD_ANIMATING;
    protected const WeaponState GunStateFinishLoad = WeaponState.RELOAD_TO_AIMING;
    protected const WeaponState GunStateGrip = WeaponState.HOLD;
    protected const WeaponState GunStateReady = WeaponState.RIFLE_FIRING;
    public PlayerController player;

    public AudioClip gunCockHammerSound;
    public AudioClip reloadStartSound;
    public AudioClip reloadFinishSound;
    public AudioClip reloadBulletSound;
    public AudioClip youFireFinalSound;
    public AudioClip youFireSound1;
    public AudioClip youFireSound2;
    public AudioClip youFireSound3;

    public Transform comicCameraTransform;

    public Crosshair crosshair;
    public Camera viewportCamera;
    public Transform cameraTransform;

    public bool isDartle;
    public bool reloadWithoutAddingBullet;

    /// <summary>
    /// Keyed by current state; each value is a Hashtable from allowed target state to an optional
    /// callback. Filled in Start and read by ToState.
    /// </summary>
    public Hashtable stateTransitions;

    public Texture gunTexture;

    /// <summary>
    /// Realtime of the last shot, compared with Shoot_interval by ReadyToShoot and
    /// DelayedPlayerTriggerSound.
    /// </summary>
    public float latestShootingTimestamp;

    /// <summary>
    /// When true, each Play*Sound method here returns without playing anything.
    /// </summary>
    public bool silent;

    #endregion

    #region Private variables

    private Gun _weaponDesc;
    /// <summary>
    /// The setter decodes Effects and sorts each Hashtable entry into head or non-head shake by its
    /// isHeadShot flag; a later entry of the same kind overwrites an earlier one, non-Hashtable
    /// entries are skipped, and a null decode leaves earlier shake effects in place.
    /// </summary>
    public Gun weaponDesc
    {
        get
        {
            return _weaponDesc;
        }
        set
        {
            _weaponDesc = value;
            ArrayList effects = MiniJSON.JsonDecodeFromBinary(_weaponDesc.Effects) as ArrayList;

            if(effects == null)
            {
                return;
            }

            foreach(object effect in effects)
            {
                Hashtable effectHash = effect as Hashtable;
                if(effectHash == null)
                {
                    continue;
                }

                // Unboxing requires every effect entry to carry a boolean isHeadShot; a missing
                // key throws here.
                if((bool)effectHash["isHeadShot"])
                {
                    // A shallow clone, so removing the flag key leaves the decoded entry itself
                    // unchanged.
                    shakeEffectHead = (Hashtable)effectHash.Clone();
                    shakeEffectHead.Remove("isHeadShot");
                }
                else
                {
                    // set default shake effect
                    shakeEffectNonHead = (Hashtable)effectHash.Clone();
                    shakeEffectNonHead.Remove("isHeadShot");
                }
            }
        }
    }

    private bool _isSpeedLoading;
    public bool isSpeedLoading
    {
        get
        {
            return _isSpeedLoading;
        }
    }

    /// <summary>
    /// Magazine size from Bullet_count; currentBulletNumber counts down from it in ConsumeOneBullet
    /// and is refilled by ReloadAllBullets.
    /// </summary>
    public int bulletCount;
    public int currentBulletNumber;

    public BaseReloadIndicatorManager reloadIndicatorManager;

    public GUIScript guiScript;
    public BaseBulletManager bulletManager;

    /// <summary>
    /// Which of the three fire clips played last. PlayShootSound always picks one of the other two,
    /// so no clip plays twice in a row; 0 acts like 1, and any value outside 0 to 3 plays nothing.
    /// </summary>
    public int lastRandomSound = 1;
    /// <summary>
    /// degrees is both the sway limit and the divisor for yaw changes; lagSpeed is how fast the
    /// sway eases back. Both change only through ChangeLagParas.
    /// </summary>
    private float degrees = 2.4f;
    private float lagSpeed = 3.8f;

    /// <summary>
    /// lastAngle is the camera yaw seen by the previous Update; mAngle is the current sway in
    /// degrees, subtracted from the starting local yaw.
    /// </summary>
    private float lastAngle;
    private float mAngle;

    /// <summary>
    /// Captured once in Start as the rest pose that sway and ResetLag return to.
    /// </summary>
    private Vector3 initLocalRotation;
    private float initLocalRotationY;

    #endregion

    public virtual void OnDestroy()
    {
        guiScript = null;
        bulletManager = null;

        gunCockHammerSound = null;
        reloadStartSound = null;
        reloadFinishSound = null;
        reloadBulletSound = null;
        youFireFinalSound = null;
        youFireSound1 = null;
        youFireSound2 = null;
        youFireSound3 = null;

        gunTexture = null;
    }

    public WeaponState GetStartState()
    {
        return WeaponState.READY;
    }

    public void StartSpeedLoading()
    {
        _isSpeedLoading = true;
    }

    /// <summary>
    /// Returns false and leaves state unchanged when there is no table, no row for the current
    /// state, or no entry for target. A listed target without a callback always succeeds; otherwise
    /// the callback's result decides.
    /// </summary>
    public bool ToState(WeaponState target)
    {
        bool result = false;

        // test if we have transition data for current state
        if(null != stateTransitions && stateTransitions.Contains(state))
        {
            Hashtable movements = stateTransitions[state] as Hashtable;

            // test if we can move to target state
            if(movements.Contains(target))
            {
                result = true;

                WeaponUtils.StateTranstionCallback callback = movements[target] as WeaponUtils.StateTranstionCallback;
                if(null != callback)
                {
                    result = callback();
                }

                if(result)
                {
                    state = target;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns null when the prefab is missing. The description, bullet count, name and bullet type
    /// must all be set before the weapon's Start runs, which reads them.
    /// </summary>
    public static Weapon CreateWeapon(Gun weaponDesc)
    {
        WEAPON_TYPE weapon_type = weaponDesc.Weapon_type;
        string weaponName = WeaponUtils.GetWeaponNameBySlug(weaponDesc.Slug);

        GameObject weaponObject = CreateWeaponObject(weaponDesc.Slug);
        if(weaponObject == null)
        {
            return null;
        }

        // The weapon's parent is the WeaponAttach object from CreateWeaponObject; putting that
        // under the main camera makes the gun follow the view.
        weaponObject.transform.parent.transform.parent = Camera.mainCamera.transform;
        Weapon weaponInstance = weaponObject.GetComponent<Weapon>();
        // Assigning the property runs the setter, which fills the two shake tables.
        weaponInstance.weaponDesc = weaponDesc;
        weaponInstance.bulletCount = weaponDesc.Bullet_count;
        weaponInstance.gunType = weaponName;
        weaponInstance.bulletType = WeaponUtils.GetBulletType(weapon_type);

        // A missing prefab only logs a warning and leaves bulletManager null.
        GameObject bulletManager = Resources.Load(WeaponUtils.DUEL_WEAPON_RESOURCES_FLODER + "BulletManager" + weaponInstance.bulletType) as GameObject;
        if(null == bulletManager)
        {
            HNDebug.LogWarning("Can not find bulletManager prefab for " + weaponName);
        }
        else
        {
            GameObject bmObj = Instantiate(bulletManager) as GameObject;
            bmObj.transform.parent = DuelManager.duelScene.gui.topAnchor.transform;
            // Placed relative to the GUI top anchor at unit scale.
            bmObj.transform.localPosition = new Vector3(-95f, -45, 0f);
            bmObj.transform.localScale = Vector3.one;
            weaponInstance.bulletManager = bmObj.GetComponent<BaseBulletManager>();
        }

        string slug = weaponDesc.Slug;
        // The colour is looked up with dashes turned to underscores, then the slug is cut after
        // the first dash, so "preset-revolver" becomes "revolver"; with no dash IndexOf gives -1
        // and the whole slug is kept.
        if(slug.StartsWith("preset"))
        {
            StoreClothsColor col = UserContext.storeInfo.getClothColor(Misc.DashToUnderscore(slug));
            slug = slug.Substring(slug.IndexOf('-') + 1);

            Material mat = new Material(Shader.Find("Toon/Basic-RGB-Masked-Tint"));

            foreach(Renderer r in weaponInstance.gameObject.GetComponentsInChildren<Renderer>())
            {
                // Bullet and shell renderers keep their own materials.
                if(!r.gameObject.name.ToLower().Contains("bullet") && !r.gameObject.name.ToLower().Contains("shell"))
                {
                    r.material = mat;
                    r.material.SetColor("_Color", col.mainColor);
                    r.material.SetColor("_MaskedTintR", col.MaskR);
                    r.material.SetColor("_MaskedTintG", col.MaskG);
                    r.material.SetColor("_MaskedTintB", col.MaskB);
                    r.material.SetTexture("_ToonShade", WeaponUtils.gunCubeMap);
                }
            }
        }

        {
            // For preset guns the texture is found under the trimmed slug; Start applies it
            // through ConfigMaterial.
            weaponInstance.gunTexture = WeaponUtils.GetGunTexture(slug);
        }
        return weaponInstance;
    }
    /// <summary>
    /// Does nothing unless the player's secondary item is a bullets item; otherwise it renames the
    /// HUD bullet sprite and binds the item's bullet texture under this transform when one exists.
    /// </summary>
    public void UpdateBulletTexture()
    {
        string weaponName = weaponDesc.Slug;
        string bulletsItem = DuelContext.instance.myData.Secondary_item.Slug;

        if(!GameUtils.IsBulletsItem(bulletsItem))
            return;

        bulletManager.bulletSpriteName = WeaponUtils.BulletsItemName(bulletsItem, weaponName);

        Texture bulletTex = WeaponUtils.GetBulletsTextureForItem(weaponName, bulletsItem);
        if(bulletTex)
        {
            WeaponUtils.BindBulletTexture(bulletTex, transform);
        }
    }
    /// <summary>
    /// Loads folder + name + "Prefab", so the slug must map to an existing resource name; otherwise
    /// it warns and returns null.
    /// </summary>
    public static GameObject CreateWeaponObject(string weaponSlug)
    {
        string weaponName = WeaponUtils.GetWeaponNameBySlug(weaponSlug);

        {
            GameObject prefab = Resources.Load(WeaponUtils.DUEL_WEAPON_RESOURCES_FLODER + weaponName + "Prefab") as GameObject;
            if(prefab == null)
            {
                HNDebug.LogWarning("Can not find Weapon prefab for " + weaponName);
                return null;
            }

            GameObject weaponObject = Instantiate(prefab) as GameObject;

            // The attach object copies the gun's world position and scale. After reparenting, the
            // gun's local position is zero, and a unit local scale keeps its original world size.
            // Update's localPosition writes are therefore relative to this spawn point.
            GameObject go = new GameObject("WeaponAttach");
            go.transform.position = weaponObject.transform.position;
            go.transform.localScale = weaponObject.transform.localScale;

            weaponObject.transform.parent = go.transform;
            weaponObject.transform.localScale = new Vector3(1, 1, 1);

            // For themer weapon
            if(weaponSlug.StartsWith("preset"))
            {
                StoreClothsColor col = UserContext.storeInfo.getClothColor(Misc.DashToUnderscore(weaponSlug));
                weaponSlug = weaponSlug.Substring(weaponSlug.IndexOf('-') + 1);

                Material mat = new Material(Shader.Find("Toon/Basic-RGB-Masked-Tint"));

                foreach(Renderer r in weaponObject.GetComponentsInChildren<Renderer>())
                {
                    if(!r.gameObject.name.ToLower().Contains("bullet") && !r.gameObject.name.ToLower().Contains("shell"))
                    {
                        r.material = mat;
                        r.material.SetColor("_Color", col.mainColor);
                        r.material.SetColor("_MaskedTintR", col.MaskR);
                        r.material.SetColor("_MaskedTintG", col.MaskG);
                        r.material.SetColor("_MaskedTintB", col.MaskB);
                        r.material.SetTexture("_ToonShade", WeaponUtils.gunCubeMap);
                    }
                }
            }

            // Presets use the slug trimmed above, so the texture lookup uses the base gun's name.
            Texture gunTexture = WeaponUtils.GetGunTexture(weaponSlug);

            //using this flow remeber that we have to NOT set the bullet object and the shell object. They are with the same mesh, but different texture.
            foreach(Renderer r in weaponObject.GetComponentsInChildren<Renderer>())
            {
                if(!r.gameObject.name.ToLower().Contains("bullet") && !r.gameObject.name.ToLower().Contains("shell"))
                {
                    // For presets this sets the texture on the tint material assigned just above.
                    r.material.SetTexture("_MainTex", gunTexture);
                }
            }

            return weaponObject;
        }
    }

    /// <summary>
    /// Removes the bullet HUD and ends the reload indicator manager before the base cleanup.
    /// </summary>
    public override void End()
    {
        if(bulletManager)
        {
            Destroy(bulletManager.gameObject);
        }

        if(reloadIndicatorManager)
        {
            reloadIndicatorManager.End();
        }

        base.End();
    }

    #region virtual classes, may be overridden in inherted weapon classes

    /// <summary>
    /// CacheReferences runs before anything else. The magazine starts full, the state is READY and
    /// the transition table is rebuilt, so a restart discards earlier transitions.
    /// </summary>
    public virtual void Start()
    {
        _isSpeedLoading = false;
        CacheReferences();

        guiScript = DuelManager.duelScene.gui;
        crosshair = guiScript.crosshair;

        currentBulletNumber = bulletCount;
        state = GetStartState();
        reloadWithoutAddingBullet = false;

        viewportCamera = Camera.mainCamera;
        cameraTransform = viewportCamera.transform;

        lastAngle = cameraTransform.eulerAngles.y;
        initLocalRotation = transform.localRotation.eulerAngles;
        initLocalRotationY = initLocalRotation.y;
        mAngle = 0;

        stateTransitions = WeaponUtils.GetDefaultStateTransitions();

        WeaponUtils.ConfigMaterial(gunTexture, WeaponUtils.gunCubeMap, transform);

        //Time.realtimeSinceStartup is the realtime since the beginning of the game
        //if not initialized like this, you can shoot right at the begining of the game
        latestShootingTimestamp = Time.realtimeSinceStartup - (float)weaponDesc.Shoot_interval;
    }

    /// <summary>
    /// Sway trace with degrees 2.4: a 6° camera turn adds 6/2.4 = 2.5, which is clamped to 2.4.
    /// Easing at lagSpeed 3.8 over a 0.016 s frame then gives about 2.25. The gun's local yaw
    /// becomes the start yaw minus that value, so it trails the turn and settles back. Turns under
    /// LAG_THRESHOLD add nothing, and lastAngle is still updated, so they do not build up.
    /// </summary>
    public virtual void Update()
    {
        if(needLag())
        {
            float diffAngle = Mathf.DeltaAngle(lastAngle, cameraTransform.eulerAngles.y);

            if(Mathf.Abs(diffAngle) >= LAG_THRESHOLD)
            {
                mAngle += diffAngle / degrees;
            }

            mAngle = Mathf.Clamp(mAngle, -degrees, degrees);
            mAngle = Mathf.Lerp(mAngle, 0, lagSpeed * Time.deltaTime);

            // Snaps tiny residues to zero so the lerp does not creep forever.
            if(Mathf.Abs(mAngle) < 0.001f)
            {
                mAngle = 0;
            }

            Vector3 gang = GetGangsetRotation();
            transform.localRotation = Quaternion.Euler(initLocalRotation.x + gang.x, initLocalRotationY - mAngle + gang.y, initLocalRotation.z + gang.z);
        }

        // Position is touched only when a subclass returns a nonzero offset; it is then applied in
        // READY or EMPTY_AGAIN and reset to the attach origin in other states.
        if(GetGangsetOffset() != Vector3.zero)
        {
            if(NeedGangsterOffet())
            {
                transform.localPosition = GetGangsetOffset();
            }
            else
            {
                transform.localPosition = Vector3.zero;
            }
        }

        // remember last angle
        lastAngle = cameraTransform.eulerAngles.y;
    }

    /// <summary>
    /// Both hooks return zero here, leaving position and rotation to the sway alone.
    /// </summary>
    virtual protected Vector3 GetGangsetOffset()
    {
        return Vector3.zero;
    }

    virtual protected Vector3 GetGangsetRotation()
    {
        return Vector3.zero;
    }

    //by default only in ready mode, we need the offset
    //yes you may argue the weapon is lower even during shooting and
    //reloading, but it scares me. I am a coward.
    private bool NeedGangsterOffet()
    {
        if(state == WeaponState.READY || state == WeaponState.EMPTY_AGAIN)
            return true;

        return false;
    }

    //by default only in ready mode we need the lag effect
    public virtual bool needLag()
    {
        return state == WeaponState.READY;
    }

    /// <summary>
    /// Also called by ChangeLagParas, so new sway settings start from the rest pose.
    /// </summary>
    public virtual void ResetLag()
    {
        lastAngle = cameraTransform.eulerAngles.y;
        mAngle = 0;
        transform.localRotation = Quaternion.Euler(initLocalRotation.x, initLocalRotationY, initLocalRotation.z);
    }

    public virtual void ChangeLagParas(float newDegrees, float newLagSpeed)
    {
        degrees = newDegrees;
        lagSpeed = newLagSpeed; // higher the value, more "earlier" will the recoiled gun go back, fewer shaking
        ResetLag();
    }

    public virtual void InitBulletHUD()
    {
        bulletManager.InitBulletHUD(bulletCount);
    }

    /// <summary>
    /// Needs both READY state and a full interval since the last shot. With a 0.5 s interval and a
    /// shot at 9.5 s, 10.0 s passes and 9.9 s fails. Start's timestamp makes the first shot pass at
    /// once.
    /// </summary>
    public virtual bool ReadyToShoot()
    {
        return (Time.realtimeSinceStartup - latestShootingTimestamp >= weaponDesc.Shoot_interval && state == WeaponState.READY);
    }

    /// <summary>
    /// Empty here, like the other fire, trigger, reload and fill hooks; subclasses supply the
    /// behaviour.
    /// </summary>
    public virtual void Shoot()
    {
    }

    public virtual void DryShoot()
    {
    }

    public virtual void Trigger()
    {
    }

    //player pull the trigger
    public virtual void TriggerEnd()
    {
    }

    public virtual void PlayerTriggerSound()
    {
        if(silent)
            return;

        // Unlike the other sounds, this one plays on the weapon's own object.
        AudioController.PlaySoundClip(gunCockHammerSound, gameObject, true);
    }

    //player long pressed the gun, begin to reload
    public virtual void ReloadBegin()
    {
    }

    public virtual void PlayReloadBeginSound()
    {
        if(silent)
            return;

        AudioController.PlaySoundClip(reloadStartSound, AppController.instance.gameObject, true);
    }

    //player release the gun, reload finish
    public virtual void ReloadEnd()
    {
    }

    public virtual void PlayReloadEndSound()
    {
        if(silent)
            return;

        AudioController.PlaySoundClip(reloadFinishSound, AppController.instance.gameObject, true);
    }

    // Reload (add) one bullet.
    public virtual void ReloadOneBullet()
    {
    }

    /// <summary>
    /// Also ends a speed load begun by StartSpeedLoading.
    /// </summary>
    public virtual void ReloadAllBullets()
    {
        bulletManager.AddAllBullets();
        currentBulletNumber = bulletCount;
        guiScript.HideReloadInstruction();
        _isSpeedLoading = false;
    }

    /// <summary>
    /// Decrements first, so the HUD gets the slot just emptied: from 6 bullets, index 5. There is
    /// no lower bound, so repeated calls go below zero and show the prompt each time.
    /// </summary>
    public virtual void ConsumeOneBullet()
    {
        currentBulletNumber--;
        bulletManager.RemoveOneBullet(currentBulletNumber);

        if(currentBulletNumber <= 0)
        {
            guiScript.ShowReloadPrompt();
        }
    }

    // Bullet index starts from 0
    public virtual void FillBullet(int index)
    {
    }

    public virtual void FillAllBullets()
    {
    }

    public virtual void ForceSetBulletNumber(int number)
    {
    }

    public virtual void PlayFillBulletSound()
    {
        if(silent)
            return;

        AudioController.PlaySoundClip(reloadBulletSound, AppController.instance.gameObject, true);
    }

    public virtual void PlayShootSound()
    {
        if(silent)
            return;

        // rn < 0.5 takes the first option of each pair, so each choice is about even.
        float rn = Random.value;
        if(lastRandomSound == 1 || lastRandomSound == 0)
        {
            if(rn < 0.5)
            {
                AudioController.PlaySoundClip(youFireSound2, AppController.instance.gameObject, true);
                lastRandomSound = 2;
            }
            else
            {
                AudioController.PlaySoundClip(youFireSound3, AppController.instance.gameObject, true);
                lastRandomSound = 3;
            }
        }
        else if(lastRandomSound == 2)
        {
            if(rn < 0.5)
            {
                AudioController.PlaySoundClip(youFireSound1, AppController.instance.gameObject, true);
                lastRandomSound = 1;
            }
            else
            {
                AudioController.PlaySoundClip(youFireSound3, AppController.instance.gameObject, true);
                lastRandomSound = 3;
            }
        }
        else if(lastRandomSound == 3)
        {
            if(rn < 0.5)
            {
                AudioController.PlaySoundClip(youFireSound2, AppController.instance.gameObject, true);
                lastRandomSound = 2;
            }
            else
            {
                AudioController.PlaySoundClip(youFireSound1, AppController.instance.gameObject, true);
                lastRandomSound = 1;
            }
        }
    }

    /// <summary>
    /// Without a crosshair, aims at the screen centre using integer division: a 1024 by 768 camera
    /// gives (512, 384, 0).
    /// </summary>
    public virtual Vector3 BulletCastPos()
    {
        if(crosshair == null)
        {
            return new Vector3(Camera.main.pixelWidth / 2, Camera.main.pixelHeight / 2, 0);
        }
        return crosshair.GetTheCenterPos();
    }

    /// <summary>
    /// When the shot is not ready, the sound is scheduled for the rest of the interval: with a 1 s
    /// interval and 0.3 s since the last shot, it plays 0.7 s later. Invoke by name still reaches
    /// overrides of PlayerTriggerSound.
    /// </summary>
    public void DelayedPlayerTriggerSound()
    {
        if(ReadyToShoot())
        {
            PlayerTriggerSound();
        }
        else
        {
            Invoke("PlayerTriggerSound", (float)weaponDesc.Shoot_interval - (Time.realtimeSinceStartup - latestShootingTimestamp));
        }
    }

    public void UnregisterReloadFingerGestures()
    {
        reloadIndicatorManager.UnregisterFingerGestures();
    }

    public virtual void PlayComicShootAnimation(float time)
    {
    }

    public virtual void ApplyCityBoosts(List<CityItemDesc> myCityBoosts, List<CityItemDesc> oppoCityBoosts)
    {
    }
    #endregion
}
