/*
 * Drives one saloon avatar from loading to idle display. After Init picks clip keys,
 * InitStateUpdate polls each frame: it runs Setup once the dressing is generated, configures clips
 * once animation can play, samples one idle pose in a coroutine, and only then moves the avatar
 * from its hidden spot into place and enters the Normal state. In Normal, frustum visibility
 * controls animation. A static lock lets only one character play a random move clip at a time.
 * Opening and closing the detail view pauses that cycle and slides the state board over the length
 * of the matching body clip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SaloonCharacter : CharacterBaseController 
{
	/// <summary>
	/// Compared with tutorialLevel; only the third fight adds dynamite and lasso objects.
	/// </summary>
	public const int NOT_TUTORIAL_CHARACTER = -1;
	public const int TUTORIAL_CHARACTER_FIGHT_ONE = 0;
	public const int TUTORIAL_CHARACTER_FIGHT_TWO = 1;
	public const int TUTORIAL_CHARACTER_FIGHT_THREE = 2;

	/// <summary>
	/// The first move comes 10 ± 8 s after idle starts (2 to 18 s); later moves come 10 ± 3 s apart
	/// (7 to 13 s).
	/// </summary>
	const float ANIMATION_BASIC_IDLE_TIME = 10.0f;
    const float ANIMATION_FIRST_BASIC_IDLE_TIME = 10.0f;
    const float ANIMATION_RANDOM_IDLE_TIME = 3.0f;
    const float ANIMATION_FIRST_RANDOM_IDLE_TIME = 8.0f;
	const float DETAIL_AVATAR_SHADOW_ALPHA = 1.0f - 0.34117647f;
	const float OPEN_DETAIL_SHADOW_ANIM_DELAY = 0.5f;
	const float CLOSE_DETAIL_SHADOW_ANIM_DELAY = 0.5f;
	const float MALE_DETAIL_AVATAR_SHADOW_X = 0.00323f;
	const float MALE_DETAIL_AVATAR_SHADOW_Y = 0f;
	const float MALE_DETAIL_AVATAR_SHADOW_Z = 0.0f;
	const float FEMALE_DETAIL_AVATAR_SHADOW_X = 0.0f;
	const float FEMALE_DETAIL_AVATAR_SHADOW_Y = -0.3f;
	const float FEMALE_DETAIL_AVATAR_SHADOW_Z = 0.1f;
	const float DETAIL_STATE_BOARD_X = 5.0f - 4.7062988f;
	const float DETAIL_STATE_BOARD_Z = 2.6f;

	StateBoardController stateBoard;

	static readonly Vector3 LOADING_BOARD_POSITION = new Vector3(0, 5.71316f, 0);
	static readonly Vector3 STATE_BOARD_POSITION = new Vector3(0, 7.4f, 1);

	/// <summary>
	/// Holds the id (cast to int) of the character currently playing a move clip, or -1 when free.
	/// It is static, so all instances share it.
	/// </summary>
	public static int whoIsPlayingAnimation = -1;
	/// <summary>
	/// 0 means idle has not started yet. PositiveInfinity, set while the detail view is open,
	/// blocks move clips.
	/// </summary>
	private float nextMoveAnimateTime = 0f;

	[HideInInspector] public int indexInSaloon = 0;

	/// <summary>
	/// When not NONE, this state is shown on the board instead of the player's own state.
	/// </summary>
	[HideInInspector] public PLAYER_STATE forcedState = PLAYER_STATE.NONE;
	
	string moveAnimClipKey = null;
	string idleAnimClipKey = null;
	string standAnimClipKey = null;
	string challengeAnimClipKey = null;

	SaloonBaseScene saloon;
	bool setupMark = false;
	bool animSampled = false;

	CharacterPhysicalCondition physicalCondition;
	int tutorialLevel = NOT_TUTORIAL_CHARACTER;
	GameObject dynamiteObj;
	GameObject lassoObj;
	public bool shouldUpdateStateBoard = true;
    public bool isInDetail = false;

	HNPlayer playerData;

    /// <summary>
    /// Takes the player data directly, while the other overload looks it up by id. Both run
    /// base.Init first and then choose clip keys.
    /// </summary>
    public void Init(HNPlayer _playerData, AvatarComponents avatarComponents, int _tutorialLevel, CharacterPhysicalCondition _physicalCondition)
    {
		playerData = _playerData;
		base.Init(playerData.Id, avatarComponents);
		tutorialLevel = _tutorialLevel;
		physicalCondition = _physicalCondition;

		DecideAnimations();
    }

    //must be called at the beginning of game creationes
    public void Init(long id, AvatarComponents avatarComponents, int _tutorialLevel, CharacterPhysicalCondition _physicalCondition)
	{
        base.Init(id, avatarComponents);
		playerData = UserContext.instance.GetPlayer(id);
		tutorialLevel = _tutorialLevel;
		physicalCondition = _physicalCondition;

		DecideAnimations();
    }

    private void DecideAnimations()
    {
        standAnimClipKey = "Saloon_StandStill_";
        challengeAnimClipKey = "Saloon_OpponentChallengedBody";
		// The move clip is chosen at random for this avatar's loadKey and is chosen again after
		// each play.
		moveAnimClipKey = AvatarAnimationClips.GetRandomMoveAnimation(avatarAnim.loadKey);
		idleAnimClipKey = "Shared_Idle_";
    }

	private void AddDynamiteAndLasso()
	{
		dynamiteObj = AddDynamite();
		lassoObj = AddLasso();
	}
    
    public override void Start()
	{
		base.Start();

		saloon = SaloonSceneManager.GetSaloonSceneController();
	}
                        
	protected override void SetAvatarTransform()
	{		
		//sets the avatar somewhere far away so it does not bloud the eyes of any
		avatarComponents.AvatarTransform.localPosition = Vector3.down * 1000f;
        avatarComponents.AvatarTransform.localRotation = Quaternion.identity;
	}
	
	protected override void InitStateUpdate()
	{
		if (avatarDressing == null || avatarAnim == null)
        {
            return;
        }
		
		// Each step runs once, guarded by its flag. The Normal state begins only after the
		// SampleAnim coroutine has also finished.
		if( !avatarDressing.IsGenerating && !setupMark )
		{
			Setup();
			setupMark = true;
		}
		
		if( avatarAnim.CanPlay && !animConfiged )
		{
			ConfigAnimClips();
			StartCoroutine( SampleAnim() );
			animConfiged = true;
		}
		
		if( setupMark && animConfiged && animSampled )
		{
			avatarComponents.AvatarTransform.localPosition = Vector3.zero;
			status = Status.Normal;
		}
	}

	protected override void ConfigAnimClips()
	{
		// Stand and idle both loop, with idle blended additively over stand. The challenge clip
		// holds its last frame, and the cancellation clip plays once.
		avatarAnim.Play(standAnimClipKey);
		AnimClipConfig standAnim = new AnimClipConfig( standAnimClipKey, WrapMode.Loop , AnimationBlendMode.Blend, 1f);
		AnimClipConfig idleAnim = new AnimClipConfig( idleAnimClipKey, WrapMode.Loop , AnimationBlendMode.Additive, 1f, 1);
		AnimClipConfig challengeAnim = new AnimClipConfig( challengeAnimClipKey, WrapMode.ClampForever, AnimationBlendMode.Blend, 1f);
        AnimClipConfig detailBackAnim = new AnimClipConfig( "Saloon_CancellationChallengeBody", WrapMode.Once, AnimationBlendMode.Blend, 1f);
		
		avatarAnim.Config( standAnim, idleAnim, challengeAnim, detailBackAnim);
	}
	
	void Setup()
	{
		// Only other players in the Leisurely condition get a state board, which is why every
		// board method checks for null.
		if (id != UserContext.instance.me.Id && physicalCondition == CharacterPhysicalCondition.Leisurely) {
			stateBoard = StateBoardManager.Instance.Request ();
			stateBoard.AddTo (transformRef);
		}
		avatarMisc.AddBoxCollider();
		avatarComponents.AvatarTransform.localScale = CalculateScale(playerData);
		// The objects created here are what PrepareHighlight adds for the third tutorial fight, so
		// highlighting must come after Setup.
		if (tutorialLevel == TUTORIAL_CHARACTER_FIGHT_THREE)
			AddDynamiteAndLasso();
    }

	protected override void NormalStateUpdate()
	{
		bool visible = IsCharacterVisible();
		// Without a saloon controller, the saloon counts as not scrolling fast. The board is
		// updated only while the character is visible.
		bool scrollingFast = saloon != null && saloon.IsScrollingFast();
		UpdateAnimation( visible, scrollingFast );
		if (visible) {
			UpdateStateBoard ();
		}
	}

    bool IsCharacterVisible()
	{
		// The character counts as visible when it has no parent, when no camera controller exists,
		// or while it is in detail. Otherwise it is visible if any renderer's bounds touch the
		// camera frustum. With no renderers, it is not visible.
		if (transform.parent == null) 
			return true;
		if (SaloonCameraController.instance == null) 
			return true;
		if (isInDetail)
			return true;
		var planes = SaloonCameraController.instance.planes;
		foreach (var item in avatarDressing.categoryRenderers.Values)
		{
			if (GeometryUtility.TestPlanesAABB(planes, item.bounds))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Enables idle at its last frame, waits one frame, samples the pose and disables it again.
	/// animSampled is set even when the idle clip is missing, so initialization can still finish.
	/// </summary>
	private IEnumerator SampleAnim()
	{
		AnimationState idle = avatarAnim[idleAnimClipKey];

		if(idle != null) 
		{
			idle.enabled = true;
			idle.normalizedTime = 1.0f;
			yield return null;

			if( avatarAnim )
            {
                avatarAnim.Sample();
            }
		
			idle.enabled = false;
		}

		animSampled = true;
	}

	void UpdateAnimation(bool visible, bool scrollingFast)
	{
		// Off screen, all animation stops and the timer returns to 0, so the stand-and-idle start
		// path runs again when the character comes back into view.
		if (!visible)
		{
			if (avatarAnim.isPlaying)
			{
				StopAndResetAllAnim();
			}
			return;
		}

		// Idle first starts only when the saloon allows avatar animation and is not scrolling
		// fast.
		if (nextMoveAnimateTime <= 0f && saloon && saloon.timeToPlayAvatarAnimation && !scrollingFast) {
            avatarAnim.Play( standAnimClipKey, idleAnimClipKey );
            nextMoveAnimateTime = CalculateNextAnimateTime(true);
			return;
		}

		UpdateMoveAnimation (scrollingFast);
	}

	void UpdateMoveAnimation (bool scrollingFast)
	{
		// A move clip plays only after the timer has passed and while idle is playing. If another
		// character holds the lock or scrolling is fast, the next try is pushed 7 to 13 s later
		// instead of being checked every frame.
		if (moveAnimClipKey != null && nextMoveAnimateTime > 0 && Time.time >= nextMoveAnimateTime) 
		{
			if (avatarAnim.IsPlaying(idleAnimClipKey))
			{
				if( whoIsPlayingAnimation == -1 && !scrollingFast )
				{
					PlayMoveAnimation();
				}
				else
				{
					//This really ugly piece of code is here to avoid releasing the animation lock
					//several times per play
					nextMoveAnimateTime = CalculateNextAnimateTime( false );
				}
			}
		}
	}

	void PlayMoveAnimation ()
	{
		if (null == avatarAnim[moveAnimClipKey])
		{
			return;
		}
		
		// Takes the shared lock before playing. Idle is queued to resume once the move clip
		// finishes.
		whoIsPlayingAnimation = (int)id;
		AnimClipConfig moveAnim = new AnimClipConfig( moveAnimClipKey, WrapMode.Once, AnimationBlendMode.Blend, 1f, 1);
		avatarAnim.Config(moveAnim);
		avatarAnim.Play( moveAnimClipKey);
		avatarAnim.PlayQueued( idleAnimClipKey, QueueMode.CompleteOthers );
		string playingClipKey = moveAnimClipKey;
		moveAnimClipKey = AvatarAnimationClips.GetRandomMoveAnimation(avatarAnim.loadKey);
        
        //do not unleash the animation lock yet if the animation is still loading
        if (avatarAnim[playingClipKey])
        { 
			// The lock is released 0.2 s after the clip ends, or after 0.3 s if the clip is
			// missing.
			Invoke("ReleaseMoveAnimLock", avatarAnim[playingClipKey].length + 0.2f);
        }
        else
        {
            // The arguments are swapped in the format, so the object name prints first and the
            // clip key second.
            HNDebug.LogError(string.Format("{1} : {0} does not exsit", playingClipKey, gameObject.name));
            Invoke("ReleaseMoveAnimLock", 0.3f);
        }
	}

	void StopAndResetAllAnim()
	{
		avatarAnim.Stop();
		ReleaseMoveAnimLock();
        nextMoveAnimateTime = 0;
	}
	
	/// <summary>
	/// Example with Time.time at 100: the first call returns 102 to 118, later calls return 107 to
	/// 113.
	/// </summary>
	float CalculateNextAnimateTime( bool first )
    {
		return first ? 
					Time.time + ANIMATION_BASIC_IDLE_TIME + Random.Range( -ANIMATION_FIRST_RANDOM_IDLE_TIME, ANIMATION_FIRST_RANDOM_IDLE_TIME): 
					Time.time + ANIMATION_BASIC_IDLE_TIME + Random.Range( -ANIMATION_RANDOM_IDLE_TIME , ANIMATION_RANDOM_IDLE_TIME);
    }
	
	/// <summary>
	/// Only the holder can clear the lock, so a late Invoke from this character never frees a lock
	/// another character has taken.
	/// </summary>
	void ReleaseMoveAnimLock()
	{
		if (whoIsPlayingAnimation == (int)id)
		{
			whoIsPlayingAnimation = -1;
			nextMoveAnimateTime = CalculateNextAnimateTime(false);
		}
	}
	
	public bool ManuallyResetAvatarShadowPosition() 
	{
		//this check prevents an exception due to avatarMisc being null. The cause is still unknown and show up in critic code.
		if( avatarMisc == null )
			return false;
		// Returns false when avatarMisc is missing; otherwise it returns AnimateShadow's result
		// for the detail shadow alpha with all other arguments 0.
		return AnimateShadow( DETAIL_AVATAR_SHADOW_ALPHA,
							  0,
							  0,
							  0,
							  0,
							  0);
	}

    public void ResumeAnimation()
    {
		// Does nothing in detail view. Otherwise it resets animation, and if the character is
		// visible, it restarts idle with the next move 7 to 13 s away.
		if (isInDetail)
			return;
        StopAndResetAllAnim();
        
        if (IsCharacterVisible())
        {
            avatarAnim.Play(standAnimClipKey, idleAnimClipKey);
            nextMoveAnimateTime = CalculateNextAnimateTime(false);
        }
    }
    
	public void OnOpenDetail()
	{
		StartCoroutine(OpenDetailCo());
	}

	/// <summary>
	/// Waits a frame after hiding the board, gives up the move lock if held, and blocks further
	/// move clips. The board slides over the challenge clip's length, or 0.5 s if that clip is
	/// missing.
	/// </summary>
	IEnumerator OpenDetailCo()
	{
		HideStateBoard();
		yield return null;

		if (whoIsPlayingAnimation == (int)id)
		{
			ReleaseMoveAnimLock();
		}

		nextMoveAnimateTime = float.PositiveInfinity;
		float openDetailBodyAnimLength = avatarAnim[challengeAnimClipKey] == null ? 0.5f : avatarAnim[challengeAnimClipKey].length;
		if(stateBoard != null) {
			iTween.MoveTo(stateBoard.board, iTween.Hash("isLocal", true, "x", DETAIL_STATE_BOARD_X, "z", DETAIL_STATE_BOARD_Z, "time", openDetailBodyAnimLength));
		}
	}
	
	public void OnCloseDetail( bool recoverIdle)
	{
		StartCoroutine(CloseDetailCo(recoverIdle));
		// Asks the scene to check the tutorial state as soon as the close begins, without waiting
		// for the coroutine.
		SaloonScene.instance.CheckTutorialState();
	}
	
	IEnumerator CloseDetailCo( bool recoverIdle )
	{
		avatarAnim.Stop();
		yield return null;

		// Without recoverIdle, nextMoveAnimateTime stays infinite, so move clips remain blocked
		// until ResumeAnimation or an off-screen reset.
		if( recoverIdle )
		{
			avatarAnim.CrossFadeQueued( standAnimClipKey );
			avatarAnim.Play(idleAnimClipKey);
			nextMoveAnimateTime = CalculateNextAnimateTime(false);
		}

		float closeDetailBodyAnimLength = avatarAnim["Saloon_CancellationChallengeBody"] == null ? 0.5f : avatarAnim["Saloon_CancellationChallengeBody"].length;
		if(stateBoard != null) {
			// Returns the board to StateBoardController's position over the cancellation clip's
			// length, or 0.5 s if that clip is missing.
			iTween.MoveTo(stateBoard.board, iTween.Hash("isLocal", true, "x", StateBoardController.STATE_BOARD_POSITION.x, "z", StateBoardController.STATE_BOARD_POSITION.z, "time", closeDetailBodyAnimLength));
		}
	}

	public void UpdateStateBoard()
	{
		if (stateBoard == null) {
			return;
		}
		if (!shouldUpdateStateBoard) {
			return;
		}
		// A player missing from UserContext shows NONE. Otherwise forcedState, when set, takes
		// priority over the player's state.
		var player = UserContext.instance.GetPlayer(id);
		if (player == null) {
			UpdateStateBoard(PLAYER_STATE.NONE);
			return;
		}
		UpdateStateBoard(forcedState != PLAYER_STATE.NONE ? forcedState : player.State);
	}
	
	public void UpdateStateBoard(PLAYER_STATE target)
	{
		if (stateBoard == null) {
			return;
		}
		if (!shouldUpdateStateBoard) {
			return;
		}
		stateBoard.Update (target);
	}

	public void ShowStateBoard()
	{
		if (stateBoard == null) {
			return;
		}
		stateBoard.Hide = false;
	}

	public void HideStateBoard()
	{
		if (stateBoard == null) {
			return;
		}
		stateBoard.Hide = true;
	}
	
	public void OnDestroy()
	{
		// Frees the shared lock if this character holds it, so others can still play move clips.
		if (whoIsPlayingAnimation == (int)id)
		{
			whoIsPlayingAnimation = -1;
		}
		if (highlighted) {
			Unhighlight();
		}
	}

	public void PrepareHighlight()
	{
		// The weapon and shadow are included only when present. The tutorial objects exist only
		// after Setup has run for a third-fight character.
		List<Transform> targets = new List<Transform> ();
		var weaponObject = avatarComponents.misc.WeaponObjectRef;
		if (weaponObject != null) {
			targets.Add (weaponObject.transform);
		}
		var shadowObject = avatarComponents.misc.ShadowObjectRef;
		if (shadowObject != null) {
			targets.Add (shadowObject.transform);
		}
		if (tutorialLevel == TUTORIAL_CHARACTER_FIGHT_THREE) {
			targets.Add (dynamiteObj.transform);
			targets.Add (lassoObj.transform);
		}
		Highlight (targets);
	}
	
	public void OnBackDetail()
	{
		avatarAnim.Stop();
		//The old way is to use Crossfade Queued only. However if the player click and close the detail menu to quickly
		//this funcion is called twice by instance. Each of those times will instance both this animations and cause a short period
		//of double playback that is noticible. The current approch make sure that only on instance of this animations there is playing
		avatarAnim.Play(standAnimClipKey, idleAnimClipKey);
	}
}
