/*
 * Runs the practice duel against three cardboard targets and uses it to drive the shooting
 * tutorial. Start builds the player, the targets and the GUI, waits a few frames, begins the duel
 * and then applies the current tutorial step. TutorialUtils.CurrentFixedStep decides which targets
 * stand, what GUI hints show and what happens when a target falls. Each kill runs OpponentDead,
 * which either advances the tutorial or, once every target is down, offers "practice more" or
 * "finish" through an alert. "Finish" leads to a story comic or the saloon scene. The target list
 * is static and is shared by every instance of this scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PracticeDuelScene : DuelScene
{
	protected const int RELOAD_1_BULLET_NUMBER = 2;

	public override IEnumerator Start ()
	{
		isPracticingMore = false;

		SaloonAudioController.instance.Stop ();

		CacheReferences ();

		CreatePlayer ();

		CreateOpponents();

		CreateGUI ();

		// Paired with UnmarkBusy in OnDestroy, so the player stays marked busy for the whole life
		// of the scene.
		HNPlayerStateManager.MarkBusy();

		yield return 0;

		// wait for 2 frames, so that all scenes will be awake. Sometimes awake of DuelContext is not called,
		// so the instance is created by Duel scene, which is not correct.
		yield return 0;

		// Begin is only called when the duel has not started yet, so a phase that is already
		// running is not restarted.
		if (phase == BehaviourPhase.Idle) {
			HNDebug.Log ("[PracticeDuelScene Start] invoke Begin()");
			Begin ();
		}

		yield return 0;

		// Cached only after the third frame wait. UpdateForTutorial and SetGuiForTutorial use it
		// without a null check, so they must not run before this line.
		bulletManagerTransform = player.weapon.bulletManager.transform;

		// 要reload一颗子弹
		if (TutorialUtils.IsWaitingReload) {
			// Leaves the weapon with 2 bullets, so the reload step of the tutorial has room to
			// reload.
			player.weapon.ForceSetBulletNumber(RELOAD_1_BULLET_NUMBER);
		}

		// All targets stand first, and UpdateTutorialStatus then knocks some down again according
		// to the step.
		ReviveAll();

		UpdateForTutorial();

		UpdateTutorialStatus ();
	}
	
	public override void OnLevelWillUnload ()
	{
		UnregisterHandlers ();

		Enable = false;

		if (player) {
			if (player.weapon) {
				player.weapon.End ();
			}

			if (player.item) {
				player.item.End ();
			}
		}

		SocketsManager.instance.UnregisterMessageHandler (this);

		// Unblocks only when this scene is still the current one, so another scene that is already
		// loaded is not touched.
		if (HNSceneManager.instance.currentScene == this) {
			HNSceneManager.instance.currentScene.Unblock();
		}
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();

		// The list is static, so it is emptied here. Otherwise a later instance would keep the
		// destroyed targets from this one.
		cardboards.Clear ();

		HNPlayerStateManager.UnmarkBusy ();

		// Only a practice-type context is reset, so a context set up for another duel type
		// survives.
		if (DuelContext.instance != null && DuelContext.instance.duelType == DuelContext.DuelType.Practice)
		{
			DuelContext.Reset();
		}
	}

	protected void CreateOpponents() {
		// The first target also fills the inherited opponent field. List order is left (x −2),
		// middle (x 6), right (x 13), and SetOpponentsForTutorial uses these indices.
		opponent = (Instantiate(Resources.Load("Duel/CardboardOpponent", typeof(GameObject))) as GameObject).GetComponent<CardboardOpponentController>();
		opponent.transform.localPosition = new Vector3(-2f, 0, 8f);

		GameObject cardboardOpponentGo = Instantiate(Resources.Load("Duel/CardboardOpponent", typeof(GameObject))) as GameObject;
		cardboardOpponentGo.transform.localPosition = new Vector3(6f, 0, 4f);
		
		CardboardOpponentController cardboardOpponent = cardboardOpponentGo.GetComponent<CardboardOpponentController>();

		GameObject cardboardOpponentGo2 = Instantiate(Resources.Load("Duel/CardboardOpponent", typeof(GameObject))) as GameObject;
		cardboardOpponentGo2.transform.localPosition = new Vector3(13f, 0, 19f);

		CardboardOpponentController cardboardOpponent2 = cardboardOpponentGo2.GetComponent<CardboardOpponentController>();

		cardboards.Add (opponent as CardboardOpponentController);
		cardboards.Add (cardboardOpponent);
		cardboards.Add (cardboardOpponent2);
	}

	/// <summary>
	/// Holds the index chosen last time, so steps 7–11 never show the same target twice in a row.
	/// </summary>
	protected int lastRandomIndex = 0;
	protected Transform bulletManagerTransform;

	// 各种和教程有关的更新
	protected void UpdateForTutorial() {
		if (TutorialUtils.IsAfterPractice) {
			return;
		}

		// bullet manager上升
		bulletManagerTransform.localPosition = new Vector3(bulletManagerTransform.localPosition.x, -99, bulletManagerTransform.localPosition.z);

		// 左移
		if (TutorialUtils.CurrentFixedStep < 7) {
			// Before step 7 the bar is moved 1 world unit left. SetGuiForTutorial moves it 1 unit
			// right from step 7 on, but only while its local x is below −100.
			bulletManagerTransform.position = new Vector3(bulletManagerTransform.position.x - 1f, bulletManagerTransform.position.y, bulletManagerTransform.position.z);
		}
	}

	protected void UpdateTutorialStatus() {
		if (TutorialUtils.IsAfterPractice) {
			return;
		}

		if (gui != null && gui.tutorialHead != null) {
			gui.tutorialHead.DisplayedText = TutorialUtils.TutorialHeadMessage;
		}

		SetOpponentsForTutorial ();

		SetGuiForTutorial ();
	}

	// 设置若干个对手
	protected void SetOpponentsForTutorial() {
		// Step 3 leaves only the middle target standing (index 1). Step 4 leaves the left and
		// right targets (0 and 2). Steps 7–11 leave one random target. Every other step raises all
		// three.
		switch (TutorialUtils.CurrentFixedStep) {
		case 3: // 瞄准，于是中间的活着
			KillAll();
			cardboards[1].isDead = false;
			break;
		case 4: // 开枪，使得左右两边的活着
			KillAll();
			cardboards[0].isDead = cardboards[2].isDead = false;
			break;
		case 7: // 五颗子弹，依次如下
		case 8:
		case 9:
		case 10:
		case 11:
			KillAll ();
			// Draws again until the result differs from lastRandomIndex; for example, if the last
			// index was 0, any draw of 0 is repeated.
			int randomIndex = NGUITools.RandomRange (0, cardboards.Count - 1);
			while (randomIndex == lastRandomIndex) {
				randomIndex = NGUITools.RandomRange (0, cardboards.Count - 1);
			}

			CardboardOpponentController cardboard = cardboards [randomIndex];
			lastRandomIndex = randomIndex;

			cardboard.isDead = false;
			break;
		default:
			ReviveAll();
			break;
		}
	}

	// 设置gui
	protected void SetGuiForTutorial() {
		// Steps 3 and 4 show the aiming prompt and make the settings pulse. Step 5 hides the
		// prompt, keeps the settings pulsing and logs the rules stage. Step 12 disables the
		// settings. Any other step just hides the prompt.
		switch (TutorialUtils.CurrentFixedStep) {
		case 3: // 瞄准，设置启用设置，和设置的动画提示
		case 4: // 开枪，依然需要这些东西
			
			if (gui.aimingPrompt) {
				gui.aimingPrompt.gameObject.SetActive (true);
			}
			
			gui.practiceSettings.EnableSettings ();
			gui.practiceSettings.EnableScaleAnimation(3);

			break;
		case 5:
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.SherrifIntroducesRules, LogSystem.TUTORIAL_SUBSTAGE.PracticingDueling, LogSystem.TUTORIAL_ACTION.Show);
			
			if (gui.aimingPrompt) {
				gui.aimingPrompt.gameObject.SetActive (false);
			}

			gui.practiceSettings.EnableSettings ();
			gui.practiceSettings.EnableScaleAnimation(3);
			break;


		case 12:
			gui.practiceSettings.Disable ();
			break;

		default:
			if (gui.aimingPrompt) {
				gui.aimingPrompt.gameObject.SetActive (false);
			}
			break;
		}

		// 开枪后改变颜色
		if (TutorialUtils.CurrentFixedStep > 4) {
			player.weapon.crosshair.ChangeToDefaultColor();
		}

		// 下降到最后一颗子弹，归位到最初的位置
		if (TutorialUtils.CurrentFixedStep >= 7) {
			if (bulletManagerTransform.localPosition.x < -100) {
				Vector3 endPosition = new Vector3(bulletManagerTransform.position.x + 1f, bulletManagerTransform.position.y, bulletManagerTransform.position.z);
				bulletManagerTransform.position = endPosition;
			}
		}
	}

	public override OpponentController GetOpponentForHit (RaycastHit hit)
	{
		// The collider sits on a child of the target's root, so the hit is matched on the parent
		// transform. A hit on anything else returns null.
		foreach (CardboardOpponentController opponent in cardboards) {
			if (opponent.transform == hit.transform.parent) return opponent;
		}

		return null;
	}

	public override void SendEscapeMessage ()
	{
		HNSceneManager.instance.LoadLevel("PreSaloonScene");
	}
	
	public void OpponentDead (CardboardOpponentController o) {
		// 有过教程啦
		if (TutorialUtils.CurrentFixedStep > 23) {
			HandleNormalOpponentDead(o);
		} 
		// 处理教程
		else {
			HandleTutorialOpponentDead(o);
		}
	}
	
	/// <summary>
	/// Static, so it is shared by every instance of this scene; OnDestroy clears it.
	/// </summary>
	static List<CardboardOpponentController> cardboards = new List<CardboardOpponentController>();

	protected bool HasOpponentAlive {
		get {
			foreach (CardboardOpponentController cardboardOpponent in cardboards) {
				if (!cardboardOpponent.isDead) return true;
			}

			return false;
		}
	}
	
	protected bool isPracticingMore = false;
	protected int practiceMoreCount = 0;

	protected void HandleNormalOpponentDead(CardboardOpponentController o) {
		// 如果还有对手活着，继续
		if (HasOpponentAlive) return;

		// At tutorial steps up to 12, after "practice more" was picked (practiceMoreCount is 1),
		// clearing a wave raises the targets once more and the count becomes 2. Clearing the next
		// wave brings up the alert. So one choice gives two waves.
		if (TutorialUtils.CurrentFixedStep <= 12 && isPracticingMore && practiceMoreCount < 2) { // Practice more
			ReviveAll();
			practiceMoreCount++;
		}
		
		// 所有对手都死光，显示提示
		else {
			isPracticingMore = false;
			
			ShowAlert ();
		}
	}

	/// <summary>
	/// The button is told apart only by comparing its id with the localized "practice more" title;
	/// any other id counts as "finish".
	/// </summary>
	protected void OnAlert(string buttonId, string inputText, object context) {
		// 继续杀
		if (buttonId == HNStrings.Get(HNString.PRACTICE_PRACTICE_MORE_BUTTON_TITLE)) {
			// 教程，记录下来
			if (TutorialUtils.CurrentFixedStep <= 12) {
				LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.SherrifIntroducesRules, LogSystem.TUTORIAL_SUBSTAGE.PracticeMoreOrFinish, LogSystem.TUTORIAL_ACTION.Click, LogSystem.TUTORIAL_CLICK_TYPE.PracticeMore);
			}

			ReviveAll();

			if(TutorialUtils.CurrentFixedStep <= 12) {
				isPracticingMore = true;
				practiceMoreCount = 1;
			}
		}
		
		// 一般地，不再杀
		else {
			// At step 12, "finish" runs the unload teardown by hand and shows the comic. Outside
			// that step it stops the scene, blocks input and loads the saloon scene
			// asynchronously.
			if (TutorialUtils.CurrentFixedStep == 12) { // 教程直接显示故事comic
				LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.SherrifIntroducesRules, LogSystem.TUTORIAL_SUBSTAGE.PracticeMoreOrFinish, LogSystem.TUTORIAL_ACTION.Click, LogSystem.TUTORIAL_CLICK_TYPE.FinishPractice);

				OnLevelWillUnload ();
				ShowStoryComic();

			} else {
				Stop ();
				HNSceneManager.instance.currentScene.Block ();
				StartCoroutine (PreLoadSaloon ());
			}
		}
	}

	protected void ShowStoryComic() {
		List<string> pageNames = new List<string> ();
		pageNames.Add ("caught");
		pageNames.Add ("in_prison");

		ComicFullScreenScene.OpenScene (pageNames, true, HNSceneManager.SCENE_TRANSITION.CrossFade, ComicFinished);
	}

	public void ComicFinished(string pageName) {
		// Runs when the comic ends: scene objects and the NGUI camera are turned back on before
		// sign-up is prepared.
		ActiveUnuseObjects (true);
		ActiveNGUISceneCamera (true);
		AppController.instance.PrepareSignUp ();
	}

	protected IEnumerator PreLoadSaloon() {
		yield return HNSceneManager.instance.LoadLevelAsync ("PreSaloonScene");
	}

	protected void ResetCrossHairColor() {
		if (player != null) {
			player.weapon.crosshair.ChangeToDefaultColor();
		}
	}
	
	// 有教程改变了被杀之后的反应
	protected void HandleTutorialOpponentDead(CardboardOpponentController o) {
		HNDebug.Log("[PracticeDuelScene HandleTutorialOpponentDead] tutorial step: " + TutorialUtils.CurrentFixedStep);
		// Step 3 moves to the next step as soon as the aimed target falls, and then resets the
		// crosshair colour. Steps 4, 5 and 7–10 only refresh the targets and the GUI.
		switch (TutorialUtils.CurrentFixedStep) {
		case 3:
			LogSystem.LogTutorialStage (LogSystem.TUTORIAL_STAGE.SherrifIntroducesRules, LogSystem.TUTORIAL_SUBSTAGE.Aim, LogSystem.TUTORIAL_ACTION.Aim);
			TutorialUtils.GoToNextFixedStep ();
			UpdateTutorialStatus ();
			ResetCrossHairColor();

			break;
		case 4:
		case 5:
		case 7:
		case 8:
		case 9:
		case 10:
			UpdateTutorialStatus ();
			break;

		// 到达第11步，跳转到故事comic
		case 11:
			// Advances the step and shows its message. The step is then set to 12 outright before
			// the comic opens, whatever GoToNextFixedStep produced.
			TutorialUtils.GoToNextFixedStep ();

			gui.tutorialHead.DisplayedText = TutorialUtils.TutorialHeadMessage;

			TutorialUtils.CurrentFixedStep = 12;
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.SherrifIntroducesRules, LogSystem.TUTORIAL_SUBSTAGE.PracticeMoreOrFinish, LogSystem.TUTORIAL_ACTION.Click, LogSystem.TUTORIAL_CLICK_TYPE.FinishPractice);
			
			OnLevelWillUnload();
			ShowStoryComic();
			break;

		case 12:
			// Step 12 clears the tutorial text and hands over to the normal all-dead flow.
			gui.tutorialHead.DisplayedText = string.Empty;

			HandleNormalOpponentDead(o);
			break;

		default:
			break;
		}
	}

	// 显示选择 practice more还是finish
	protected void ShowAlert() {
		// Ends the weapon's trigger before the dialog takes over the screen.
		player.weapon.TriggerEnd();

		AlertDialogData data = new AlertDialogData (null, OnAlert);
		data.slug = "PRACTICEMOREORFINISH";
		// Confirm means finish and cancel means practice more; OnAlert depends on this mapping
		// through the cancel title.
		data.confirmButtonTitle = HNStrings.Get(HNString.PRACTICE_FINISH_BUTTON_TITLE);
		data.cancelButtonTitle = HNStrings.Get(HNString.PRACTICE_PRACTICE_MORE_BUTTON_TITLE);
		data.buttonLayout = TDIALOG_STYLE.TDIALOG_STYLE_DEFAULT;

		LogSystem.LogTutorialStage (LogSystem.TUTORIAL_STAGE.SherrifIntroducesRules, LogSystem.TUTORIAL_SUBSTAGE.PracticeMoreOrFinish);
		AlertDialogModule.Alert (data);
	}

	protected void ReviveAll() {
		foreach (CardboardOpponentController cardboardOpponent in cardboards) {
			cardboardOpponent.isDead = false;
		}
	}

	protected void KillAll() {
		foreach (CardboardOpponentController cardboardOpponent in cardboards) {
			cardboardOpponent.isDead = true;
		}
	}
	
	public override void OnFingerDown (int fingerIndex, Vector2 fingerPos)
	{
		// 只接受第一个手指
		if (fingerIndex != 0 || !Running) return;
		
		if (player.isDebugPanelShowing) return;
		
		// 按在设置上不响应
		if (gui.SettingsButtonAt(fingerPos)) return;
		
		player.OnFingerDown(fingerPos);
	}
	
	public override void OnFingerUp (int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		if (fingerIndex != 0 || !Running) return;
		
		// debug面板显示时不响应
		if(player.isDebugPanelShowing) return;
		
		// 按在发射按钮上不响应
		if(gui.RunButtonIsAt(fingerPos)) return;
		
		// 按在设置按钮上，设置器
		if(gui.SettingsButtonAt(fingerPos)) {
			// Releasing a finger on the settings button opens the control settings instead of
			// passing the touch to the player. A release on the run button is ignored.
			player.SetControls();
			return;
		}
		
		player.OnFingerUp(fingerPos);
	}
	
	public override void OnDrag (int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
		// Unlike the finger handlers, a drag is not gated on Running or on the debug panel.
		if (fingerIndex != 0) return;
		
		player.OnDrag(delta);
	}
}
