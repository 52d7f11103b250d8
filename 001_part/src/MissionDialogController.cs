/*
 * Runs the mission detail popup as a single live instance. Awake stores it in the static
 * `instance` and disables every active FingerGestures; OnDestroy re-enables them and unblocks the
 * current scene. LoadData fills the labels from a hashtable, decides whether the popup targets the
 * boss step, and records the mission id, boss name and wampum cost. OnClick reads these values
 * later. Clicks on any child with a BoxCollider go to OnClick, which acts on the clicked object's
 * name.
 */
using UnityEngine;
using System.Collections;

public class MissionDialogController : MonoBehaviour {
	public static MissionDialogController instance;

	public UILabel progressBoss;
	public UILabel progress;
	public UILabel hintText;
	public UILabel name;
	public UILabel rewardExp;
	public UILabel rewardMoney;
	public UILabel rewardStar;
	public UILabel autocompleteWampum1;
	public UILabel autocompleteWampum2;

	public GameObject autocompleteGO1;
	public GameObject autocompleteGO2;
	public GameObject fightButtonGo;

	public UISprite iscompletedStep1;
	public UISprite iscompletedStep2;
	public UISprite tutorialArrow;

	public UISprite wantedImg;
	public UISprite resultWinnerAvatarBg;

	private string bossName = string.Empty;
	private int mission_id = -1;
	private FingerGestures[] gestures;
	private bool isToFightBoss = false;
	private int need_wampum = 0;

	void Start() {
		InitUIEventListener ();

		// The arrow appears only before fixed tutorial step 23, and only after a 2.5 second delay.
		if (TutorialUtils.CurrentFixedStep < 23) {
			Invoke ("ShowTutorialArrow", 2.5f);
		}
	}

