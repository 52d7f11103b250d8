/*
 * Runs a two-barrel shotgun through the state machine it inherits from Weapon. Each action first
 * asks ToState for the next state and returns early if the transition is refused. A shot consumes
 * a shell and uses Invoke to schedule the muzzle effect and the return to the normal state, both
 * timed to the fire clip. A reload passes through ReloadBegin, OnReloadBeginAnimEnd, shell
 * filling, ReloadEnd and OnReloadEndAnimEnd. Shell renderer visibility mirrors the loaded shells,
 * and needBarrelSmokeL/R carry the side that fired into the next opening of the gun.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponShotgun : Weapon
{
    private string shotgunFire = "shotgunFire";
    private string shotgunDryFire = "shotgunDryFire";
    private string shotgunPivotDown = "shotgunPivotDown";
    private string shotgunPressDown = "shotgunPressDown";

    public GameObject modelObject;
    public GameObject logicObject;

    public GameObject barrelSmokeManagerLPrefab;
    public GameObject barrelSmokeManagerRPrefab;

    public GameObject fireParticlePrefab;

    public GameObject heatDistortPrefab;

    private Animation modelAnimation;
    /// <summary>
    /// Filled in Start in child order. ConsumeOneBullet indexes it from bulletCount - 1 downwards,
    /// so it must hold at least bulletCount entries.
    /// </summary>
    private List<Transform> bullets;

    /// <summary>
    /// Set when ConsumeOneBullet hides a shell on that side and cleared after OnReloadBeginAnimEnd
    /// plays that barrel's smoke, so smoke appears only when the gun opens after that barrel fired.
    /// </summary>
    private bool needBarrelSmokeL = false;
    private bool needBarrelSmokeR = false;
    private ShotgunBarrelSmokeManager barrelSmokeManagerL;
    private ShotgunBarrelSmokeManager barrelSmokeManagerR;

    /// <summary>
    /// Playback speed for shotgunPivotDown. The Invoke delays divide the clip length by it so
    /// callbacks land when the faster clip ends, e.g. a 1.2 s clip gives 0.3 s.
    /// </summary>
    private int reloadSpeed = 4;
    /// <summary>
    /// Local offsets of the left and right smoke emitters inside the shotgun_barrel transform.
    /// </summary>
    private Vector3 barrelSmokeManagerLPos = new Vector3(-0.003186252f, 0.003981846f, -0.01471647f);
    private Vector3 barrelSmokeManagerRPos = new Vector3(0.003498893f, 0.00426848f, -0.01464507f);

    private HeatDistort heatDistort;

    public override void Start()
    {
        base.Start();

        modelAnimation = modelObject.animation;
        
        this.bullets = new List<Transform>();
        
        //we need this because unity removes all unused transforms while exporting
        foreach (Transform t1 in logicObject.transform)
        {
            if (t1.name != "Shotgun")
                continue;
            foreach (Transform t2 in t1.transform)
            {
                if (t2.name != "shotgun_barrel")
                    continue;
                // The emitters are parented to the barrel, so they follow its animated movement.
                GameObject barrelSmokeManager = Instantiate(barrelSmokeManagerLPrefab) as GameObject;
                Transform transform = barrelSmokeManager.transform;
                transform.parent = t2;
                transform.localPosition = barrelSmokeManagerLPos;
                transform.localRotation = Quaternion.Euler(270f, 1.000012f, 0.0f);
                this.barrelSmokeManagerL = barrelSmokeManager.GetComponent<ShotgunBarrelSmokeManager>();
                barrelSmokeManager = Instantiate(barrelSmokeManagerRPrefab) as GameObject;
                transform = barrelSmokeManager.transform;
                transform.parent = t2;
                transform.localPosition = barrelSmokeManagerRPos;
                transform.localRotation = Quaternion.Euler(270f, 1.000012f, 0.0f);
                this.barrelSmokeManagerR = barrelSmokeManager.GetComponent<ShotgunBarrelSmokeManager>();
                foreach (Transform t3 in t2.transform)
                {
                    // The left/right name later decides which smoke flag ConsumeOneBullet raises.
                    if (t3.name == "shotgun_shell_left" || t3.name == "shotgun_shell_right")
                        this.bullets.Add(t3);
                }
                break;
            }
            break;
        }
    }

    public override void Trigger()
    {
        // Only plays the press animation and trigger sound; the state change to fire happens in
        // Shoot.
        if (this.state != WeaponState.WeaponStateNormal)
            return;
        // A Unity object converted to bool is false when the component is missing or destroyed.
        if ((bool)modelAnimation)
        {
            modelAnimation.Play(shotgunPressDown);
            this.DelayedPlayerTriggerSound();
        }
    }

    public override void Shoot()
    {
        // The fire state is entered even with no shells, and OnFireEnd is still scheduled after
        // the fire clip's length, so an empty gun also returns to normal.
        if (!this.ToState(WeaponState.WeaponStateFire))
            return;
        if (this.currentBulletNumber > 0)
        {
            this.latestShootingTimestamp = Time.realtimeSinceStartup;
            this.guiScript.ShakeCrosshair(this.gunType, false);
            this.ConsumeOneBullet();
            this.modelAnimation.Play(shotgunFire);
            // The muzzle effect starts a tenth of the way into the clip, e.g. 0.08 s into a 0.8 s
            // clip.
            this.Invoke("PlayFireParticle", modelAnimation[shotgunFire].length / 10f);
            this.player.ShootEffect(8f, 0.25f);
        }
        this.Invoke("OnFireEnd", modelAnimation[shotgunFire].length);
    }

    public void PlayFireParticle()
    {
        // The effect is spawned, parented to the model, and given a fixed local pose so it sits at
        // the muzzle.
        GameObject fireParticle = Instantiate(this.fireParticlePrefab, Vector3.zero, this.fireParticlePrefab.transform.rotation) as GameObject;
        fireParticle.transform.parent = this.modelObject.transform;
        fireParticle.transform.localPosition = new Vector3(-0.001870537f, 0.02414561f, 0.1055106f);
        Quaternion localRot = Quaternion.identity;
        localRot.eulerAngles = new Vector3(2.300076f, 359.501f, 0.01746409f);
        fireParticle.transform.localRotation = localRot;

        // The heat distortion is optional and receives the world position after parenting.
        if (this.heatDistort != null)
            this.heatDistort.Explosion(fireParticle.transform.position);
        
        // Only the first child named "Flash" is played, for 3 s.
        foreach (Transform child in fireParticle.transform)
        {
            if (child.name != "Flash")
                continue;
            BaseOneShotEffect fireEffectScript = child.gameObject.GetComponent<BaseOneShotEffect>();
            fireEffectScript.PlayEffect(3f);
            break;
        }
        // Unparenting leaves the effect where it was spawned instead of moving with the gun.
        fireParticle.transform.parent = null;
    }

    public override void DryShoot()
    {
        if (!this.ToState(WeaponState.WeaponStateFire))
            return;
        // Changes no ammo; it only plays the dry clip and schedules the return to normal after
        // that clip.
        this.modelAnimation.Play(shotgunDryFire);
        this.Invoke("OnFireEnd", modelAnimation[shotgunDryFire].length);
    }

    public void OnFireEnd()
    {
        if (!this.ToState(WeaponState.WeaponStateNormal))
            return;
    }

    public override void ReloadBegin()
    {
        if (!this.ToState(WeaponState.WeaponStateReload))
            return;
        this.ResetLag();

        // Post-render of the crosshair stays off for the whole reload and is restored in
        // OnReloadEndAnimEnd.
        this.crosshair.stopPostRender = true;

        // ReloadEnd leaves this clip at its end with negative speed, so it is rewound and set
        // forward here.
        modelAnimation[shotgunPivotDown].time = 0f;
        modelAnimation[shotgunPivotDown].speed = this.reloadSpeed;
        
        modelAnimation.Play(shotgunPivotDown);
        
        this.Invoke("OnReloadBeginAnimEnd", modelAnimation[shotgunPivotDown].length / this.reloadSpeed);
        this.PlayReloadBeginSound();
    }

    public void OnReloadBeginAnimEnd()
    {
        // Reached via Invoke. If the state changed during the clip, the transition is refused and
        // nothing below runs.
        if (!this.ToState(WeaponState.WeaponStateReloadBulletFill))
            return;
        this.guiScript.HideReloadPrompt();
        if (this.needBarrelSmokeL)
        {
            this.barrelSmokeManagerL.PlaySmoke();
            this.needBarrelSmokeL = false;
        }
        if (this.needBarrelSmokeR)
        {
            this.barrelSmokeManagerR.PlaySmoke();
            this.needBarrelSmokeR = false;
        }

        // Still true only if the previous pass through here was not followed by FillBullet or
        // FillAllBullets, which clear it.
        if (this.reloadWithoutAddingBullet)
            this.guiScript.ShowReloadInstruction();

        if (this.currentBulletNumber < this.bulletCount)
            this.reloadIndicatorManager.CreateIndicators();

        this.reloadWithoutAddingBullet = true;
    }

    public override void ReloadEnd()
    {
        if (!this.ToState(WeaponState.WeaponStateReloadEnd))
            return;

        this.reloadIndicatorManager.RemoveIndicators();

        // Closes the gun by playing the same clip backwards from its end, with the same divided
        // delay.
        modelAnimation[shotgunPivotDown].time = modelAnimation[shotgunPivotDown].length;
        modelAnimation[shotgunPivotDown].speed = -this.reloadSpeed;
        
        modelAnimation.Play(shotgunPivotDown);
        
        this.Invoke("OnReloadEndAnimEnd", modelAnimation[shotgunPivotDown].length / this.reloadSpeed);
        PlayReloadEndSound();
    }

    public void OnReloadEndAnimEnd()
    {
        if (!this.ToState(WeaponState.WeaponStateNormal))
            return;

        this.crosshair.stopPostRender = false;
        
        // An empty gun shows the reload prompt again once it is closed.
        if (this.currentBulletNumber <= 0)
            this.guiScript.ShowReloadPrompt();
        this.guiScript.HideReloadInstruction();
    }

	public override void ReloadOneBullet ()
	{
		base.ReloadOneBullet ();

        // The count before the increment is the slot index, e.g. with 0 shells slot 0 is added and
        // the count becomes 1.
        bulletManager.AddOneBullet(currentBulletNumber);
        currentBulletNumber++;
        guiScript.HideReloadInstruction();
	}

	public override void ConsumeOneBullet()
    {
        base.ConsumeOneBullet();
        // Hides the highest-index visible shell, e.g. with two visible shells index 1 goes first.
        // If none is visible, nothing changes.
        for (int index = bulletCount - 1; index >= 0; --index)
        {
            if (this.bullets[index].gameObject.renderer.enabled)
            {
                this.bullets[index].gameObject.renderer.enabled = false;
                if (this.bullets[index].name == "shotgun_shell_left")
                    this.needBarrelSmokeL = true;
                else
                    this.needBarrelSmokeR = true;
                break;
            }
        }
    }

    public override void FillBullet(int index)
    {
        this.PlayFillBulletSound();
        // Shows the shell even if it is already visible and always plays the sound.
        this.bullets[index].gameObject.renderer.enabled = true;
        if (!this.reloadWithoutAddingBullet)
            return;

        this.reloadWithoutAddingBullet = false;
    }

    public override void FillAllBullets()
    {
        if (this.reloadWithoutAddingBullet)
            this.reloadWithoutAddingBullet = false;
        // The sound plays once, and only if at least one shell was hidden.
        bool flag = false;
        for (int index = 0; index < this.bullets.Count; ++index)
        {
            if (!this.bullets[index].renderer.enabled)
            {
                this.bullets[index].renderer.enabled = true;
                flag = true;
            }
        }
        if (!flag)
            return;
        this.PlayFillBulletSound();
    }

    public override void PlayComicShootAnimation(float time)
    {
        this.modelAnimation.Stop();
        this.modelAnimation.Play(shotgunFire);
        // The speed makes the clip finish in time, e.g. a 0.6 s clip with time 0.3 plays at speed
        // 2.
        this.modelAnimation[shotgunFire].speed = this.modelAnimation[shotgunFire].length / time;
        // AnimationState.length is the unscaled clip length, e.g. time 2 and length 0.6 give a 1.4
        // s delay; a time shorter than the clip gives 0.
        float delay = Mathf.Max(0.0f, time - this.modelAnimation[shotgunFire].length);
        this.Invoke("PlayFireParticle", delay);
        this.Invoke("PlayShootSound", delay);
    }
}
