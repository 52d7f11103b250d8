/*
 * Runs a lasso duel item in two roles. On the owner's side it throws a rope at the opponent, loops
 * a pull animation and then plays a "gone" animation. On the other side it plays a fall-down
 * animation and starts the player's lasso effect. Start derives effectTime from the item's "time"
 * attribute. Only the owner builds the rope and throw-out prefabs. The public On...Terminated
 * callbacks move each side from one animation stage to the next, and sounds are scheduled with
 * Invoke.
 */
using UnityEngine;
using System;

public class LassoItem : BaseDuelItem
{
	//Animation names
	private const string ROPE_PREFAB_SUFFIX = "_RopePrefab";
	private const string THROWOUT_PREFAB_SUFFIX = "_ThrowOutPrefab";
	private const string ANIMATION_THROWOUT_LASSO = "LassoThrowOutPlayer";
	private const string ANIMATION_THROWOUT_ROPE = "LassoRope";
	private const string ANIMATION_PULL_LASSO = "LassoPulling";
	private const string ANIMATION_PULL_ROPE = "LassoRopePulling";
	private const string ANIMATION_GONE_LASSO = "LassoGone";
	private const string ANIMATION_GONE_ROPE = "LassoRopeGone";
	private const string ANIMATION_FALLDOWN = "LassoFallDownPlayer";
	
	private GameObject ropeObject;
	private bool ropeVisible = false;
	private GameObject ropeChildObject;
	private GameObject throwOutObject;
	private LassoOnOpponentScript throwOutScript;
	private int pullLoopCounter;
	private int effectTime;
	
	private Vector3 ropeUp = new Vector3(0f, 0.6311136f, 0.775569f);
	private Vector3 ropeDest;
	private Vector3 ropeOriginalPosition = new Vector3(5.020174f, 4.986259f, -37.2103f);
	private Vector3 ropeRelativeToLasso = new Vector3(-0.07888603f, -0.2987409f, 0.06969833f);
	
	public bool isPlayingOnOpponent;
	
	private bool inactive;
	
	public static readonly float speedFactor=0.4f;                

	public void Start() 
	{
		// The target is 60 units along ropeUp from a fixed point. Update points the rope at it,
		// and ApplyToOpponent later swaps in the opponent's x.
		this.ropeDest = ropeOriginalPosition + (60f * ropeUp);
		// Convert.ToInt32 rounds to the nearest integer. For example, a time of "10" gives 10 ×
		// 0.4 = 4, so there are 4 pull loops.
		effectTime = System.Convert.ToInt32(System.Convert.ToSingle(this.description.Attributes["time"]) * speedFactor);
		// Only the owner creates the rope and throw-out objects, so on the other side they stay
		// null. Methods that use them without a null check assume the owner side.
		if((this.owner))
		{
			//Create rope
			this.ropeObject = UnityEngine.Object.Instantiate(Resources.Load("DuelItem/" + this.description.Slug + ROPE_PREFAB_SUFFIX)) as GameObject;
			this.ropeObject.transform.parent = this.parent;
			// The first child carries the Animation that plays the rope clips.
			this.ropeChildObject = this.ropeObject.transform.GetChild(0).gameObject;

			//Create throwout object
			this.SetRopeVisible(false);
			this.throwOutObject = UnityEngine.Object.Instantiate(Resources.Load("DuelItem/" + this.description.Slug + THROWOUT_PREFAB_SUFFIX)) as GameObject;
			this.throwOutScript = this.throwOutObject.GetComponentInChildren<LassoOnOpponentScript>();
			Debug.Log(this.throwOutScript);
		}
					
		//reset rotation according to current camera rotation
		Vector3 v = this.cameraTransform.eulerAngles - this.playerController.cameraOriginalRotation;
		this.parent.Rotate(v, Space.Self);
		
		//move to lasso
		if(this.ropeObject)
		{
			this.ropeObject.transform.position = this.transform.position + ropeRelativeToLasso;
		}
		
		//config speed factor
		this.ConfigAnim();
	}

	private void ConfigAnim(){
		if(owner){
			// Only the pull clips are slowed to 0.4 speed, so each pull loop lasts 2.5 times the
			// clip length.
			animation[ANIMATION_PULL_LASSO].speed = LassoItem.speedFactor;                         
			ropeChildObject.animation[ANIMATION_PULL_ROPE].speed = LassoItem.speedFactor;
		}
	}

	// Update is called once per frame
	public override void Update() 
	{
		if(this.owner)
		{
			// In phase 0 the rope is kept shown and re-aimed every frame. Any other phase hides it
			// once.
			if(this.playerController.flipEffectPhase == 0)
			{
				//Keep visible
				if(!this.ropeVisible)
				{
					this.SetRopeVisible(true);
				}
				
				this.ropeObject.transform.up = (this.ropeDest - this.ropeObject.transform.position).normalized;
			}
			//stop use item
			else if(this.ropeVisible)
			{
				this.SetRopeVisible(false);
			}
		}
	}
	
	public override bool CanApply()
	{
		// times counts the remaining uses, and ApplyToOpponent decrements it.
		if(this.times <= 0)
		{
			return false;
		}
		// A non-owner cannot apply the item while a flip effect phase is running.
		if(!this.owner && this.playerController.flipEffectPhase !=0 )
		{
			return false;	
		}
		return true;
	}
	
