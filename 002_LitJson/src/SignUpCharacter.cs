/*
 * Drives one sign-up avatar through a small animation state machine. Start builds an avatar of the
 * chosen gender in default dressing, and NormalStateUpdate starts the idle breath once. OnSelect,
 * OnSelectOther and OnConfirm then move the avatar between stepping forward, breathing ahead of
 * the camera and stepping back. Transitions that finish by themselves are scheduled with Invoke,
 * using a clip length or a caller-given time, and CancelInvoke drops pending ones so a stale timer
 * cannot overwrite a newer state. currentPlaying is the shared state every public call checks
 * first.
 */
using UnityEngine;
using System.Collections;

public class SignUpCharacter : CharacterBaseController
{
	public enum CurrentPlaying
	{
		NONE,
		BREATH_BASE,
		STEP_FORWARD_BASE,
		BREATH_AHEAD_CAMERA,
		STEP_BACKWARD,
		BREATH_AFTER_SLIDE,
		STEP_FORWARD,
		SLIDE,
		CONFIRM
	}

	/// <summary>
	/// Only this class sets the state. It starts at NONE, the enum default, which NormalStateUpdate
	/// turns into BREATH_BASE.
	/// </summary>
	public SignUpCharacter.CurrentPlaying currentPlaying { get; private set; }
	/// <summary>
	/// Read only in Start, so it must be set before Start runs. It picks both the gender string and
	/// the default dressing.
	/// </summary>
	public bool isFemale = false;
	
	// assume avatar keys are already loaded
	public override void Start()
	{
		base.Start();
		
		string genderString = isFemale ? "female" : "male";
		Hashtable dressing = GameUtils.GetDefaultDressing (isFemale);
		
		// Init receives the new avatar before avatarMisc is used on the next line.
		Init(0, AvatarAssetManager.Instance.CreateAvatar(genderString, null, dressing, Vector3.down, Color.gray, new string[] {"Gender"}));
		avatarMisc.EnableBodyPartColliders();
	}
	
	protected override void ConfigAnimClips()
	{
		// play generic animiations
		AnimClipConfig animGenderBreath = new AnimClipConfig("Gender_Breath", WrapMode.Loop, AnimationBlendMode.Blend, 1f, 1, -1f);
		AnimClipConfig animGenderBreathBaseScene = new AnimClipConfig("Gender_Breath", WrapMode.Loop, AnimationBlendMode.Blend, 1f, 1, -1f);
		AnimClipConfig animGenderBreathAfterChoosen = new AnimClipConfig("Gender_BreathAfterChoosen", WrapMode.Loop, AnimationBlendMode.Blend, 1f, 1, -1f);
		AnimClipConfig animGenderChoosen = new AnimClipConfig("Gender_Choosen", WrapMode.Once, AnimationBlendMode.Blend, 1f, 1, -1f);
		AnimClipConfig animGenderChoosenNoCamera = new AnimClipConfig("Gender_Choosen", WrapMode.Once, AnimationBlendMode.Blend, 1f, 1, -1f);
		AnimClipConfig animGobackFromCamera = new AnimClipConfig("Gender_GoBack", WrapMode.Once, AnimationBlendMode.Blend, 1f, 1, -1f);
		AnimClipConfig animGenderChoosenSlide = new AnimClipConfig("Gender_Choosen", WrapMode.Once, AnimationBlendMode.Blend, 1f, 1, -1f);
		AnimClipConfig animGenderConfirm = new AnimClipConfig("Gender_Choosen", WrapMode.Once, AnimationBlendMode.Blend, 1f, 1, -1f);
		// Clip names used later by PlayAnim and by the avatarAnim indexer come from these configs.
		avatarAnim.Config(new AnimClipConfig[] { animGenderBreath, animGenderBreathBaseScene, animGenderBreathAfterChoosen, animGenderChoosen, animGenderChoosenNoCamera, animGobackFromCamera, animGenderChoosenSlide, animGenderConfirm,  });
	}
	
	protected override void NormalStateUpdate()
	{
		// Only NONE is handled, so the idle loop starts on the first normal update and later
		// updates leave the state alone.
		switch (currentPlaying)
		{
		case SignUpCharacter.CurrentPlaying.NONE:
			PlayAnim("Gender_Breath");
			currentPlaying = SignUpCharacter.CurrentPlaying.BREATH_BASE;
			break;
		}
	}
	/// <summary>
	/// This is reached by name through Invoke in playClickSound, so renaming it silently stops the
	/// off click.
	/// </summary>
	public void playClickSound2(){
		Debug.LogWarning("Click off sound");

		AudioClip audioClip = (AudioClip)Resources.Load("Other Sounds/click_off");
		AudioSource.PlayClipAtPoint(audioClip, new Vector3(0, 0, 0));
		
	}
	public void playClickSound(){
		Debug.LogWarning("Click on sound");

		AudioClip audioClip = (AudioClip)Resources.Load("Other Sounds/click_on");
		AudioSource.PlayClipAtPoint(audioClip, new Vector3(0, 0, 0));
		// The off click follows after the on clip's length, so a 0.2 s click_on plays click_off
		// 0.2 s later. A later parameterless CancelInvoke, as in PlayStepBackward, also drops this
		// call.
		Invoke("playClickSound2", audioClip.length);
	}
	/// <summary>
	/// Returns the seconds until the avatar breathes ahead of the camera. It returns 0 when the
	/// avatar is already forward or on its way there, while the click still plays.
	/// </summary>
	public float OnSelect()
	{
		playClickSound();
		HNDebug.Log("[SignUpCharacter OnSelect]");
		float length = 0;
		switch (currentPlaying)
		{
		case SignUpCharacter.CurrentPlaying.STEP_FORWARD_BASE:
		case SignUpCharacter.CurrentPlaying.BREATH_AHEAD_CAMERA:
		case SignUpCharacter.CurrentPlaying.STEP_FORWARD:
			break;
		default:
			// From BREATH_BASE, for example, this returns the Gender_Choosen length and schedules
			// PlayBreathAheadCamera after it.
			length = PlayStepForward();
			break;
		}
		return length;
	}

