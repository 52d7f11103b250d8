/*
 * Fires automatically. Trigger starts ShootInternal on a 10 ms InvokeRepeating, which fires
 * whenever Shoot_interval has passed and ammo remains; TriggerEnd or an empty magazine stops it.
 * Each shot multiplies crosshairSizeModifier by expandSpeed. Update shrinks that modifier after
 * firing stops, clamps it, and writes it to the crosshair width and
 * weaponDesc.Pellet_spread_radius. Reloading runs through coroutines timed to sped-up clips, and
 * ReloadOneBullet adds rounds one at a time, blocked by isReloading until each round's clip ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class WeaponUzi : Weapon
{
    public float ReloadRotationTime = 0.05f;

    public static string AnimationFire = "UziShoot";
    public static string AnimationDryFire = "UziShoot";
    public static string AnimationReloadBegin = "UziReady";
    public static string AnimationReloadEnd = "UziFinishReload";
    /// <summary>
    /// Indexed by loaded count minus one and capped at the last entry, e.g. 1 round gives index 0
    /// and 5 rounds give index 2.
    /// </summary>
    public static string[] AnimationReloadBullets = new string[3] { "UziReload1", "UziReload2", "UziReload3" };
    public static string[] AnimationBullets = new string[3] { "UziBullet1", "UziBullet2", "UziBullet3" };
    private static readonly float GUN_FIRE_EFFECT_LENGHT = 2f;
    public static float angle = 45f;

    public GameObject gunFireSample;
    public Transform gunFirePosition;

    public AudioClip bulletShellFallSound;

    private bool isReloading = false;

    private Animation gunAnimation;
    private Transform[] bulletArr;
    private float animationReloadBeginLength;
    private float animationReloadEndLength;
    private bool didDryShoot;
    private bool firing;

    /// <summary>
    /// The spread radius as read at Start. Update overwrites weaponDesc.Pellet_spread_radius every
    /// frame, so the base value is kept here.
    /// </summary>
    private float basePelletRadius;
    /// <summary>
    /// Playback speed of the per-round reload clips, equal to additionalReloadSpeedUp *
    /// Bullet_count / 7.423, e.g. 30 rounds with factor 1 give about 4.04.
    /// </summary>
    private float reloadSpeedUp = 1;
    private float additionalReloadSpeedUp = 1.0f;

    /// <summary>
    /// Crosshair width is 0.16 times a modifier clamped to [1, 2.5]. The modifier grows ×1.15 per
    /// shot and shrinks by 5 per second, e.g. three shots give about 1.52 and a width of about
    /// 0.243.
    /// </summary>
    private float baseCrosshairSize = 0.16f;
    private float crosshairSizeModifier = 1.0f;
    private float maxExpand = 2.5f;
    private float expandSpeed = 1.15f;
    private float shrinkSpeed = 5.0f;

    public override void Start()
    {
        base.Start();

        basePelletRadius = weaponDesc.Pellet_spread_radius;
        gunAnimation = animation;

        // The begin and end clips play at speed 50, so each wait is the clip length / 50, e.g.
        // 0.02 s for a 1 s clip.
        this.animationReloadBeginLength = gunAnimation[AnimationReloadBegin].clip.length / 50;
        gunAnimation[AnimationReloadBegin].speed = 50;

        this.animationReloadEndLength = gunAnimation[AnimationReloadEnd].clip.length / 50;
        gunAnimation[AnimationReloadEnd].speed = 50;

        this.reloadSpeedUp = additionalReloadSpeedUp * weaponDesc.Bullet_count / 7.423f;
        foreach (string animName in AnimationReloadBullets)
        {
            gunAnimation[animName].speed = reloadSpeedUp;
        }

        List<Transform> boltArrLetter = new List<Transform>();
        // The magazine starts full.
        currentBulletNumber = bulletCount;
        bulletArr = boltArrLetter.ToArray();

        // Gives Update's shrink check a reference time before the first shot.
        this.latestShootingTimestamp = Time.realtimeSinceStartup;
    }

    public override void OnDestroy()
    {
        gunFireSample = null;

        base.OnDestroy();
    }

    public override void Trigger()
    {
        if (this.state != WeaponState.WeaponStateNormal)
            return;
        if ((bool)gunAnimation)
        {
            // Stopping first cancels any repeat still running before a new one starts. The 10 ms
            // repeat only polls; Shoot_interval sets the real rate.
            DelayedPlayerTriggerSound();
            StopInternalShooting();

            if (currentBulletNumber > 0)
                InvokeRepeating("ShootInternal", 0.01f, 0.01f);
            else
                StopInternalShooting();
        }
    }

    /// <summary>
    /// True when real time since the last shot is at least Shoot_interval × ratio; Update passes 2.
    /// </summary>
    private bool TimeReadyToShoot(float ratio = 1.0f)
    {
        return (Time.realtimeSinceStartup - latestShootingTimestamp >= weaponDesc.Shoot_interval * ratio);
    }

    public override bool ReadyToShoot()
    {
        // Also needs firing, which only ShootInternal sets.
        return TimeReadyToShoot(1.0f) && firing;
    }

    public override void Shoot()
    {
        
    }
    
    public override void TriggerEnd()
    {
        StopInternalShooting();
    }

    void ShootInternal()
    {
        // Fire state means the previous shot's OnFiringEnded has not run yet, so this tick is
        // skipped.
        if (this.state == WeaponState.WeaponStateFire)
            return;

        if (!TimeReadyToShoot(1.0f))
            return;

        if (currentBulletNumber > 0)
        {
            firing = true;

            player.TryToShoot();

            if (!this.ToState(WeaponState.WeaponStateFire))
                return;
            
            latestShootingTimestamp = Time.realtimeSinceStartup;
            this.guiScript.ShakeCrosshair("Uzi", false);

            ConsumeOneBullet();

            gunAnimation.Play(AnimationFire);
            // Sped up only when the clip is longer than the interval, e.g. a 0.3 s clip with a 0.1
            // s interval plays at speed 3.
            if (gunAnimation[AnimationFire].length > weaponDesc.Shoot_interval)
            {
                gunAnimation[AnimationFire].speed = gunAnimation[AnimationFire].length / (float)weaponDesc.Shoot_interval;
            }

            float delay = (float)weaponDesc.Shoot_interval;

            // Without pellet spread, the crosshair is moved within its current width over one
            // interval instead.
            if (basePelletRadius == 0)
            {
                crosshair.MoveToRandomPosition(crosshair.crosshairWidth, delay);
            }
            // Returns to normal one interval later so the next poll can fire.
            Invoke("OnFiringEnded", delay);

            // Increase crosshair radius.
            crosshairSizeModifier *= expandSpeed;

            this.PlayFireParticle();

            this.player.ShootEffect(5f, 0.05f);
        }
        else
        {
            StopInternalShooting();
        }
    }
    
    
    public override void Update()
    {
        base.Update();
        
        float oldExpand = crosshairSizeModifier;
        // Shrink crosshair on its own if enough time has passed since the last shot.
        if (!firing && TimeReadyToShoot(2))
        {
            crosshairSizeModifier -= (Time.deltaTime) * this.shrinkSpeed;
        }
        
        // The crosshair gets a new random position on every frame the modifier drops.
        if (oldExpand > crosshairSizeModifier) {
            crosshair.MoveToRandomPosition(0, 1);
        }
        
        crosshairSizeModifier = Mathf.Clamp(crosshairSizeModifier, 1f, maxExpand);
        crosshair.crosshairWidth = baseCrosshairSize * crosshairSizeModifier;
        // The cast truncates, e.g. base 10 × 1.52 gives 15.
        weaponDesc.Pellet_spread_radius = (int) (basePelletRadius * crosshairSizeModifier);
    }

    private void StopInternalShooting()
    {
        firing = false;
        CancelInvoke("ShootInternal");
        // A pending OnFiringEnded still runs later and requests normal again.
        ToState(WeaponState.WeaponStateNormal);
    }

    //fire effect
    public void PlayFireParticle()
    {
        // Spawned unparented at gunFirePosition with the weapon's rotation. The prefab needs a
        // child named "Fire".
        GameObject fireParticle = Instantiate(gunFireSample,
                                              this.gunFirePosition.position,
                                              this.transform.rotation) as GameObject;
        BaseOneShotEffect fireEffectScript = fireParticle.transform.Find("Fire").GetComponent<BaseOneShotEffect>();
        fireEffectScript.PlayEffect(GUN_FIRE_EFFECT_LENGHT);
    }

    public override void DryShoot()
    {
        if (!ToState(WeaponState.WeaponStateFire))
            return;

        gunAnimation.Play(AnimationDryFire);
        float currentDryFireAnimationLength = gunAnimation[AnimationDryFire].length;
        Invoke("OnFiringEnded", currentDryFireAnimationLength);
    }

    public override void ReloadBegin()
    {
        UnityEngine.Debug.Log("ReloadBegin " + state);
        if (!ToState(WeaponState.WeaponStateReload))
            return;

        this.ResetLag();

        crosshair.stopPostRender = true;

        gunAnimation.Play(AnimationReloadBegin);
        PlayReloadBeginSound();

        // The coroutine waits for the speed-50 begin clip instead of using Invoke.
        StartCoroutine(OnReloadBeginAnimEnd());
    }

    public override void ReloadEnd()
    {
        if (!ToState(WeaponState.WeaponStateReloadEnd))
            return;

        reloadIndicatorManager.RemoveIndicators();

        gunAnimation.Play(AnimationReloadEnd);
        PlayReloadEndSound();

        StartCoroutine(OnReloadEndAnimEnd());
    }

    public void OnFiringEnded()
    {
        ToState(WeaponState.WeaponStateNormal);
    }

    public IEnumerator OnReloadBeginAnimEnd()
    {
        yield return new WaitForSeconds(animationReloadBeginLength);
        if (!ToState(WeaponState.WeaponStateReloadBulletFill))
        {
            // If the transition is refused, the exception ends the coroutine and none of the
            // reload UI below is shown.
            throw new UnityException("Gun " + weaponDesc + " is unable to go to GunStateReload; in state " + state + ", expected " + WeaponState.WeaponStateReload);
        }

        // Waits one frame, so the state is checked again below.
        yield return 0;

        if (currentBulletNumber > 0 && currentBulletNumber <= bulletCount)
        {
            // Poses the gun for the rounds already loaded, with the index capped at the last clip;
            // with no rounds no clip plays.
            gunAnimation.Play(AnimationBullets[Mathf.Min(currentBulletNumber - 1, AnimationBullets.Length - 1)]);
        }

        if (this.state == WeaponState.WeaponStateReloadBulletFill)
        {
            guiScript.HideReloadPrompt();
            if (reloadWithoutAddingBullet)
                guiScript.ShowReloadInstruction();
            if (currentBulletNumber < bulletCount)
                reloadIndicatorManager.CreateIndicators();
            reloadWithoutAddingBullet = true;
        }
    }

    public IEnumerator OnReloadEndAnimEnd()
    {
        yield return new WaitForSeconds(animationReloadEndLength);
        if (!ToState(WeaponState.WeaponStateNormal))
            yield break;

        crosshair.stopPostRender = false;

        // An empty gun shows the reload prompt again once the reload closes.
        if (currentBulletNumber == 0)
            guiScript.ShowReloadPrompt();
        guiScript.HideReloadInstruction();
    }

    public void RevolverReloadSpin(int spinDirection)
    {
        if (!ToState(WeaponState.WeaponStateReloadBullet))
            return;

    }

    public void OnRevolverReloadSpinOver()
    {
        if (!ToState(WeaponState.WeaponStateReloadBulletFill))
        {
            throw new UnityException("Gun " + weaponDesc + " is unable to go to GunStateReload; in state " + state + ", expected " + WeaponState.WeaponStateReloadBullet);
        }
    }

    public override void ConsumeOneBullet()
    {
        base.ConsumeOneBullet();
        // Hides the lowest-index visible entry of bulletArr.
        for (int i = 0; i < bulletArr.Length; ++i)
        {
            if (bulletArr[i].gameObject.renderer.enabled)
            {
                bulletArr[i].gameObject.renderer.enabled = false;
                break;
            }
        }
    }

    public void FreezeGameAndShowReloadComic()
    {
        // The duel scene stays paused until OnComicDidFinished resumes it and returns the gun to
        // normal.
        DuelManager.duelScene.Pause();
    }

    public void OnComicDidFinished(string lastPageName)
    {
        DuelManager.duelScene.Resume();
        OnFiringEnded();
    }

    public override void ReloadOneBullet()
    {
        // Ignored while the previous round's reload clip is still playing.
        if (isReloading)
            return;

        // Ignored in the normal and fire states.
        if (this.state == WeaponState.WeaponStateNormal || this.state == WeaponState.WeaponStateFire)
            return;

        base.ReloadOneBullet();

        // The count before the increment is the slot index, as in the other weapons' reload.
        bulletManager.AddOneBullet(currentBulletNumber);
        currentBulletNumber++;

        // Indicators are removed once the magazine is full.
        if (currentBulletNumber == bulletCount)
        {
            reloadIndicatorManager.RemoveIndicators();
        }

        PerformReloadingActions();
        guiScript.HideReloadInstruction();
    }

    private void PerformReloadingActions()
    {
        // Stays set until OnReloadOneBulletAnimEnd, which is invoked after the clip length /
        // reloadSpeedUp.
        isReloading = true;

        // The count is at least 1 here because ReloadOneBullet has just incremented it; the index
        // is capped as in AnimationReloadBullets.
        if (currentBulletNumber >= 1 && currentBulletNumber <= bulletCount)
            gunAnimation.Play(AnimationReloadBullets[Mathf.Min(currentBulletNumber - 1, AnimationReloadBullets.Length - 1)]);
        Invoke("OnReloadOneBulletAnimEnd", gunAnimation[AnimationReloadBullets[Mathf.Min(currentBulletNumber - 1, AnimationReloadBullets.Length - 1)]].length / reloadSpeedUp);
        PlayFillBulletSound();

        if (this.reloadWithoutAddingBullet)
            this.reloadWithoutAddingBullet = false;
    
    }

    public void OnReloadOneBulletAnimEnd()
    {
        isReloading = false;
    }

    public override void FillBullet(int index)
    {
        if (this.reloadWithoutAddingBullet)
            this.reloadWithoutAddingBullet = false;

        // An already visible entry plays no sound.
        if (bulletArr[index].renderer.enabled) return;
        
        bulletArr[index].renderer.enabled = true;
        PlayFillBulletSound();
    }

    public override void FillAllBullets()
    {
        if (this.reloadWithoutAddingBullet)
            this.reloadWithoutAddingBullet = false;

        bool playedSound = false;
        for (int i = 0; i < bulletArr.Length; ++i)
        {
            if (!bulletArr[i].renderer.enabled)
            {
                bulletArr[i].renderer.enabled = true;
                playedSound = true;
            }
        }
        if (playedSound)
            PlayFillBulletSound();
    }

    public override void ForceSetBulletNumber(int num)
    {
        // Clamped to [0, bulletCount], e.g. -3 gives 0 and 40 gives 30 for a 30-round magazine.
        // The first num entries are then shown.
        num = num < 0 ? 0 : num;
        num = num > bulletCount ? bulletCount : num;

        for (int i = 0; i < bulletArr.Length; ++i)
        {
            bulletArr[i].renderer.enabled = (i < num);
        }
        bulletManager.ForceSetBulletNumber(num);
        currentBulletNumber = num;
    }

    public override void PlayShootSound()
    {
        // When silent, the shell-fall sound is skipped as well.
        if (silent)
            return;

        base.PlayShootSound();
        // The shell-fall sound comes at a random delay of 0.45 to 0.8 s.
        Invoke("PlayBulletShellFallSound", UnityEngine.Random.Range(0.45f, 0.8f));
    }

    protected virtual void PlayBulletShellFallSound()
    {
        AudioController.PlaySoundClip(bulletShellFallSound, AppController.instance.gameObject, true);
    }

    public override void PlayComicShootAnimation(float time)
    {
        animation.Stop();
        animation.Play(AnimationFire);
        // Sets the first play's speed so one run lasts time / 5, e.g. a 0.2 s clip with time 1
        // plays at speed 1.
        animation[AnimationFire].speed = 5 * animation[AnimationFire].length / time;
        animation.PlayQueued(AnimationFire);
        animation.PlayQueued(AnimationFire);
        animation.PlayQueued(AnimationFire);
        animation.PlayQueued(AnimationFire);

        // Uses the unscaled clip length, e.g. time 1 and length 0.2 give a 0.8 s delay.
        float delay = Mathf.Max(0.0f, time - animation[AnimationFire].length);
        Invoke("PlayFireParticle", delay);
        Invoke("PlayShootSound", delay);
    }

	public override void ApplyCityBoosts(List<CityItemDesc> myCityBoosts, List<CityItemDesc> oppoCityBoosts)
	{
        foreach (CityItemDesc boost in myCityBoosts)
	    {
	        // Effects is a JSON array of objects. MiniJSON yields double for numbers, hence the
	        // double-to-float casts.
	        ArrayList effects = MiniJSON.JsonDecode(boost.Effects) as ArrayList;
	        foreach (Hashtable effect in effects)
	        {
	            if (effect.ContainsKey("UziRecoilEffect"))
	            {
	                Hashtable prop = (Hashtable)effect["UziRecoilEffect"];
	                float exSpeed = (float)(double)prop["points"];

	                // Min keeps the smallest expansion factor over all boosts, so the crosshair
	                // widens less per shot.
	                this.expandSpeed = Mathf.Min(exSpeed, this.expandSpeed);
	            }

	            if (effect.ContainsKey("UziReloadSpeedEffect"))
	            {
	                Hashtable prop = (Hashtable)effect["UziReloadSpeedEffect"];
	                float exSpeed = (float)(double)prop["points"];
	                // The factor is 2 / points, e.g. 1.6 points give 1.25. Max keeps the largest
	                // one; the reload speed is then recomputed with the Start formula and
	                // reapplied to every per-round clip.
	                exSpeed = 2.0f / exSpeed;

	                this.additionalReloadSpeedUp = Mathf.Max(exSpeed, this.additionalReloadSpeedUp);
                    this.reloadSpeedUp = this.additionalReloadSpeedUp * weaponDesc.Bullet_count / 7.423f;
                    foreach (string animName in AnimationReloadBullets)
                    {
                        gunAnimation[animName].speed = reloadSpeedUp;
                    }
	            }
	        }
	    }
	}
}