	/// <summary>
	/// Applies to the player.
	/// </summary>
	public override void ApplyToPlayer()
	{                        
		//stop the player's action imediatlly,if sending twice will cause sync fail
		ClearScreen();
		
		if(CanApply())
		{                           
			//make visible
			SetGameObjectVisible(true);
			
			//Play fall down animation
			animation.Play(ANIMATION_FALLDOWN);

			DuelAudioController.instance.PlayThrowSound();
			
			// The swing sound follows one second after the throw sound.
			Invoke("PlaySwingSound", 1);

			
			PrepareFallSound();
		}
	}
	
	protected override void ClearScreen()
	{
		animation.Stop();
	}
	
	public override void ApplyToOpponent()
	{                
		//Play lasso effect
		isPlayingOnOpponent=true;
		// This use is spent before anything plays.
		times-=1;
		
		//Step 1: Play lasso throw out animation
		this.animation.Play(ANIMATION_THROWOUT_LASSO);
		
		//Step 2: Play rope throw out animation
		this.SetRopeVisible(true);
		this.ropeChildObject.animation.Play(ANIMATION_THROWOUT_ROPE);
		DuelAudioController.instance.PlayThrowSound();
		
		//Destroy at target's feet
		this.ropeDest.x = this.oppController.TransformRef.position.x;
		
		//Send opponent message
		this.SendApplyItemMessage();
		
		// The fall sound is timed from the item's unscaled "time" attribute.
		PrepareFallSound();
	}
	
	//Play drag and swing animation
	public void PlayFallDownOpponentAnimation()
	{
		//Play fall down animation
		throwOutScript.StartAnimation();
		
		Invoke("PlaySwingSound", 1);
						
		//Play avatar animation,Avatar related
		Invoke("PlayOpponentLassoAnimation", 0.05f);
		
	}
	
	public void PlayOpponentLassoAnimation(){
		StartCoroutine(oppController.OnStartLasso());
	}
	
	//Throw out terminated
	public void OnThrowOutTerminated()
	{
		// Once the throw ends, the lasso and the rope both switch to their pull clips.
		this.animation.Play(ANIMATION_PULL_LASSO);
		this.ropeChildObject.animation.Play(ANIMATION_PULL_ROPE);

	}
	
	//pull up terminated
	public void OnPullingTerminated()
	{
		// Each finished pull loop counts once, and the gone stage starts only on an exact match.
		// With effectTime 4, it starts on the fourth call. With 0, the counter (1 or more) never
		// matches.
		if((++this.pullLoopCounter) == this.effectTime)
		{
			this.animation.Play(ANIMATION_GONE_LASSO);
			this.ropeChildObject.animation.Play(ANIMATION_GONE_ROPE);
			
			//fall to designen location
			this.throwOutScript.OnLassoGone();
			this.oppController.OnStopLasso();
		}
	}
	
	public void StopLassoOnOpponentKilled(){
		// isPlayingOnOpponent is set in ApplyToOpponent and cleared in OnGoneTerminated.
		if(!isPlayingOnOpponent){
			return;	
		}
		// This cancels every pending Invoke on this item, including the sounds.
		CancelInvoke();
		ropeObject.SetActive(false);
		Destroy(ropeObject);
	}
	
	//Gone terminated
	public void OnGoneTerminated()
	{
		//Destroy objects
		Destroy(this.gameObject);
		Destroy(this.throwOutObject);
		isPlayingOnOpponent=false;
	}
	
	//Fall down player
	public void OnFallDownPlayerTerminated()
	{
		// The player's lasso effect gets the same loop count as the owner's pull stage.
		this.playerController.StartLassoEffect(this.effectTime);
		this.SetGameObjectVisible(false);
	}
	
	public override void SetGameObjectVisible (bool isVisible)
	{
		base.SetGameObjectVisible (isVisible);
			
		// These null checks cover the non-owner side, which has no rope or throw-out object.
		if(this.ropeObject != null)
		{
			SetRopeVisible(isVisible);
		}
		
		//Set throw out visible
		if(this.throwOutObject != null)
		{
			this.SetThrowoutVisible(isVisible);
		}
	}
	
	private void SetRopeVisible(bool isVisible)
	{
		// Update reads this flag so it toggles renderers only on a change.
		this.ropeVisible = isVisible;
		
		// Only the renderers change, and the rope object itself stays active.
		Renderer[] renderers = this.ropeObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer renderer in renderers)
		{
			renderer.enabled = isVisible;
		}
	}
	
	private void SetThrowoutVisible(bool isVisible)
	{
		//Hide throw out parent only
		if(this.throwOutObject.renderer != null)
		{
			// The parent renderer is kept off even when isVisible is true.
			this.throwOutObject.renderer.enabled = false;
		}

		Renderer[] renderers = this.throwOutObject.GetComponentsInChildren<Renderer>();
			
		foreach(Renderer renderer in renderers)
		{
			renderer.enabled = isVisible && renderer != this.throwOutObject.renderer;
		}
	}
	
	public void PrepareFallSound(){
		// For example, a time of "3.7" rounds to 4, and lasso_2 makes that 5.5 seconds.
		float time=System.Convert.ToInt32(System.Convert.ToSingle(description.Attributes["time"]));
		if(description.Slug=="lasso_2"){
			time+=1.5f;
		}
		Invoke("PlayFallSound",time);
	}
	
	public void PlaySwingSound(){
		DuelAudioController.instance.PlaySwingSound(this.description.Slug);
	}
	
	public void PlayFallSound(){
		DuelAudioController.instance.PlayFallSound(this.description.Slug);
	}
	
	public void StopSound(){
		// This cancels all pending Invokes, not just the sounds.
		CancelInvoke();
		inactive = true;
	}


	public override void End(){
		base.End();
		// The throw-out object is not under this item, so it is destroyed separately.
		Destroy(this.throwOutObject);
	}
	
}
