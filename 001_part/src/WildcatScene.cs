/*
 * Runs the wildcat waiting scene, where the player's avatar walks over a looping floor until a
 * challenge arrives. Start registers for socket messages and the duel-result event, creates the
 * character and picks a day or night sky. Update waits for the character, then requests a match
 * and starts the floor loop; failed requests retry. A ChallengedMessage stops the loop and hands
 * the match to AppController after a delay. The fade-out path lowers alpha each frame, then
 * SelfCleanUp destroys the scene, a step that also runs, once, on the duel-result event.
 */
using System;
using UnityEngine;

public class WildcatScene : HN3DScene
{
	/// <summary>
	/// Holds three floor segments, which OnTweenEnd rotates as a ring.
	/// </summary>
	public GameObject[] Floors = new GameObject[3];
	
	public static readonly Vector3 WILDCAT_POSITION 			= new Vector3(-15.9238F, -2.086411F, 3.392229F);
	public static readonly Vector3 WILDCAT_POSITION_OPPONENT	= new Vector3(-152.1001F, -2.071391F, -8.66439F);
	
	private static readonly float BG_TWEEN_TIME					= 3.5F;
	
	public static string AnimationOpponentComeout				= "WildcatOpponentComeout";
	public static string AnimationOpponentJump					= "Wildcat_Camere_OpponentJump";
	
	public float fadeSpeed;
	public bool isFadingOut;
	
	
	public WildcatCharacter wildcatCharacter;
	
	public GameObject cameraObj;
	public WildcatHud hud;
	
	private float TweenUnitX;
	
	public GameObject BgToTween;
	public Camera bgCamera3D;
	
	private bool isDayOrNight;
	public GameObject nightSky;
	public GameObject daySky;
	
	#region unity callbacks
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	public override void Awake ()
	{
		HNDebug.Log("[WildcatScene Awake]");
		base.Awake();
		
		instance = this;
		
		DisableBackBtnInTut();
	}
	
	private void DisableBackBtnInTut()
	{
		// Only tutorial steps 15, 23 and 26 are expected here; any other step logs an error while
		// the fixed steps are unfinished. Steps 15 and 23 hide the back button, and step 26 keeps
		// it.
		if (TutorialUtils.CurrentFixedStep != 15 && TutorialUtils.CurrentFixedStep != 23 && TutorialUtils.CurrentFixedStep != 26)
		{
			if (!TutorialUtils.FixedStepsFinished)
			{
				HNDebug.LogError("User entered wildcat in tutorial fixed step: " + TutorialUtils.CurrentFixedStep);
			}
			return;
		}
		
		if (TutorialUtils.CurrentFixedStep != 26)
		{
			DisableBackBtn();
		}
	}
	
	private void DisableBackBtn()
	{
		// Only release builds hide the button; nulling backButton makes later calls skip it.
		if (!Settings.Release)
		{
			return;
		}
		
		if (backButton != null)
		{
			NGUITools.SetActive(backButton.gameObject, false);
		}
		backButton = null;
	}
	
	private Component[] renderers;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
		HNDebug.Log("[WildcatScene Start]");
		
		CacheReferences();
		
		SocketsManager.instance.RegisterMessageHandler(this);
		
		Messenger.MarkAsPermanent(MessengerEventType.DUEL_RESULT_DID_APPEAR);
		// SelfCleanUp removes this listener itself, and OnDestroy removes it only if cleanup never
		// ran.
		Messenger.AddListener(MessengerEventType.DUEL_RESULT_DID_APPEAR, SelfCleanUp);
		
		CreateSelf();
		
