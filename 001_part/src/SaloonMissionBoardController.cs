/*
 * Draws one mission board in one of three modes from the Hashtable built by SaloonMissionBoard.
 * The modes are no mission, a countdown to an inactive mission's activation, and an active mission
 * with boss name, hint, progress and boss image. Awake caches the child widgets by name. LoadData
 * then resets every widget's visibility and sends the data to the matching Update method. The
 * countdown mode starts the UpdateTimer coroutine, which rewrites the time label every 0.2 seconds
 * until the activation time is reached. The boss image loader is created on first use, so the
 * other modes check it before hiding it.
 */
using System;
using System.Collections;
using UnityEngine;

public class SaloonMissionBoardController : HNViewController {
	protected UILabel progressBoss;
	protected UILabel progress;
	protected UILabel caught;
	protected UILabel hintText;
    protected UILabel name;
    protected UILabel time;
    protected UISprite dailyDeputyBg;
    protected UISprite nextMissionText;
    protected UISprite wantedImg;
    protected UISprite resultWinnerAvatarBg;
    protected UISprite dividingLine;
    protected UISprite background;
	protected BossImageLoader bossImage;
    protected double activationTime;  // millisec
	protected static readonly Color DEFAULT_COLOR = new Color(91.0f/255.0f, 46.0f/255.0f, 0, 1);
	protected static readonly Color COMPLETED_COLOR = new Color(130.0f/255.0f, 130.0f/255.0f, 130.0f/255.0f, 1);
	protected static readonly string UPDATE_TIMER_FUNCTION = "UpdateTimer";
	
	/// <summary>
	/// The prefab must contain every child named here with the right component; if one is missing,
	/// GetComponent is called on null and Awake throws.
	/// </summary>
	public override void Awake () {
		base.Awake();		
		progressBoss = transform.Find("LabelBossProgress").GetComponent<UILabel>();
		progress = transform.Find("LabelProgress").GetComponent<UILabel>();
		caught = transform.Find("LabelCaught").GetComponent<UILabel>();
		hintText = transform.Find("LabelHintText").GetComponent<UILabel>();
		name = transform.Find("LabelName").GetComponent<UILabel>();
		time = transform.Find("LabelTime").GetComponent<UILabel>();
        dailyDeputyBg = transform.Find("SpriteDailyDeputyBg").GetComponent<UISprite>();
        nextMissionText = transform.Find("SpriteNextMissionText").GetComponent<UISprite>();
		wantedImg = transform.Find("SpriteWanted").GetComponent<UISprite>();
        resultWinnerAvatarBg = transform.Find("SpriteResultWinnerAvatarBg").GetComponent<UISprite>();
        dividingLine = transform.Find("SpriteDividingline").GetComponent<UISprite>();
        background = transform.Find("SpritePaperBg").GetComponent<UISprite>();
	}
	
