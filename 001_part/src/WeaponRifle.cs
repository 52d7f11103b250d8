/*
 * Runs a lever-action rifle with two ways to fire: an aimed shot, where holding the trigger zooms
 * the camera and removes pellet spread, and an unaimed lever shot timed to the weapon's shoot
 * interval. As in the base Weapon, each action is gated by ToState. Invoke callbacks (Holding,
 * OnFireEnd, OnReloadBeginAnimEnd, OnReloadEndAnimEnd, OnReloadOneBulletAnimEnd) finish each step
 * once its animation or timer has run. Reloading plays one animation forward to open the rifle and
 * the same animation in reverse to close it. While the rifle is open, each loaded round locks out
 * input for the length of its animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class WeaponRifle : Weapon
{
	public string rifleAiming = "rifleAiming";
	public string rifleFire = "rifleFire";
	public string rifleFireLever = "rifleAimFireLever";
	public string rifleDryFire = "rifleDryFire";
	public string rifleAimDryFire = "rifleAimDryFire";
	public string rifleReload = string.Empty;
	public string rifleReloadBullet = string.Empty;
	public string cameraZoomIn = "cameraZoomIn";
	public string cameraZoomOut = "cameraZoomOut";
	
	
	public GameObject modelObject;
	public Animation modelAnimation;
	public GameObject heatDistortPrefab;
	public Vector3 trapDoorPos;
	public Texture repeatingTexture;
	public GameObject fireParticlePrefab;
	public float leverAnimationSpeed;
	
	private HeatDistort heatDistort;
	private float shootInterval;
	private bool isHolding;
	private bool isReloading = false;
	private float viewportInitF;
	private float maxFieldOfView;
	private float minFieldOfView;
	/// <summary>
	/// Pellet spread from the weapon description, saved so it can be restored after Holding sets it
	/// to zero.
	/// </summary>
	private int unzoomedPelletRadius;
	
	public float zoomViewportOffset = 15.0f;
	private float zoomDuration = 0.17f;
	
	public override void Start() {
		base.Start();
		rifleReload = "rifleReadyToLoad";
		rifleReloadBullet = "rifleReload";
		// Scoped variants, found by "scope" in the slug, use the sniper reload animations instead
		// of the rifle ones.
		if (weaponDesc.Slug.Contains("scope"))
		{
			rifleReload = "snipeReadyToLoad";
			rifleReloadBullet = "snipeReload";
		}
		
		SetupCameraParams();
		
		this.modelAnimation = modelObject.animation;
		
		this.shootInterval = (float)weaponDesc.Shoot_interval;
		unzoomedPelletRadius = weaponDesc.Pellet_spread_radius;
		
		// Unscoped crosshair accuracy grows with the spread radius, so a radius of 30 gives 100 ×
		// 30 / 60 = 50.
		crosshair.accuracyUnscoped = 100 * (weaponDesc.Pellet_spread_radius / 60.0f);
		crosshair.accuracyScoped = 10;
		crosshair.currentAccuracy = crosshair.accuracyUnscoped;
		
		crosshair.scopeDuration = 0.16f;
		
		SetupAnimation();
	}
	
	public void SetupCameraParams()
	{
		maxFieldOfView = DuelManager.duelScene.player.defaultVerticalFOV;
		// Zooming narrows the vertical field of view by zoomViewportOffset; a 60° default gives a
		// 45° zoomed view.
		minFieldOfView = maxFieldOfView - zoomViewportOffset;
		
		viewportInitF = minFieldOfView;
	}
	
	public void SetupAnimation()
	{
		this.modelAnimation[rifleAiming].wrapMode = WrapMode.Once;
		this.modelAnimation[rifleAiming].blendMode = AnimationBlendMode.Blend;
		this.modelAnimation[rifleAiming].weight = 1.0f;
		this.modelAnimation[rifleAiming].layer = 1;
		
		this.modelAnimation[rifleFire].wrapMode = WrapMode.Once;
		// The fire and dry-fire clips are additive on layer 100, so their recoil sits on top of
		// the aiming pose on layer 1 instead of replacing it.
		this.modelAnimation[rifleFire].blendMode = AnimationBlendMode.Additive;
		this.modelAnimation[rifleFire].weight = 1.0f;
		this.modelAnimation[rifleFire].layer = 100;
		
		// The lever clip is sped up to fit the shoot interval. A 1.2 s clip with a 0.6 s interval
		// plays at speed 2 and ends just as OnFireEnd runs.
		leverAnimationSpeed = this.modelAnimation[rifleFireLever].length / shootInterval;
		this.modelAnimation[rifleFireLever].wrapMode = WrapMode.Once;
		this.modelAnimation[rifleFireLever].blendMode = AnimationBlendMode.Blend;
		this.modelAnimation[rifleFireLever].weight = 1.0f;
		this.modelAnimation[rifleFireLever].layer = 1;
		
		this.modelAnimation[rifleDryFire].wrapMode = WrapMode.Once;
		this.modelAnimation[rifleDryFire].blendMode = AnimationBlendMode.Additive;
		this.modelAnimation[rifleDryFire].weight = 1.0f;
		this.modelAnimation[rifleDryFire].layer = 100;
		
		this.modelAnimation[rifleAimDryFire].wrapMode = WrapMode.Once;
		this.modelAnimation[rifleAimDryFire].blendMode = AnimationBlendMode.Blend;
		this.modelAnimation[rifleAimDryFire].weight = 1.0f;
		this.modelAnimation[rifleAimDryFire].layer = 1;
		
		// The per-bullet reload runs at double speed; PerformReloadingActions divides by this
		// speed to time its lockout.
		this.modelAnimation[rifleReloadBullet].speed = 2.0f;
	}
	
	public override bool needLag()
	{
		return (state == GunStateNormal);
	}
	
	public float GetAlpha(float x, float length)
	{
		// A parabola that is 0 at x = 0 and at x = length and peaks at 0.5 at the midpoint; for
		// length 2, x = 1 gives −0.5 + 1 = 0.5.
		return -2*Mathf.Pow(x, 2)/Mathf.Pow(length, 2) + 2*x/length;
	}
	
	public override void Trigger()
	{
		if (!ToState(GunStateGrip))
			return;
		ResetLag();
		
		if (modelAnimation != null)
		{
			modelAnimation.Stop(rifleAiming);
			// ClampForever keeps the last aiming frame after the clip ends, so the rifle stays
			// raised while the trigger is held.
			modelAnimation[rifleAiming].wrapMode = WrapMode.ClampForever;
			modelAnimation[rifleAiming].time = 0;
			modelAnimation[rifleAiming].speed = 1.0f;
			modelAnimation.Play(rifleAiming);
			
			DuelManager.duelScene.player.Zoom(maxFieldOfView, minFieldOfView, zoomDuration);
			// Holding runs once the camera zoom-in clip has finished; it only takes effect if the
			// gun is still gripped by then.
			Invoke("Holding", viewportCamera.animation[cameraZoomIn].length);
			crosshair.Zoom();
		}	
	}
	
	protected virtual void CancelHolding()
	{
		CancelInvoke("Holding");
		isHolding = false;
		ResetLag();
	}
	
	public override void Shoot()
	{
		if (!ToState(GunStateReady))
			return;
		
		// Cancels any pending Holding so a quick shot cannot zero the spread after it has been
		// fired.
		CancelHolding();
		
		DuelManager.duelScene.player.Zoom(DuelManager.duelScene.player.currentFieldOfView, maxFieldOfView, zoomDuration);
		
		ConsumeOneBullet();
		latestShootingTimestamp = Time.realtimeSinceStartup;

		
		float particleDelay;
		
		// When the rifle is raised, the aiming clip plays backwards from its end to lower the
		// rifle, and the recoil is layered on top. Otherwise the lever animation covers the shot.
		if (modelAnimation.IsPlaying(rifleAiming))
		{
			// aiming
			float currLength = modelAnimation[rifleAiming].length;
			modelAnimation.Stop(rifleAiming);
			modelAnimation[rifleAiming].wrapMode = WrapMode.ClampForever;
			modelAnimation[rifleAiming].time = (currLength);
			modelAnimation[rifleAiming].speed = -1.0f;
			modelAnimation.Play(rifleAiming);
			
			modelAnimation.Play(rifleFire);
			guiScript.ShakeCrosshair(gunType,false);
			particleDelay = modelAnimation[rifleFire].length;

			Invoke("OnFireEnd", shootInterval);
			
		}
		else
		{
			// not aiming
			modelAnimation[rifleFireLever].speed = leverAnimationSpeed;
			modelAnimation.Play(rifleFireLever);
			guiScript.ShakeCrosshair(gunType,true);
			particleDelay = shootInterval;

			Invoke("OnFireEnd", shootInterval);
		}
		crosshair.Unzoom();
		
		// The muzzle flash comes one tenth into the delay; with a 0.6 s interval on a lever shot
		// that is 0.06 s.
		Invoke("PlayFireParticle", (particleDelay/10));		
	}
	
	public void PlayFireParticle()
	{
		GameObject bulletFireObject = Instantiate(fireParticlePrefab, Vector3.zero, fireParticlePrefab.transform.rotation) as GameObject;
		// The effect is parented to the model only to place it at a muzzle-relative offset and
		// rotation. It is detached at the end so it stays where the shot was fired while the rifle
		// moves.
		bulletFireObject.transform.parent = modelObject.transform;
		bulletFireObject.transform.localPosition = new Vector3(0.0133361F, 0.03061043F, 0.4606069F);
		
		Quaternion bulletOrientation = Quaternion.identity;
		bulletOrientation.eulerAngles = new Vector3(0.3001522F, 359.5014F, 0.03487927F);
		bulletFireObject.transform.localRotation = bulletOrientation;
		
		if (heatDistort != null) { 
			heatDistort.Explosion (bulletFireObject.transform.position);
		}
		
		// Only the first child named "Flash" is played, for 3 s.
		foreach(Transform child in bulletFireObject.transform)
		{
			if(child.name == "Flash")
			{
				var bulletFireScript = child.gameObject.GetComponent<BaseOneShotEffect>();
				bulletFireScript.PlayEffect(3.0f);
				break;;
			}
			
		}
		
		bulletFireObject.transform.parent = null;
	}
	

	public override void DryShoot()
	{
		if (!ToState(GunStateReady))
			return;
		
		CancelHolding();
		
		DuelManager.duelScene.player.Zoom(DuelManager.duelScene.player.currentFieldOfView, maxFieldOfView, zoomDuration);
		
		
		if (modelAnimation.IsPlaying(rifleAiming))
		{
			float currLength = modelAnimation[rifleAiming].length;
			modelAnimation.Stop(rifleAiming);
			modelAnimation[rifleAiming].wrapMode = WrapMode.ClampForever;
			modelAnimation[rifleAiming].time = (currLength);
			modelAnimation[rifleAiming].speed = -1.0f;
			
			modelAnimation.Play(rifleAiming);

			modelAnimation.Play(rifleDryFire);
			Invoke("OnFireEnd", modelAnimation[rifleDryFire].length);
		}
		else
		{
			// should animate the dry shoot when not aiming
			modelAnimation.Play(rifleAimDryFire);
			Invoke("OnFireEnd", modelAnimation[rifleAimDryFire].length);
			
		}
		crosshair.Unzoom();
		// Restores the spread that Holding may have set to zero, since a dry shot does not pass
		// through OnFireEnd's restore until later.
		weaponDesc.Pellet_spread_radius = unzoomedPelletRadius;
	}
	
	public void Holding()
	{
		if (state != GunStateGrip)
			return;
		
		// Switches to the zoomed field of view and sets spread to zero, so a held aim shoots
		// without pellet spread.
		DuelManager.duelScene.player.SetCamera (viewportInitF);
		isHolding = true;
		weaponDesc.Pellet_spread_radius = 0;
	}
	
	public void OnFireEnd()
	{
		if (!ToState(GunStateNormal))
			return;
		// Unaimed accuracy is restored after every shot, whatever the firing path.
		weaponDesc.Pellet_spread_radius = unzoomedPelletRadius;
		modelAnimation.Stop(rifleAiming);
		// With continuous fire set, the rifle re-aims right away by calling Trigger, which starts
		// the next grip from the normal state.
		if (isDartle)
		{
			isDartle = false;
			Trigger();
			
		}
	}
	
	public void ForceToFireEnd()
	{
		// Stops every clip at once and then runs the normal end-of-fire step; this still only has
		// an effect if ToState(GunStateNormal) succeeds.
		modelAnimation.Stop();
		OnFireEnd();
	}
	
    public override void ReloadBegin()
    {
        // If the crosshair or the animation component is missing, the scene details are logged for
        // debugging and the reload is skipped.
        if (crosshair == null || modelAnimation == null)  
		{	
		    string messageFormatter = "Gun {0} is unable to Reload begin, crosshair: {1}, mAnimation: {2}, Scene:{3}, PrevScene:{4}, LvlLoaded:{5}";
            LogSystem.LogDebugPurposes (StackTraceUtility.ExtractStackTrace(), String.Format (messageFormatter, 
                                                                                    weaponDesc, 
                                                                                    crosshair, 
                                                                                    modelAnimation, 
                                                                                    HNSceneManager.instance.currentScene, 
                                                                                    HNSceneManager.instance.prevScene, 
                                                                                    HNSceneManager.instance.levelBeingLoaded));
            return;
        }
	    
        // Reload cannot start or end while a single-bullet animation is still playing.
        if (modelAnimation.IsPlaying(rifleReloadBullet))  
            return;

        if (!ToState(GunStateReadyToLoad))
            return;
        ResetLag();
		
        crosshair.stopPostRender = true;

        modelAnimation[rifleReload].time = 0;
        modelAnimation[rifleReload].speed = 1.0f;
        modelAnimation.Play(rifleReload);
        // Moves to the reload state after the opening clip finishes at normal speed.
        Invoke("OnReloadBeginAnimEnd", modelAnimation[rifleReload].length);
        PlayReloadBeginSound();
    }
	
	public void OnReloadBeginAnimEnd()
	{
		if (!ToState(GunStateReload))
			return;
		
		guiScript.HideReloadPrompt();
		// Unlike the revolver, the instruction and the reload-without-adding flag are only used
		// when the magazine is not full.
		if (currentBulletNumber < bulletCount)
		{
			if (reloadWithoutAddingBullet)
				guiScript.ShowReloadInstruction();
			reloadIndicatorManager.CreateIndicators();

			reloadWithoutAddingBullet = true;
		}
	}
	
	public override void ReloadEnd()
	{
		if (modelAnimation.IsPlaying(rifleReloadBullet))  
			return;

		if (!ToState(GunStateFinishLoad))
			return;
		
		reloadIndicatorManager.RemoveIndicators();

		// Playing the opening clip backwards from its end closes the rifle, and takes the same
		// length as opening it.
		modelAnimation[rifleReload].time = modelAnimation[rifleReload].length;
		modelAnimation[rifleReload].speed = -1.0f;
		modelAnimation.Play(rifleReload);
		Invoke("OnReloadEndAnimEnd", modelAnimation[rifleReload].length);
		PlayReloadEndSound();
	}
	
	public void OnReloadEndAnimEnd()
	{
		if (!ToState(GunStateNormal))
			return;
		
		crosshair.stopPostRender = false;
		// An empty gun brings the reload prompt straight back.
		if (currentBulletNumber <= 0)
		{
			guiScript.ShowReloadPrompt();	
		}
		
		guiScript.HideReloadInstruction();
	}
	
	public override void ReloadOneBullet() 
	{		
		if (isReloading == true)
			return;
		
		base.ReloadOneBullet();
		bulletManager.AddOneBullet(currentBulletNumber);
		
		currentBulletNumber++;
		if (currentBulletNumber == bulletCount)
		{
			reloadIndicatorManager.RemoveIndicators();
		}
		
		PerformReloadingActions();
		guiScript.HideReloadInstruction();
	}

	private void PerformReloadingActions()
	{
		isReloading = true;
		modelAnimation.Play(rifleReloadBullet);
		// The lockout lasts the clip length divided by its speed; a 1.0 s clip at speed 2 blocks
		// further loading for 0.5 s.
		Invoke("OnReloadOneBulletAnimEnd", modelAnimation[rifleReloadBullet].length / modelAnimation[rifleReloadBullet].speed);
		PlayFillBulletSound();

		if (reloadWithoutAddingBullet)
			reloadWithoutAddingBullet = false;
	}

	public void OnReloadOneBulletAnimEnd()
	{
		isReloading = false;
	}

	public override void FillBullet(int index)
	{
		// don't do anything for this weapon because
		// the whole bullet count is filled after every 
		// reload operation
	}

	public override bool ReadyToShoot()
	{
		// Ready only while gripped and at least Shoot_interval seconds after the last shot; with a
		// 0.6 s interval and a shot at 10.0, it becomes true at 10.6.
		if (((Time.realtimeSinceStartup - latestShootingTimestamp) >= weaponDesc.Shoot_interval) &&
		    (state == GunStateGrip))
			return true;
		return false;
	}
	
	public override void Stop()
	{
		// Cancels any pending Holding first, so it cannot run after the weapon has stopped.
		CancelHolding();
		base.Stop ();
	}

	IEnumerator ComicShootAnimationCo(float time)
	{
		// the delay here is a hack that is assuming that
		// the iTween crosshair movement has finished and the crosshair
		// is overlapping over the modans
		yield return new WaitForSeconds (0.1f);
		modelAnimation.Stop ();
		
		modelAnimation.Play(rifleAiming);
		
		modelAnimation.Play(rifleFire);
		// Stretches the fire clip to last `time` seconds, the same way as the revolver's comic
		// shot.
		modelAnimation[rifleFire].speed = modelAnimation[rifleFire].length / time;
		
		// The flash and sound come after time minus the clip length, taken at normal speed, and
		// never less than 0.
		float particleDelay = Mathf.Max(0.0f, time - modelAnimation[rifleFire].length);
		Invoke ("PlayFireParticle", particleDelay);
		Invoke ("PlayShootSound", particleDelay);
	}

	public override void PlayComicShootAnimation(float time)
	{
 		// The work runs as a coroutine so it can wait out the short delay before animating.
 		StartCoroutine(ComicShootAnimationCo(time));
	}
}