    private void ShowTutorialArrow() {
        LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.Stage15, LogSystem.TUTORIAL_SUBSTAGE.Substage56, LogSystem.TUTORIAL_ACTION.Action31);
        tutorialArrow.gameObject.SetActive(true);
        // The punch loops, so the arrow keeps pulsing while the popup exists.
        iTween.PunchScale(tutorialArrow.gameObject, iTween.Hash("time", 0.5f, "amount", new Vector3(20f, 20f, 0f), "loopType", iTween.LoopType.loop));
    }

	void Update () {
	}

	public static void DestroyInstance() {
		if (instance != null) {
			// Destroying the object also runs OnDestroy, which clears `instance` and restores
			// gestures.
			Destroy (instance.gameObject) ;
			instance = null ;
		}
	}
	
	public void Awake () {
		instance = this ;
		// OnDestroy looks up the active gestures again instead of reusing this array.
		gestures = NGUITools.FindActive<FingerGestures>();
		
		for (int i = 0; i < gestures.Length; ++i)
		{
			gestures[i].enabled = false;
		}
		
		BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
		bossName = string.Empty;
		mission_id = -1;

		need_wampum = 0;
	}

	public void OnDestroy() {
		instance = null ;

		FingerGestures[] gestures = NGUITools.FindActive<FingerGestures>();
		
		for (int i = 0; i < gestures.Length; ++i)
		{
			gestures[i].enabled = true;
		}
		if (HNSceneManager.instance != null && HNSceneManager.instance.currentScene != null)
		{
			HNSceneManager.instance.currentScene.Unblock ();
		}
	}

	private void InitUIEventListener() {
		// Every collider under this object, including its own, gets the same handler, so object
		// names are the only thing telling buttons apart.
		BoxCollider[] boxColliders = gameObject.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider boxCollider in boxColliders) {
			UIEventListener.Get(boxCollider.gameObject).onClick = OnClick ;
		}
	}
	
	public void OnClick(GameObject src) {
		if (src.name == "CloseButton") {
			// Unity defers Destroy to the end of the frame, so the scene callback and OnQuikFight
			// still run on a live object.
			Destroy (gameObject);

			if(SaloonScene.instance)
				SaloonScene.instance.OnCloseMissionPopUp();
		} 
		else if (src.name == "ChallengeButton") {
			Destroy (gameObject);

			OnQuikFight();
		} else if (src.name=="AutoCompleteStep1-Button") {
			// The two auto-complete branches differ only in the step number and the delayed
			// detail-tab flag; need_wampum is whichever cost LoadData picked.
			MissionAutoCompleteMessage autoCompleteMsg = new MissionAutoCompleteMessage();
			autoCompleteMsg.Mission_id = mission_id ;
			autoCompleteMsg.Mission_step = 1 ;
			autoCompleteMsg.Need_wampum = need_wampum;		
			UserContext.instance.missionManager.startAutoComplete();
			UserContext.instance.missionManager.ProcessUpdateMissionOption(MissionManager.UpdateMissionOption.AUTO_COMPLETE);
			SocketsManager.instance.Send(autoCompleteMsg);
		} else if (src.name=="AutoCompleteStep2-Button") {
			MissionAutoCompleteMessage autoCompleteMsg = new MissionAutoCompleteMessage();
			autoCompleteMsg.Mission_id = mission_id ;
			autoCompleteMsg.Mission_step = 2 ;
			autoCompleteMsg.Need_wampum = need_wampum;		
			UserContext.instance.missionManager.startAutoComplete();
			UserContext.instance.missionManager.ProcessUpdateMissionOption(MissionManager.UpdateMissionOption.AUTO_COMPLETE);
			SocketsManager.instance.Send(autoCompleteMsg);
			SaloonScene.instance.delayDetailTabUpdate = true;
		}
	}
	
	public void OnQuikFight() {
		// A boss fight needs a non-empty boss name; without one the click does nothing.
		if (isToFightBoss)
		{
			if (!string.IsNullOrEmpty(bossName))
			{
				SaloonScene.instance.FightBossByName(bossName);
			}
		}
		else
		{
			SaloonScene.instance.QuikFight();
		}
	}
	
	public void LoadData (Hashtable data) {
		// The casts unbox stored values, so hideFightBtn, missionId and both wampum keys must be
		// present with exactly bool or int values. The fight button stays hidden up to and
		// including tutorial step 25.
		if ((bool)data["hideFightBtn"] || TutorialUtils.CurrentFixedStep <= 25)
			fightButtonGo.SetActive (false);
		else 
			fightButtonGo.SetActive (true);

		bossName = data["bossName"].ToString() ;
		mission_id = (int)data["missionId"];
		
		ResetLabelState();
		
		HNLocalizationUtils.SetUILabelText(name, data["bossName"].ToString ());
		HNLocalizationUtils.SetUILabelText(hintText, data["hintText"].ToString ());
		string progressString = formatProgress(data["progress"].ToString());
		HNLocalizationUtils.SetUILabelText(progress, progressString);
		HNLocalizationUtils.SetUILabelText(progressBoss, string.Format(HNStrings.Get(HNString.SALOON_MISSION_BOARD_TO_BOSS_FORMAT), data["bossName"].ToString()));
		HNLocalizationUtils.SetUILabelText(rewardExp,data["rewardExp"].ToString());
		HNLocalizationUtils.SetUILabelText(rewardMoney,data["rewardMoney"].ToString());
		HNLocalizationUtils.SetUILabelText(autocompleteWampum1,data["autocompletewampum1"].ToString());	
		HNLocalizationUtils.SetUILabelText(autocompleteWampum2,data["autocompletewampum2"].ToString());	
		HNLocalizationUtils.SetUILabelText(rewardStar,"1");
		if(data.Contains("progressBoss"))
		{
			// A "progressBoss" key means step 1 is done: only the step 2 auto-complete is offered,
			// and its cost is used.
			isToFightBoss = true;
			need_wampum = (int)data["autocompletewampum2"];
			autocompleteGO1.SetActive (false);
			autocompleteGO2.SetActive (true);
			iscompletedStep1.spriteName = "completed_bg";
			iscompletedStep2.spriteName = "undone_bg";
		}
		else
		{
			isToFightBoss = false;
			need_wampum = (int)data["autocompletewampum1"];
			autocompleteGO1.SetActive (true);
			autocompleteGO2.SetActive (false); 
			iscompletedStep1.spriteName = "undone_bg";
			iscompletedStep2.spriteName = "undone_bg";
		}

		// Both auto-complete buttons stay hidden until the fixed tutorial steps are finished, or
		// whenever hideFinishBtn is true.
		if (!TutorialUtils.FixedStepsFinished || (bool)data["hideFinishBtn"]) {
			autocompleteGO1.SetActive (false);
			autocompleteGO2.SetActive (false);
		}
	}

	protected virtual void ResetLabelState() {
		name.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Clamps a leading "current/max" count to its maximum and keeps the rest of the text. For
	/// example, "12/10 kills" becomes "10/10 kills", while "3/10 kills" is returned unchanged.
	/// </summary>
	protected string formatProgress(string progress) {
		string outputString=progress;
		string[] parts = progress.Split(' ');
		try
		{
			if(parts[0]!=null)
			{
				string[] divs = parts[0].Split('/');
				if(divs[0]!=null && divs[1]!=null && int.Parse(divs[0])>int.Parse(divs[1]))
				{
					divs[0] = divs[1];
					outputString = divs[0] + "/" + divs[1];
					for(int i=1; i<parts.Length; ++i)
					{
						outputString = outputString + " " + parts[i];
					}
				}
			}
		} 
		catch (System.IndexOutOfRangeException exception) 
		{
			// A first word without a slash makes divs[1] throw. The input is logged and a single
			// space is returned, so the label looks blank.
			LogSystem.LogDebugPurposes(exception.StackTrace, "!! Hockey App - Crash Group #12322613. We can't reproduce this bug. So if you see this, plz inform @sam. Thx! \nprogress: "+progress);
			outputString = " ";
			return outputString;
		}
		return outputString;
	}
}
