/*
 * Runs a revolver's shooting and reloading by passing each action through ToState, so an input
 * only takes effect when the base Weapon's state machine allows it. Timed callbacks (Invoke and
 * coroutines) finish each step and move the state on: firing returns to normal, and reload-begin
 * leads to the reload state. Reloading goes ReloadBegin, then OnReloadBeginAnimEnd, then repeated
 * ReloadOneBullet calls, then ReloadEnd and OnReloadEndAnimEnd. Per-bullet renderers show the
 * loaded rounds. During the tutorial, shots are logged by step, and a paused comic repeats every
 * five seconds until a bullet is loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponRevolver : Weapon
{
	public GameObject gunFireSample;
	public Transform gunFirePosition;

	public static string AnimationHammerCock = "handgunHammer";
	public static string AnimationFire = "handgunShoot";
	public static string AnimationDryFire = "handgunDryFire";
	public static string AnimationReloadBegin = "handgunReady";
	public static string AnimationReloadEnd = "handgunFinishReload";
	/// <summary>
	/// Indexed by the loaded bullet count minus one, so a count of 3 plays "handgunReload3";
	/// entries after the sixth repeat the sixth name.
	/// </summary>
	public static string[] AnimationReloadBullets = {"handgunReload1", "handgunReload2", "handgunReload3", "handgunReload4", "handgunReload5", "handgunReload6", "handgunReload6", "handgunReload6", "handgunReload6", "handgunReload6"};
	/// <summary>
	/// Uses the same count-minus-one indexing as AnimationReloadBullets to show the cylinder pose
	/// for the current count.
	/// </summary>
	public static string[] AnimationBullets = {"handgunBullet1", "handgunBullet2", "handgunBullet3", "handgunBullet4", "handgunBullet5", "handgunBullet6", "handgunBullet6", "handgunBullet6", "handgunBullet6", "handgunBullet6"};	
	private static readonly float GUN_FIRE_EFFECT_LENGHT = 2.0f;

	/// <summary>
	/// Set while a single-bullet reload animation plays and cleared by OnReloadOneBulletAnimEnd, so
	/// taps during the animation are ignored.
	/// </summary>
	private bool isReloading = false;
	private Animation gunAnimation;
	private Transform[] bulletArr;
	private float animationReloadBeginLength;
	private float animationReloadEndLength;

	public float ReloadRotationTime = 0.05F;

	private bool didDryShoot = false;
	/// <summary>
	/// Counts live shots for tutorial logging; only ResetTutorialShotCounter sets it back to zero.
	/// </summary>
	private int tutorialShotCounter = 0;
	
	
	public override void Start() 
	{
		base.Start();
		gunAnimation = this.animation;
		// The reload-begin and reload-end clips play at 50x speed, so their real duration is the
		// clip length divided by 50; a 1.0 s clip finishes in 0.02 s. The coroutines wait exactly
		// these lengths.
		animationReloadBeginLength = gunAnimation[AnimationReloadBegin].clip.length / 50;
		gunAnimation[AnimationReloadBegin].speed = 50.0f;
		animationReloadEndLength = gunAnimation[AnimationReloadEnd].clip.length / 50;
		gunAnimation[AnimationReloadEnd].speed = 50.0f;
				
		List<Transform> bulletGoList = new List<Transform>();			
		// Starts with the gun fully loaded.
		currentBulletNumber = bulletCount;
		bulletArr = bulletGoList.ToArray();
	}
	
	public override void OnDestroy()
	{
		gunFireSample = null;
		base.OnDestroy();
	}

	public override void Trigger()
	{
		// The hammer only cocks from the normal state, so a trigger press during firing or
		// reloading has no effect.
		if (state != GunStateNormal)
			return;

		if ( gunAnimation != null )
		{
			gunAnimation.Play(AnimationHammerCock);
			DelayedPlayerTriggerSound();
		}
	}

	public void ResetTutorialShotCounter()
	{
		tutorialShotCounter = 0;
	}

	public override void Shoot() 
	{
		// The transition to the firing state is the gate; if ToState refuses it, the shot is
		// dropped.
		if (!ToState(GunStateFire))
			return;

		if (currentBulletNumber > 0) 
		{
			
			latestShootingTimestamp = Time.realtimeSinceStartup;
			guiScript.ShakeCrosshair(gunType, false);

			// TUTORIAL
			if ( !TutorialUtils.IsBeforeReload )
				ConsumeOneBullet();
			// END TUTORIAL

			gunAnimation.Play(AnimationFire);
			float particleDelay = gunAnimation[AnimationFire].length;

			// Returns the gun to the normal state once the fire animation is over; until then
			// further shots fail the ToState check.
			Invoke("OnFiringEnded", particleDelay);

			PlayFireParticle();

			player.ShootEffect(5.0f, 0.1f);			

			// Tutorial steps below 12 belong to the first duel. Shots 0–4 log SHOOT_1 to SHOOT_5
			// and later shots log SHOOT_6, but only steps 3, 4 and 5 write a log entry.
			if ( TutorialUtils.currentFixedStep < 12 )
			{
				LogSystem.TUTORIAL_ACTION actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_6;

				switch ( tutorialShotCounter )
				{
					case 0:
						actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_1;
						break;
					case 1:
						actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_2;
						break;
					case 2:
						actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_3;
						break;
					case 3:
						actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_4;
						break;
					case 4:
						actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_5;
						break;
					default:
						actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_6;
						break;
				}

				if ( TutorialUtils.currentFixedStep == 3 )
				{ 
					LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.DUEL, LogSystem.TUTORIAL_SUBSTAGE.TYPICAL_SHOT, actionCode);
				}
				else if ( TutorialUtils.currentFixedStep == 4 )
				{ 
					LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.DUEL, LogSystem.TUTORIAL_SUBSTAGE.RUN_COVERED, actionCode);
				}
				else if ( TutorialUtils.currentFixedStep == 5 )
				{ 
					LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.DUEL, LogSystem.TUTORIAL_SUBSTAGE.RUNNING_SHOT, actionCode);
				}
			}
			else if ( !TutorialUtils.AllStepsFinished )
			{
				LogSystem.TUTORIAL_ACTION actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_6;

				switch ( tutorialShotCounter )
				{
					case 0:
						actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_1;
						break;
					case 1:
						actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_2;
						break;
					case 2:
						actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_3;
						break;
					case 3:
						actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_4;
						break;
					case 4:
						actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_5;
						break;
					case 5:
						actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_7;
						break;
					case 6:
						actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_8;
						break;
					case 7:
						actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_9;
						break;
					case 8:
						actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_10;
						break;
					case 9:
						actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_11;
						break;
					default:
						actionCode = LogSystem.TUTORIAL_ACTION.SHOOT_6;
						break;
				}
				
				if ( TutorialUtils.currentFixedStep < 16 )
				{
					LogSystem.LogTutorialStage (LogSystem.TUTORIAL_STAGE.DUEL_2, LogSystem.TUTORIAL_SUBSTAGE.KILLING_MODANS, actionCode);
				}
				else if ( TutorialUtils.currentFixedStep < 24 )
				{
					LogSystem.LogTutorialStage (LogSystem.TUTORIAL_STAGE.BANDIT_HUNTING, LogSystem.TUTORIAL_SUBSTAGE.KILLING_MODANS, actionCode);
				}
			}
				
			tutorialShotCounter++;
		}
	}
	
	public void PlayFireParticle() 
	{
		// Spawns a muzzle effect at gunFirePosition facing the gun's direction and plays its child
		// "Fire" for GUN_FIRE_EFFECT_LENGHT seconds.
		GameObject bulletFireObject = Instantiate(gunFireSample, gunFirePosition.position, transform.rotation) as GameObject;
		BaseOneShotEffect bulletFireScript = bulletFireObject.transform.Find("Fire").GetComponent<BaseOneShotEffect>();
		bulletFireScript.PlayEffect(GUN_FIRE_EFFECT_LENGHT);
	}	

	public override void DryShoot() 
	{			
		// Goes through the same firing state as Shoot, so OnFiringEnded must bring it back to
		// normal afterwards.
		if (!ToState(GunStateFire))
			return;

		gunAnimation.Play(AnimationDryFire);
		float particleDelay = gunAnimation[AnimationDryFire].length;

		Invoke("OnFiringEnded", particleDelay);		
	}

	public override void ReloadBegin()
	{
		if (!ToState(GunStateReadyToLoad))
			return;

		ResetLag();
		crosshair.stopPostRender = true;
		
		// Before fixed step 15, the reload prompt shows the count. It asks for a tap when rounds
		// are missing and asks the player to raise the device when the cylinder is already full.
		if (TutorialUtils.CurrentFixedStep < 15)
		{
			guiScript.reloadPrompt.viewController.ShowBulletCount(currentBulletNumber, bulletCount);
			if (currentBulletNumber < bulletCount) {
				guiScript.reloadPrompt.viewController.ShowTapHere();
			} else {
				guiScript.reloadPrompt.viewController.ShowRaiseDevice();
			}
		}
		
		gunAnimation.Play(AnimationReloadBegin);
		PlayReloadBeginSound();
		// Unity cannot start a coroutine on an inactive object, so without this check the state
		// would stay in ready-to-load with no follow-up.
		if (gameObject.activeSelf)
			StartCoroutine(OnReloadBeginAnimEnd());
	}

	public override void ReloadEnd()
	{
		if (!ToState(GunStateFinishLoad))
			return;

		if (TutorialUtils.CurrentFixedStep < 15)
		{
			guiScript.reloadPrompt.viewController.HideRaiseDevice();
			guiScript.reloadPrompt.viewController.HideTapHere();
			guiScript.reloadPrompt.viewController.HideBulletCount();
		}
		
		reloadIndicatorManager.RemoveIndicators();
			
		gunAnimation.Play(AnimationReloadEnd);
		PlayReloadEndSound();
		StartCoroutine(OnReloadEndAnimEnd());
		
		// In the tutorial's wait-for-reload phase, closing the cylinder pauses the duel and opens
		// the comic. The state is finish-load here, so FreezeGameAndShowReloadComic does not
		// return early.
		if ( TutorialUtils.IsWaitingReload )
		{
			FreezeGameAndShowReloadComic();
		}
		else if (DuelManager.duelScene != null && DuelManager.duelScene is TutorialDuelScene)
			((TutorialDuelScene)DuelManager.duelScene).SetGuiForTutorial();
	}

	public void OnFiringEnded()
	{
		// Reaching this point means the firing state changed while the fire animation played. An
		// exception is thrown so the invalid state does not go unnoticed.
		if (!ToState(GunStateNormal))
			throw new UnityException("Gun "+weaponDesc+" is unable to go to GunStateNormal; in state "+state+", expected "+GunStateFire);
	}
	
	public IEnumerator OnReloadBeginAnimEnd()
	{
		yield return new WaitForSeconds(animationReloadBeginLength);
		
		if (!ToState(GunStateReload))
			throw new UnityException("Gun "+weaponDesc+" is unable to go to GunStateReload; in state "+state+", expected "+GunStateReadyToLoad);
		// Waits one frame after entering the reload state before the bullet-pose animation is
		// played.
		yield return 0;

		if (currentBulletNumber > 0 && currentBulletNumber <= bulletCount)
			gunAnimation.Play(AnimationBullets[currentBulletNumber-1]);

		// The state is checked again in case another call moved it during the yielded frame.
		if (state == GunStateReload)
		{
			guiScript.HideReloadPrompt();
			// The flag is still true when the previous reload added no bullet, so the instruction
			// is shown this time. Loading a bullet clears it (PerformReloadingActions, FillBullet,
			// FillAllBullets).
			if (reloadWithoutAddingBullet)
				guiScript.ShowReloadInstruction();

			if (currentBulletNumber < bulletCount)
			{
				reloadIndicatorManager.CreateIndicators();
			}

			reloadWithoutAddingBullet = true;
		}
	}			
	
	public IEnumerator OnReloadEndAnimEnd()
	{
		yield return new WaitForSeconds(animationReloadEndLength);
		// If the state has already moved on, this coroutine ends without touching the GUI.
		if (!ToState(GunStateNormal))
			yield break;

		crosshair.stopPostRender = false;
		// An empty gun brings the reload prompt straight back.
		if (currentBulletNumber == 0)
		{
			guiScript.ShowReloadPrompt();
		}

		guiScript.HideReloadInstruction();
	}
	
	public void RevolverReloadSpin(int spinDirection)
	{
		// Only switches to the spin state; OnRevolverReloadSpinOver must be called to get back to
		// the reload state.
		if (!ToState(GunStateReloadSpin))
			return;
	}
	
	public void OnRevolverReloadSpinOver()
	{
		if (!ToState(GunStateReload))
			throw new UnityException("Gun "+weaponDesc+" is unable to go to GunStateReload; in state "+state+", expected "+GunStateReloadSpin);
	}

	public override void ConsumeOneBullet() 
	{
		base.ConsumeOneBullet();
		// Hides the first visible round model, so bullets disappear in array order.
		for(int i=0; i<bulletArr.Length; i++)
		{
			if(bulletArr[i].gameObject.renderer.enabled == true)
			{
				bulletArr[i].gameObject.renderer.enabled = false;
				break;
			}
		}
	}
	
	public void FreezeGameAndShowReloadComic()
	{
		// Does nothing if the player is already reloading, so the comic cannot open on top of the
		// reload.
		if (state == GunStateReadyToLoad || state == GunStateReload)
		{
			return;
		}

		DuelManager.duelScene.Pause();

		// Steps 7–10 choose the logged substage; any other step falls back to MODAN_RESPAWNED_3.
		LogSystem.TUTORIAL_SUBSTAGE subStage = LogSystem.TUTORIAL_SUBSTAGE.MODAN_RESPAWNED_3;

		if (TutorialUtils.CurrentFixedStep == 7)
		{
			subStage = LogSystem.TUTORIAL_SUBSTAGE.MODAN_RESPAWNED_3;
		}
		else if (TutorialUtils.CurrentFixedStep == 8)
		{
			subStage = LogSystem.TUTORIAL_SUBSTAGE.MODAN_RESPAWNED_2;
		}
		else if (TutorialUtils.CurrentFixedStep == 9)
		{
			subStage = LogSystem.TUTORIAL_SUBSTAGE.MODAN_RESPAWNED_1;
		}
		else if (TutorialUtils.CurrentFixedStep == 10)
		{
			subStage = LogSystem.TUTORIAL_SUBSTAGE.LISTEN_DRUNKARD;
		}
		LogSystem.LogTutorialStage (LogSystem.TUTORIAL_STAGE.DUEL, subStage);

		// open comicscene
		ComicScene.OpenSceneWithAnimation (ComicScene.ComicAnimationMode.Pauser, PAGE_LIST.DUEL_1, true, 0.3F,  
												HNSceneManager.SCENE_TRANSITION.BLACK, this.OnComicDidFinished);
	}

	/// <summary>
	/// Steps 7–9 advance the tutorial, while step 10 only logs. The gun is forced back to normal
	/// and the comic is scheduled again in 5 s, so it repeats until ReloadOneBullet cancels it.
	/// </summary>
	public void OnComicDidFinished(string lastPageName)
	{
		LogSystem.TUTORIAL_SUBSTAGE subStage = LogSystem.TUTORIAL_SUBSTAGE.MODAN_RESPAWNED_3;

		if (TutorialUtils.CurrentFixedStep == 7)
		{
			subStage = LogSystem.TUTORIAL_SUBSTAGE.MODAN_RESPAWNED_3;
			TutorialUtils.GoToNextFixedStep();
		}
		else if (TutorialUtils.CurrentFixedStep == 8)
		{
			subStage = LogSystem.TUTORIAL_SUBSTAGE.MODAN_RESPAWNED_2;
			TutorialUtils.GoToNextFixedStep();
		}
		else if (TutorialUtils.CurrentFixedStep == 9)
		{
			subStage = LogSystem.TUTORIAL_SUBSTAGE.MODAN_RESPAWNED_1;
			TutorialUtils.GoToNextFixedStep();
		}
		else if (TutorialUtils.CurrentFixedStep == 10)
		{
			subStage = LogSystem.TUTORIAL_SUBSTAGE.LISTEN_DRUNKARD;
		}
		LogSystem.LogTutorialStage (LogSystem.TUTORIAL_STAGE.DUEL, subStage, LogSystem.TUTORIAL_ACTION.RESUME, LogSystem.TUTORIAL_CLICK_TYPE.BACK_TO_LEVEL);

		DuelManager.duelScene.Resume();

		ToState(GunStateNormal);
		Invoke("FreezeGameAndShowReloadComic", 5f);
	}
	
	public override void ReloadOneBullet() 
	{			
		if (isReloading == true)
			return;

		// Loading a bullet cancels the repeating tutorial comic set up by OnComicDidFinished.
		CancelInvoke("FreezeGameAndShowReloadComic");
		
		base.ReloadOneBullet();
		// The index passed is the count before the increment, which is the slot being filled.
		bulletManager.AddOneBullet(currentBulletNumber);
		
		currentBulletNumber++;
		// Once the last slot is filled, the tap indicators go away and the prompt switches to
		// raising the device.
		if (currentBulletNumber == bulletCount)
		{
			reloadIndicatorManager.RemoveIndicators();
			
			if (TutorialUtils.CurrentFixedStep < 15)
			{
				guiScript.reloadPrompt.viewController.ShowRaiseDevice();
				guiScript.reloadPrompt.viewController.HideTapHere();
			}
		}
		
		if (TutorialUtils.CurrentFixedStep < 15)
		{
			guiScript.reloadPrompt.viewController.ShowBulletCount(currentBulletNumber, bulletCount);
		}
		
		PerformReloadingActions();
		guiScript.HideReloadInstruction();

		// TUTORIAL
		if ( TutorialUtils.IsWaitingReload )
		{
			LogSystem.LogTutorialStage (LogSystem.TUTORIAL_STAGE.DUEL, LogSystem.TUTORIAL_SUBSTAGE.MODAN_RELOAD, LogSystem.TUTORIAL_ACTION.ONE_BULLET);
			// After the first loaded round, the tutorial jumps to fixed step 11, which ends the
			// wait-for-reload phase.
			TutorialUtils.CurrentFixedStep = 11;
		}
			
		// END TUTORIAL
	}

	private void PerformReloadingActions()
	{
		isReloading = true;
		// currentBulletNumber has already been incremented, so for a six-round gun going from 2 to
		// 3 this plays AnimationReloadBullets[2].
		if (currentBulletNumber >= 1 && currentBulletNumber <= bulletCount) 
		{
			gunAnimation.Play(AnimationReloadBullets[currentBulletNumber-1]);
		}
		Invoke("OnReloadOneBulletAnimEnd", gunAnimation[AnimationReloadBullets[currentBulletNumber-1]].length);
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
		if (reloadWithoutAddingBullet)
			reloadWithoutAddingBullet = false;			

		// The sound only plays when the slot was actually empty, so refilling a visible round is
		// silent.
		if(bulletArr[index].renderer.enabled == false)
		{
			bulletArr[index].renderer.enabled = true;
			PlayFillBulletSound();
		}
	}
	
	public override void FillAllBullets()
	{
		if (reloadWithoutAddingBullet)
			reloadWithoutAddingBullet = false;		
		
		bool hasChange = false;
		for(int i=0; i<bulletArr.Length; i++)
		{
			if(bulletArr[i].renderer.enabled == false)
			{
				bulletArr[i].renderer.enabled = true;
				hasChange = true;
			}
		}
		// A single sound plays for the whole refill, and only if at least one round changed.
		if (hasChange)
			PlayFillBulletSound();
	}
	
	public override void ForceSetBulletNumber(int num)
	{
		// The value is clamped to 0..bulletCount; with bulletCount 6, a request for 8 becomes 6
		// and −1 becomes 0.
		if (num < 0)
			num = 0;		
		
		if (num > bulletCount)
			num = bulletCount;			
		
		for(int i=0; i<bulletArr.Length; i++)
		{
			// Round i is visible exactly when i < num, so the first num slots show.
			bulletArr[i].renderer.enabled = (i < num);
		}
		bulletManager.ForceSetBulletNumber(num);
		currentBulletNumber = num;
	}

	protected override Vector3 GetGangsetOffset()
	{
		return Vector3.zero;
	}
	protected override Vector3 GetGangsetRotation()
	{
		return Vector3.zero;
	}	

	public override void PlayComicShootAnimation(float time)
	{
		// The fire animation is stretched to last exactly `time` seconds. If the clip is 0.5 s and
		// time is 1.0, the speed becomes 0.5.
		animation.Stop();
		
		animation.Play(AnimationFire);
		animation[AnimationFire].speed = animation[AnimationFire].length / time;
		// The flash and sound come after time minus the clip length, taken at normal speed; with
		// the numbers above that is 0.5 s, and never less than 0.
		float particleDelay = Mathf.Max(0.0f, time - animation[AnimationFire].length);
		
		Invoke ("PlayFireParticle", particleDelay);
		Invoke ("PlayShootSound", particleDelay);
	}
}