		if (TutorialUtils.IsWildcat)
		{
			if (TutorialUtils.currentFixedStep == 23)
			{
				LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.CHALLENGER_2, LogSystem.TUTORIAL_SUBSTAGE.CHALLENGE_2_NPC_WELCOME);
			} else
			{
				LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.CHALLENGER_1, LogSystem.TUTORIAL_SUBSTAGE.CHALLENGE_1_NPC_WELCOME);
			}
		}
		
		// Day covers hours 7 through 17; isDayOrNight is false by day and true by night, and only
		// the matching sky stays active.
		if (DateTime.Now.Hour > 6 && DateTime.Now.Hour<18)
		{
			//日景
			nightSky.SetActive(false);
			isDayOrNight = false;
		}
		else
		{
			daySky.SetActive(false);
			isDayOrNight= true;
		}
		
		SaloonAudioController.instance.Stop();
		ChallengeAudioController.instance.PlayChallengeSound();
	}
	
	public void OnDestroy()
	{
		HNDebug.Log("[WildcatScene OnDestroy] selfCleanedUp = " + selfCleanedUp);
		
		SocketsManager.instance.UnregisterMessageHandler(this);
		
		if (!selfCleanedUp)
		{
			Messenger.RemoveListener(MessengerEventType.DUEL_RESULT_DID_APPEAR, SelfCleanUp);
		}
		
		instance = null;
	}
	
	public void OnBack()
	{
		ChallengeAudioController.instance.Stop();
		
		// Pending floor tweens and challenge triggers are cancelled, and Enable false makes
		// OnChallengedMessage ignore late messages; during a fade-out the saloon is not loaded.
		CancelInvoke("TweenOneFloor");
		CancelInvoke("TrigerChallenge");
		
		Enable = false;
		
		if (TutorialUtils.IsWildcat)
		{
			LogSystem.LogTutorialStage(
				LogSystem.TUTORIAL_SUBSTAGE.CHALLENGE_1_NPC_WELCOME,
				LogSystem.TUTORIAL_ACTION.BUTTON,
				LogSystem.TUTORIAL_CLICK_TYPE.NEGATIVE);
		}
		
		if (isFadingOut) {
			return;	
		}
		
		HNSceneManager.instance.LoadLevel("SaloonScene");
	}

	public void SendChallengeAnyoneMessage()
	{
		ChallengeAnyoneMessage challengeAnyoneMessage = null;
		
		// The tutorial sends no request and gets a mock challenge after 3 s; otherwise each
		// request carries a running count starting at 0.
		if (TutorialUtils.IsWildcat)
		{
			Invoke("ChallengeTutorialNPC", 3);	
		} else {
			challengeAnyoneMessage = new ChallengeAnyoneMessage();
			challengeAnyoneMessage.Count = challengeAnyoneCount;
			
			++challengeAnyoneCount;
			
			SocketsManager.instance.Send(challengeAnyoneMessage);	
		}
	}
	
	public void ChallengeTutorialNPC()
	{
		ChallengedMessage challengedMessage = TutorialUtils.MockChallengedMessage();	
		OnChallengedMessage(challengedMessage);
	}
	
	int challengeAnyoneCount = 0;
	
	public bool OnChallengeAnyoneFailedMessage(ChallengeAnyoneFailedMessage msg) 
	{
		// A failed match search retries after 1.5 s.
		Invoke ("SendChallengeAnyoneMessage", 1.5f);
		
		return true;
	}
	
	public bool OnChallengeFailedMessage(ChallengeFailedMessage msg) 
	{
		AlertDialogModule.Alert(msg.Dialog);
		// The alert always shows; the scene returns to the saloon unless the dialog is the
		// out-of-energy one.
		if (msg.Dialog == null ||
			msg.Dialog.Slug != AlertDialogModule.OUT_OF_ENERGY_SLUG) {
			HNSceneManager.instance.LoadLevel("SaloonScene");
		}
		
		//TUTORIAL
		if(TutorialUtils.CurrentFixedStep == 15)
		{
			LogSystem.LogTutorialStage(
				LogSystem.TUTORIAL_STAGE.CHALLENGER_1, 
				LogSystem.TUTORIAL_SUBSTAGE.CHALLENGE_1_NPC_INTRODUCE, 
				LogSystem.TUTORIAL_ACTION.POPUP, 
				LogSystem.TUTORIAL_CLICK_TYPE.POSITIVE);
		}
			
		return true;
	}
	
	public void Update()
	{
		// Starts once the character can show and animate: it requests a match, measures floor
		// spacing and starts the tween. Example: floors at x 0 and -20 give TweenUnitX 20.
		if (!started && wildcatCharacter != null && wildcatCharacter.ReadyToShow && wildcatCharacter.avatarAnim.CanPlay)
		{
			started = true;
			
			SendChallengeAnyoneMessage();
			
			TweenUnitX = Floors[0].transform.localPosition.x - Floors[1].transform.localPosition.x;
			
			TweenOneFloor();
		}
		
		if (isFadingOut) {
			SceneFadingOut();
		}
		
		if (!challengeFound)
		{
			ChallengeAudioController.instance.PlayFootstepsSound();
		} else {
			ChallengeAudioController.instance.StopFootstepsSound();
		}
	}
	
	#region challenge messages
	public bool OnChallengedMessage(ChallengedMessage msg) 
	{
		// While disabled, after back or fade-out, the scene acknowledges the message but does
		// nothing.
		if (!Enable) {
			// skip processing if not enabled
			return true;
		}
		
		iTween.Stop(this.BgToTween);
		CancelInvoke("TweenOneFloor");
		// Cached because Invoke cannot pass arguments; TrigerChallenge reads it 0.4 s later while
		// the hold animation plays.
		msgCached = msg;
		
		wildcatCharacter.PlayHoldAnimation();
		DisableBackBtn();
		Invoke("TrigerChallenge",0.4F);
		challengeFound=true;
		
		return true;
	}
	
	private void TrigerChallenge()
	{
		// If the socket dropped during the delay, the challenge is abandoned.
		if (!SocketsManager.instance.IsConnected()) {
			// skip due to socket fail
			return ;
		}
		
		// TUTORIAL
		if(TutorialUtils.CurrentFixedStep == 15)
		{
			LogSystem.LogTutorialStage(
				LogSystem.TUTORIAL_STAGE.CHALLENGER_1, 
				LogSystem.TUTORIAL_SUBSTAGE.CHALLENGE_1_NPC_INTRODUCE, 
				LogSystem.TUTORIAL_ACTION.SHOW, 
				LogSystem.TUTORIAL_CLICK_TYPE.POSITIVE);
		}
		else if (TutorialUtils.CurrentFixedStep == 23)
		{
			LogSystem.LogTutorialStage(
				LogSystem.TUTORIAL_STAGE.CHALLENGER_2, 
				LogSystem.TUTORIAL_SUBSTAGE.CHALLENGE_1_NPC_INTRODUCE, 
				LogSystem.TUTORIAL_ACTION.SHOW, 
				LogSystem.TUTORIAL_CLICK_TYPE.POSITIVE);
		}
		
		HNDebug.Log("[WildcatScene OnChallengedMessage]");
		AppController.instance.PrepareChallenge(msgCached, true, true);
	}
	
	public bool challengeFound=false;
	
	#endregion
	
	private ChallengedMessage msgCached;
	private bool started;
	
	#endregion
	

	
	/// <summary>
	/// Raises the opponent come out event.
	/// 开怪兽出现,背景移动,镜头拉近
	/// </summary>
	public void OnOpponentComeOut()
	{
		if (bgCamera3D.animation)
		{
			bgCamera3D.animation.Play(AnimationOpponentComeout);
			bgCamera3D.animation.PlayQueued(AnimationOpponentJump);
		}
		
	}
	
	/// <summary>
	/// Scenes the start fade out. begin to fadeout
	/// </summary>
	public  void SceneStartFadeOut()
	{
		HNDebug.Log("[WildcatScene SceneStartFadeOut] TutorialUtils.IsWildcat:" + TutorialUtils.IsWildcat);
		// Disables scene and HUD input; Update then calls SceneFadingOut every frame until it
		// clears isFadingOut.
		isFadingOut = true;
		Enable = false;
		if (hud)hud.Enable = false;
	}
	
	/// <summary>
	/// Scenes the fading out.
	/// </summary>
	public void SceneFadingOut()
	{
		
		if(renderers == null)
			renderers = gameObject.GetComponentsInChildren<Renderer>();
		
		// Recomputed each frame: the flag stays true while any renderer has alpha above 0 or the
		// background camera animation plays. Example: fadeSpeed 0.5 takes an opaque material to 0
		// in 2 s.
		isFadingOut = false;
		foreach (Renderer render in renderers)
		{
			if(render == null)
				continue;
			
			float alpha = render.material.color.a;
			alpha -= fadeSpeed * Time.deltaTime;
			alpha = Mathf.Clamp(alpha, 0f, 1f);
			render.material.color = new Color(render.material.color.r, render.material.color.g, render.material.color.b, alpha);
			
			if (render.material.color.a > 0f)
			{
				isFadingOut = true;
			}
		}
		
		if(!isFadingOut)
		{
			if(bgCamera3D.animation != null && bgCamera3D.animation.isPlaying)
				isFadingOut = true;
		}
		
		if (!isFadingOut)
		{
			SelfCleanUp();
		}
			
	}
	
	private void SelfCleanUp()
	{
		// The flag makes cleanup run once, whether it is reached from the fade-out or from the
		// duel-result event.
		if (selfCleanedUp) {
			return;
		}
		
		selfCleanedUp = true;
		
		Messenger.RemoveListener(MessengerEventType.DUEL_RESULT_DID_APPEAR, SelfCleanUp);
		
		HNDebug.Log("[WildcatScene SceneCleanUp] wildcatCharater == null? " + (wildcatCharacter == null));
		
		if(wildcatCharacter != null)
		{
			wildcatCharacter.UnspawnAvatar();
		}
		
		Destroy(this.gameObject);
	}
	
	private bool selfCleanedUp = false;
	
	public static WildcatScene instance;
	
	
	private void CreateSelf()
	{
		this.wildcatCharacter 			= WildcatCharacter.CreateCharacter(false);
		
		this.wildcatCharacter.TransformRef.parent = this.transformRef;
	}
	
	
	
	/// <summary>
	/// 使地板移动一个单位地板,背景
	/// </summary>
	private void TweenOneFloor()
	{
		// Slides the background one floor spacing along X, linearly over 3.5 s, and then calls
		// OnTweenEnd.
		Vector3 nextPosition = this.BgToTween.transform.position + new Vector3(TweenUnitX, 0, 0);
		iTween.MoveTo( BgToTween, iTween.Hash( "position", nextPosition, "time", BG_TWEEN_TIME, "easetype", "linear", "onCompleteTarget", this.gameObject, "onComplete", "OnTweenEnd"));
	}
	
	private void OnTweenEnd()
	{
		// Moves the leading floor beyond the last one, restarts the tween and rotates the array to
		// match. Example: floors at 0, -20 and -40 with spacing 20 become -20, -40 and -60.
		Floors[0].transform.localPosition = Floors[2].transform.localPosition - new Vector3(TweenUnitX, 0, 0);
		TweenOneFloor();
		
		GameObject first = Floors[0];
		Floors[0] = Floors[1];
		Floors[1] = Floors[2];
		Floors[2] = first;
	}
	
}
