/*
 * Plays mission board transitions from the flag table that MissionBoard builds. LoadData sends
 * tables without "update" to the base loader. Otherwise it resets the labels and handles the
 * no-mission and incoming cases. Then it stores the table in `data` and uses Invoke to schedule
 * one animation chain by method name. The scheduled methods and tween callbacks read `data` later,
 * so a second LoadData before they run changes what they show.
 */
using UnityEngine;
using System.Collections;

public class MissionBoardController : SaloonMissionBoardController {
	private Hashtable data;
	protected UITexture bossCaughtFence;
	protected UISprite nextPaperBg; 

	private int progressAnimateCnt;

	public override void Awake() {
		base.Awake ();
		bossCaughtFence = transform.Find ("TextureBossCaughtFence").GetComponent<UITexture> ();
		nextPaperBg = transform.Find ("SpriteNextPaperBg").GetComponent<UISprite> ();

		// The boss line starts hidden and transparent so that AnimateToBoss can fade it in from
		// zero.
		progressBoss.alpha = 0f;
		progressBoss.gameObject.SetActive(false);
	}

	protected override void ResetLabelState() {
		base.ResetLabelState ();
		bossCaughtFence.gameObject.SetActive (false);
		nextPaperBg.gameObject.SetActive (false);
	}

	public override void LoadData(Hashtable newData)
	{	
		if (!newData.Contains ("update")) {
			base.LoadData (newData);
			return;
		}

		ResetLabelState ();
		if (newData.Contains("noMission")) {
			UpdateNoMission (newData);
			return;
		} else if (newData.Contains("activationTime")) {
			UpdateIncoming(newData);
			return;
		}

		UpdateHint(newData);
		UpdateBossImage (newData);
		progressBoss.gameObject.SetActive (false);

		data = newData;
		
		if (data.Contains("goToBossStep")) {
			hintText.color = COMPLETED_COLOR;

			Invoke ("AnimateUpdate", 0.3f);
			// The flicker starts at 0.3s and runs eight 0.2s tweens, ending near 1.9s, before the
			// switch to the boss line at 2.2s.
			Invoke ("AnimateToBoss", 2.2f);
		} else if (data.Contains("caughtBoss")) {
			progressBoss.gameObject.SetActive(true);

			Invoke ("AnimateBossCaught", 0.3f);
		} else if (data.Contains ("replaceMission")) {
			AnimateReplace();
		} else if (data.Contains ("updateMission")) {
			Invoke ("AnimateUpdate", 0.3f);
		}
	}

	protected void AnimateUpdate() {
		progressAnimateCnt = 0;
		progress.alpha = 1f;
		progress.gameObject.SetActive (true);
		TweenAlpha tweenAlpha = TweenAlpha.Begin(progress.gameObject, .2f, 0f);
		tweenAlpha.onFinished = ReplaceDescription;
	}

	protected override void UpdateIncoming (Hashtable data) {
		base.UpdateIncoming (data);

		// ResetLabelState hides this background, so the incoming state must turn it back on after
		// the base update.
		nextPaperBg.gameObject.SetActive (true);
	}

	protected void ReplaceDescription(UITweener tween) {
		// Each call sets the text again and tweens toward 1 minus the current alpha. Each tween
		// ends at its full target, so the alpha toggles: call 1 goes to 1, call 2 to 0, and call 7
		// to 1, leaving the label visible.
		HNLocalizationUtils.SetUILabelText (progress, data["updatedDescription"].ToString ());
		TweenAlpha tweenAlpha = TweenAlpha.Begin(progress.gameObject, .2f, 1f - progress.alpha);

		++progressAnimateCnt;
		if (progressAnimateCnt < 7) {
			tweenAlpha.onFinished = ReplaceDescription;
		}
	}

	protected void AnimateBossCaught() {
		// Only the hint fade's finish moves the chain on; the boss line fades alongside it.
		TweenAlpha tweenAlpha = TweenAlpha.Begin(hintText.gameObject, .2f, 0f);
		tweenAlpha.onFinished = OnAnimateBossCaught;

		TweenAlpha.Begin (progressBoss.gameObject, .2f, 0f);
	}

	protected void OnAnimateBossCaught(UITweener tween) {
		dividingLine.gameObject.SetActive (false);
        caught.alpha = 0f;
		caught.gameObject.SetActive (true);
		TweenAlpha tweenAlpha = TweenAlpha.Begin(caught.gameObject, .4f, 1f);

		dailyDeputyBg.alpha = 0f;
		dailyDeputyBg.gameObject.SetActive (true);
		TweenAlpha.Begin(dailyDeputyBg.gameObject, .4f, 1f);
        
		// The fence appears only after the caught label has fully faded in.
		tweenAlpha.onFinished = ActiveBossCaughtFence;
	}

	protected void ActiveBossCaughtFence(UITweener tween) {
		bossCaughtFence.gameObject.SetActive (true);
	}

	protected void AnimateToBoss() {
		hintText.color = COMPLETED_COLOR;
		HNLocalizationUtils.SetUILabelText (progressBoss, data["progressBoss"].ToString ());
		progressBoss.alpha = 0f;
		progressBoss.gameObject.SetActive (true);
		
		progress.gameObject.SetActive (false);

		TweenAlpha.Begin (progressBoss.gameObject, .5f, 1f);
	}

	protected void AnimateReplace() {
		// Passes null because the parameter only exists to match the tween callback signature.
		ReplaceMission (null);
	}

	protected void ReplaceMission(UITweener tween) {
		base.LoadData (data);

		// Earlier animations may have left these labels at zero alpha, so a replaced mission
		// restores them all.
		caught.alpha = 1f;
		dailyDeputyBg.alpha = 1f;
		hintText.alpha = 1f;
		progress.alpha = 1f;
		progressBoss.alpha = 1f;
	}
}