	/// <summary>
	/// This restores the default active-mission layout, so a mode shown by an earlier LoadData
	/// cannot leave widgets visible or hidden in the next one.
	/// </summary>
	protected virtual void ResetLabelState() {
        nextMissionText.gameObject.SetActive(false);
        time.gameObject.SetActive(false);
        progressBoss.gameObject.SetActive(false);
        caught.gameObject.SetActive(false);
        dailyDeputyBg.gameObject.SetActive(false);
        name.gameObject.SetActive(true);
        wantedImg.gameObject.SetActive(true);
        resultWinnerAvatarBg.gameObject.SetActive(true);
        hintText.gameObject.SetActive(true);
		progress.gameObject.SetActive(true);
        dividingLine.gameObject.SetActive(true);
        background.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// The keys are checked in the same order that PrepareBasicData returns early. UpdateHint must
	/// run before UpdateBoss, because UpdateBoss overrides the hint colour that UpdateHint sets.
	/// </summary>
	public override void LoadData (System.Collections.Hashtable data) {
		ResetLabelState();
		if (data.Contains("noMission")) {
			UpdateNoMission(data);
			return;
		} else if (data.Contains("activationTime")) {
			UpdateIncoming(data);
			return;
		}
		UpdateHint(data);
		UpdateProgress(data);
		UpdateBossImage(data);
		
		if (data.Contains("progressBoss")) {
			UpdateBoss(data);
		}
	}

    protected void UpdateNoMission(System.Collections.Hashtable data)
    {
        name.gameObject.SetActive(false);
        wantedImg.gameObject.SetActive(false);
        resultWinnerAvatarBg.gameObject.SetActive(false);
        dividingLine.gameObject.SetActive(false);
        progress.gameObject.SetActive(false);
        hintText.gameObject.SetActive(false);
        // bossImage stays null until the first active mission has been drawn, so these modes can
        // run before the loader exists.
        if (bossImage)
        {
            bossImage.gameObject.SetActive(false);
        }
    }
	
	protected virtual void UpdateIncoming(System.Collections.Hashtable data) {
        wantedImg.gameObject.SetActive(false);
        resultWinnerAvatarBg.gameObject.SetActive(false);
        name.gameObject.SetActive(false);
		progressBoss.gameObject.SetActive(false);
		progress.gameObject.SetActive(false);
		caught.gameObject.SetActive(false);
        dailyDeputyBg.gameObject.SetActive(false);
        dividingLine.gameObject.SetActive(false);
        if (bossImage)
        {
            bossImage.gameObject.SetActive(false);
        }

        nextMissionText.gameObject.SetActive(true);
        time.gameObject.SetActive(true);
        background.gameObject.SetActive(false);

		// The value is stored in the field because the UpdateTimer coroutine keeps reading it
		// after this method returns.
		activationTime = Convert.ToDouble(data["activationTime"]);
		TimeSpan deltaTime = ServerTimeToLocalDelta(activationTime);
       
		HNLocalizationUtils.SetUILabelText(time, FormatDeltaTime(deltaTime));
      
		// The coroutine is started by name through the UPDATE_TIMER_FUNCTION constant, which must
		// match the UpdateTimer method name.
		StartCoroutine(UPDATE_TIMER_FUNCTION);
	}
	
	protected void UpdateBoss(System.Collections.Hashtable data) {
		HNLocalizationUtils.SetUILabelText(progressBoss, data["progressBoss"].ToString());
		progressBoss.alpha = 1.0f;
		progressBoss.gameObject.SetActive(true);
		progress.gameObject.SetActive(false);
		hintText.color = COMPLETED_COLOR;
	}
	
	protected void UpdateHint(System.Collections.Hashtable data) {
		HNLocalizationUtils.SetUILabelText(name, data["bossName"].ToString());
		HNLocalizationUtils.SetUILabelText(hintText, data["hintText"].ToString());
		hintText.color = DEFAULT_COLOR;
	}
	
	protected void UpdateProgress(System.Collections.Hashtable data) {
		HNLocalizationUtils.SetUILabelText(progress, data["progress"].ToString());
	}
	
	protected void UpdateBossImage(System.Collections.Hashtable data) {
		if (bossImage == null) {
			bossImage = transform.Find("TextureBossImage").gameObject.AddComponent<BossImageLoader>();
		}
		// The slot's image number is one more than bossSlug, padded to two digits. For example, a
		// bossSlug of 0 gives slugNumber 1 and "boss_01.png", and a bossSlug of 9 gives 10 and
		// "boss_10.png".
		int slugNumber = Convert.ToInt32(data["bossSlug"]) + 1;
		bossImage.Slug = "boss_" + (slugNumber > 9 ? string.Empty + (slugNumber) : "0" + (slugNumber)) + ".png";
		bossImage.Reset();
	}
	
	/// <summary>
	/// Each pass recomputes the remaining time from activationTime and the current UTC clock. Once
	/// the difference is zero or negative, the label shows the fixed zero string and the coroutine
	/// ends.
	/// </summary>
	protected System.Collections.IEnumerator UpdateTimer() {
		while (true) {
			TimeSpan deltaTime = ServerTimeToLocalDelta(activationTime);
			
			if (deltaTime.Ticks <= 0) {
				HNLocalizationUtils.SetUILabelText(time, FormatZeroString());
				yield break;
			}
			
			activationTime -= 0.2f;
			HNLocalizationUtils.SetUILabelText(time, FormatDeltaTime(deltaTime));
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// The server value goes through Misc.EpochToUniversalTime and then the current socket's
	/// ConvertToLocalTime. DateTime.UtcNow is subtracted from the result, so a positive span means
	/// activation is still ahead.
	/// </summary>
	private TimeSpan ServerTimeToLocalDelta(double serverActivationTime) {
		DateTime serverCIC = Misc.EpochToUniversalTime(serverActivationTime);
		DateTime activationTime = SocketsManager.instance.curSocket.ConvertToLocalTime(serverCIC);
		
		return activationTime - DateTime.UtcNow;
	}
	
	/// <summary>
	/// TotalHours is cast to int, which truncates it, and the minutes are the 0–59 part. For
	/// example, a span of 1 day 2 hours 5 minutes 40 seconds gives "26h 5min".
	/// </summary>
	protected string FormatDeltaTime(TimeSpan deltaTime) {
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append(((int)deltaTime.TotalHours).ToString() + "h " + deltaTime.Minutes.ToString() + "min");
		return builder.ToString();
	}
	
	private string FormatZeroString() {
		return "00:00:00";
	}
}