	/// <summary>
	/// Differs from PlayStepForward in the state it sets and in cancelling every pending Invoke,
	/// not just the return to breath.
	/// </summary>
	private float PlayStepForwardBase() {
		float length = this.avatarAnim["Gender_Choosen"].length;
		this.PlayAnim("Gender_Choosen");
		this.currentPlaying = SignUpCharacter.CurrentPlaying.STEP_FORWARD_BASE;
		this.CancelInvoke();
		this.Invoke("PlayBreathAheadCamera", length);
		return length;
	}
	
	private float PlayStepForward()
	{
		float length = this.avatarAnim["Gender_Choosen"].length;
		this.PlayAnim("Gender_Choosen");
		this.currentPlaying = SignUpCharacter.CurrentPlaying.STEP_FORWARD;
		// Only a pending return to breath from a step back is cancelled. A quick reselect during a
		// step back is therefore not overridden by it, while the click-off call keeps running.
		this.CancelInvoke("PlayBreathAfterSlide");
		this.Invoke("PlayBreathAheadCamera", length);
		return length;
	}
	
	/// <summary>
	/// Reached by name through Invoke. It is the only state in which OnConfirm is accepted.
	/// </summary>
	public void PlayBreathAheadCamera()
	{
		this.PlayAnim("Gender_BreathAfterChoosen");
		this.currentPlaying = SignUpCharacter.CurrentPlaying.BREATH_AHEAD_CAMERA;
	}
	
	/// <summary>
	/// For the avatar that was not chosen. timeToMove is how long the step back lasts before idle
	/// breathing resumes. Nothing happens when the avatar is already idle at base or already
	/// stepping back.
	/// </summary>
	public void OnSelectOther(float timeToMove)
	{
		HNDebug.Log("[SignUpCharacter OnSelectOther]");
		switch (currentPlaying)
		{
		case SignUpCharacter.CurrentPlaying.BREATH_BASE:
		case SignUpCharacter.CurrentPlaying.STEP_BACKWARD:
			break;
		default:
			this.PlayStepBackward(timeToMove);
			break;
		}
	}
	
	private void PlaySlide(float timeToMove)
	{
		this.PlayAnim("Gender_Choosen");
		this.currentPlaying = SignUpCharacter.CurrentPlaying.SLIDE;
		this.Invoke("PlayBreathAfterSlide", timeToMove);
	}
	
	private void PlayStepBackward(float timeToMove)
	{
		this.PlayAnim("Gender_GoBack");
		this.currentPlaying = SignUpCharacter.CurrentPlaying.STEP_BACKWARD;
		// Drops a pending PlayBreathAheadCamera from a recent step forward. Otherwise that call
		// could move the avatar ahead of the camera after it has started going back.
		this.CancelInvoke();
		this.Invoke("PlayBreathAfterSlide", timeToMove);
	}
	
	private void PlayBreathAfterSlide()
	{
		this.PlayAnim("Gender_Breath");
		this.currentPlaying = SignUpCharacter.CurrentPlaying.BREATH_AFTER_SLIDE;
	}
	
	/// <summary>
	/// Returns a fixed 0.5 s rather than a clip length. A return of 0 means the call was rejected
	/// because the avatar was not breathing ahead of the camera.
	/// </summary>
	public float OnConfirm()
	{
		if (this.currentPlaying != SignUpCharacter.CurrentPlaying.BREATH_AHEAD_CAMERA)
		{
			HNDebug.Log("Wrong time to play confirm animation on this character, current playing (state) is " + this.currentPlaying);
			return 0f;
		}
		this.PlayAnim("Gender_Choosen");
		this.currentPlaying = SignUpCharacter.CurrentPlaying.CONFIRM;
		return 0.5f;
	}
	
	/// <summary>
	/// Maps each state to the clip it plays. NONE falls through and returns 0.
	/// </summary>
	public float GetCurrentPlayingLength()
	{
		switch (this.currentPlaying)
		{
		case SignUpCharacter.CurrentPlaying.BREATH_BASE:
			return this.avatarAnim["Gender_Breath"].length;
		case SignUpCharacter.CurrentPlaying.STEP_FORWARD_BASE:
			return this.avatarAnim["Gender_Choosen"].length;
		case SignUpCharacter.CurrentPlaying.BREATH_AHEAD_CAMERA:
			return this.avatarAnim["Gender_BreathAfterChoosen"].length;
		case SignUpCharacter.CurrentPlaying.STEP_BACKWARD:
			return this.avatarAnim["Gender_GoBack"].length;
		case SignUpCharacter.CurrentPlaying.BREATH_AFTER_SLIDE:
			return this.avatarAnim["Gender_Breath"].length;
		case SignUpCharacter.CurrentPlaying.STEP_FORWARD:
			return this.avatarAnim["Gender_Choosen"].length;
		case SignUpCharacter.CurrentPlaying.SLIDE:
			return this.avatarAnim["Gender_Choosen"].length;
		case SignUpCharacter.CurrentPlaying.CONFIRM:
			return this.avatarAnim["Gender_Choosen"].length;
		}
		return 0f;
	}
	
	/// <summary>
	/// CrossFade blends from the current clip instead of cutting to the new one.
	/// </summary>
	private void PlayAnim(string animName)
	{
		avatarAnim.CrossFade(animName);
	}

}
