/*
 * Runs the mission results screen, from building its data to routing the player onward. Open
 * instantiates the prefab and pushes the scene. On first appearance, GenerateDataForVC turns
 * mission-manager and duel state into a Hashtable, which feeds the view controller and the mission
 * list board. The collect button applies the rewards cached by that step to UserContext. It then
 * plays an optional rank-up sound and reward animation before calling ProceedMission.
 * ProceedMission clears one pending item and opens the next scene, or rebuilds this one; after a
 * level-up scene, reappearing here resumes that routing.
 */
using UnityEngine;
using System.Collections;

public class MissionScene : HNNGUIScene {
  private const string MainPrefabPath = "NGUI/MissionSystem/MissionScene";
  
  /************************************************************************/
  /* Static methods                                                       */
  /************************************************************************/
  public static MissionScene Open(bool isFromAutoComplete = false) {
    // The prefab at MainPrefabPath must carry a MissionScene component, or the next line yields
    // null and setting the flag throws.
    GameObject go = GameObject.Instantiate(Resources.Load(MainPrefabPath)) as GameObject;
    MissionScene panel = go.GetComponent<MissionScene>();
    // Awake has already run inside Instantiate; this flag is read later only by ProceedMission, to
    // pick the level-up scene's exit.
    panel.isFromAutoComplete = isFromAutoComplete;

    HNSceneManager.instance.PushScene(panel, HNSceneManager.SCENE_TRANSITION.CROSS_FADE);
    return panel;
  }

  
  /************************************************************************/
  /* Inspector variables                                                  */
  /************************************************************************/
  //Static
  public static bool needAskForNewMissions = true;

  /// <summary>
  /// Instantiated in Awake to form the mission list board, which is parented under
  /// missionListBoardParent.
  /// </summary>
  public GameObject missionListBoardPrefab = null;
  public Transform missionListBoardParent = null;
  /// <summary>
  /// CollectRewards waits for this clip's full length after a rank-up before the reward animation
  /// starts.
  /// </summary>
  public AudioClip rankUpSound = null;

  //Private
  private Transform missionListBoard;
  private MissionListMap missionListBoardScript;
  /// <summary>
  /// Set when ProceedMission opens LevelUpScene; the next SceneDidAppear reads it, clears it and
  /// resumes routing.
  /// </summary>
  private bool coveredByLevelUp = false;
  private MissionSceneViewController vc = null;
  private bool isFromAutoComplete = false;
  /// <summary>
  /// Makes SceneDidAppear build the UI only once; later appearances reuse it unless a level-up
  /// return forces routing.
  /// </summary>
  private bool firstAppear = true;
  /// <summary>
  /// Blocks repeated collect presses; UpdateUIStatus resets it when a new result is shown.
  /// </summary>
  private bool collectButtonPressed = false;
  /// <summary>
  /// Holds the "Collect" rewards plus "newRank" from the last GenerateDataForVC. OnCollectRewardBtn
  /// applies it and CollectRewards empties it.
  /// </summary>
  private Hashtable cachedCollectData = new Hashtable();
  
  /************************************************************************/
  /* HNScene Methods                                                      */
  /************************************************************************/
  public override void Awake() {
    base.Awake();
    this.bDisableAutoDeleted = true;
    this.needMyDetailTab = true;

    // vc stays null if the view controller is another type; OnCollectRewardBtn relies on it to
    // stop its coroutines.
    vc = viewController as MissionSceneViewController;

    // Done in Awake so missionListBoardScript exists before SceneDidAppear reaches UpdateUIStatus.
    InitializeMissionListBoard();
  }

  public override void SceneDidAppear() {
    base.SceneDidAppear();

    // The first-appear check builds the UI; the level-up check acts only after returning from
    // LevelUpScene.
    CheckFirstAppear();
    CheckComeBackFromLevelUp();
  }

  public override void SceneDidDisappear() {
    base.SceneDidDisappear();

    // Any mission dialog still open is removed when this scene leaves the screen.
    if (MissionDialogController.instance != null) {
      GameObject.Destroy(MissionDialogController.instance.gameObject);
    }
  }

  /************************************************************************/
  /* UI events                                                            */
  /************************************************************************/
  public void OnCollectRewardBtn() {
		if (collectButtonPressed) {
			return;
		}

    if (MissionDialogController.instance != null) {
      GameObject.Destroy(MissionDialogController.instance.gameObject);
    }

    // Stops any coroutine already running on the scene or its view controller before the collect
    // sequence starts.
    this.StopAllCoroutines();
    vc.StopAllCoroutines();

    // Rewards are added to the local profile first. This sets needToPlayRewardAnim when any amount
    // is positive, and CollectRewards reads that flag.
    UpdateUserContext(cachedCollectData);

    StartCoroutine(CollectRewards());

    // If CollectRewards finishes synchronously and reaches UpdateUIStatus, that reset happens
    // before this line runs.
    collectButtonPressed = true;

    SaloonScene.instance.delayDetailTabUpdate = false;
  }

  /// <summary>
  /// Each slot handler forwards its 1-based slot number to the mission list board.
  /// </summary>
  public void OnMissionSlot_1()
  {
	missionListBoardScript.OnClickMissionSlot(1);
  }

  public void OnMissionSlot_2()
  {
	  missionListBoardScript.OnClickMissionSlot(2);
	}

  public void OnMissionSlot_3()
  {
	  missionListBoardScript.OnClickMissionSlot(3);
	}

  public void OnMissionSlot_4() {
	  missionListBoardScript.OnClickMissionSlot(4);
    
}

  public void OnMissionSlot_5()
  {
	  missionListBoardScript.OnClickMissionSlot(5);
  }

  private IEnumerator CollectRewards() {
      // Read after UpdateUserContext, so it reflects the rewards that were just applied.
      bool needToPlayRewardAnim = UserContext.instance.needToPlayRewardAnim;
      bool hasNewRank = false;
      // "newRank" is copied into the cache by GenerateDataForVC; when true, the sound plays and
      // the coroutine waits for it before going on.
      if (cachedCollectData.ContainsKey("newRank")) {
          hasNewRank = (bool)cachedCollectData["newRank"];
          if (hasNewRank) {
              AudioController.PlaySoundClip(rankUpSound, AppController.instance.gameObject, true);
              yield return new WaitForSeconds(rankUpSound.length);
          }
      }

      // Emptied so a later press cannot apply the same rewards twice.
      cachedCollectData.Clear();

      // With an animation, ProceedMission is passed as the callback rather than called here.
      if (needToPlayRewardAnim) {
          DoCollectRewardAnim(ProceedMission);
      }
      else {
          ProceedMission();
      }
  }

  public void OnContinueBtn() {
    if (MissionDialogController.instance != null) {
      GameObject.Destroy(MissionDialogController.instance.gameObject);
    }

    // Steps below 26 log stage 2 when the step is above 19, otherwise stage 1. For example, step
    // 22 logs STAGE2_FIRST_LOGIN and step 15 logs STAGE1_NOCHAR3_LOGIN.
    if (TutorialUtils.CurrentFixedStep < 26) {
      LogSystem.LogTutorialStage(TutorialUtils.CurrentFixedStep > 19 ? LogSystem.TUTORIAL_STAGE.STAGE2_FIRST_LOGIN : LogSystem.TUTORIAL_STAGE.STAGE1_NOCHAR3_LOGIN, LogSystem.TUTORIAL_SUBSTAGE.S5_FIRST_AUTO_COMPLETE, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.NEXT_ORANGE_BTN);
    }

    if (TutorialUtils.AllStepsFinished == false && TutorialUtils.currentFixedStep >= 24) {
      LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.STAGE3_FEATURE_EXPLAIN, LogSystem.TUTORIAL_SUBSTAGE.S5_FIRST_AUTO_COMPLETE, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.NEXT_ORANGE_BTN);
    }

    ProceedMission();
  }


  /************************************************************************/
  /* Private methods                                                      */
  /************************************************************************/
  private void CheckFirstAppear() {
    // One-shot: only the first appearance builds the UI here.
    if (firstAppear == false) {
      return;
    }

    firstAppear = false;
    UpdateUIStatus();
  }
  
  private void CheckComeBackFromLevelUp() {
    if (coveredByLevelUp == false) {
      return;
    }

    coveredByLevelUp = false;
    
    // Marks the user context for refresh after the level-up scene. The pending level-up was
    // already nulled, so ProceedMission falls through to its next branch.
    UserContext.instance.needsUpdate = true;
    
    ProceedMission();
  }
  
  /// <summary>
  /// Starts no animation itself. It flags the user context and stores onAnimFinished as the detail
  /// tab's collectAnimCallback, so routing continues only when that callback runs.
  /// </summary>
  private void DoCollectRewardAnim(RewardAnimController.OnAnimFinished onAnimFinished) {
      UserContext.instance.needsUpdate = true;

      (mMyDetailTab as MyDetailTab).collectAnimCallback = onAnimFinished;

      if (TutorialUtils.AllStepsFinished == false && TutorialUtils.currentFixedStep >= 24) {
        LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.STAGE3_FEATURE_EXPLAIN, LogSystem.TUTORIAL_SUBSTAGE.S5_FIRST_AUTO_COMPLETE, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.MISSION_COLLECT_BTN_NO_TAG);
      }
  }

  /// <summary>
  /// Builds the Hashtable that drives the view controller and the board. Keys are Info, Collect,
  /// Continue, newRank, RankInfo, AnimateRankStar, AnimateCnt, AnimateRankTitle and OldRankInfo. It
  /// may send a new-missions request as a side effect, and it refreshes cachedCollectData.
  /// </summary>
  private System.Collections.Hashtable GenerateDataForVC() {
    Hashtable ret = new Hashtable();

    // Always present, so the copy into cachedCollectData below can carry it.
    ret["newRank"] = false;

    if (UserContext.instance.missionManager.hasOldMissionData) {
	  //machine won mission
      if (UserContext.instance.missionManager.pendingMissionRewardInfo != null) {
        PendingMissionRewardInfo test = UserContext.instance.missionManager.pendingMissionRewardInfo;

        // A reward to collect replaces the continue button until collection.
        ret["Info"] = HNStrings.Get("MISSION_COMPLETE");
        ret["Collect"] = GenerateCollectDataForMission(test);
        ret["Continue"] = false;
      }
      //machine got shot
      else {
        ret["Info"] = HNStrings.Get("WANTED_MISSIONS");
        ret["Continue"] = true;
      }

      DuelContext duelContext = DuelContext.instance;

      if (duelContext != null) {
        // Picks whichever duel result entry has the local player's id; otherwise the Loser entry.
        TPlayer me = duelContext.me.Id == duelContext.cachedDuelResultMessage.Winner.Id ? duelContext.cachedDuelResultMessage.Winner : duelContext.cachedDuelResultMessage.Loser;

        // Starts from the pre-duel title, level and maximum, so the star animation counts up from
        // the old state.
        TMissionRankInfo copied = new TMissionRankInfo();
        copied.Rank_title = duelContext.me.RankTitle;
        copied.Rank_level = duelContext.me.RankLevel;
        copied.Max_points = duelContext.me.MaxRankPoints;

        // Example with 3 of 5 points before the duel. A result of 4 at the same level gives
        // AnimateCnt 1 and shows 4. A higher level gives AnimateCnt 5 - 3 = 2 and fills the bar to
        // 5.
        if (duelContext.me.CurrentRankPoints != me.Mission_rank_info.Current_points) {
            ret["AnimateRankStar"] = true;

            if (me.Mission_rank_info.Rank_level > duelContext.me.RankLevel) {
                ret["AnimateCnt"] = duelContext.me.MaxRankPoints - duelContext.me.CurrentRankPoints;
                copied.Current_points = copied.Max_points;
            } else {
                ret["AnimateCnt"] = me.Mission_rank_info.Current_points - duelContext.me.CurrentRankPoints;
                copied.Current_points = me.Mission_rank_info.Current_points;
            }


        }
        else {
            // Unchanged points leave AnimateRankStar and AnimateCnt unset.
            copied.Current_points = duelContext.me.CurrentRankPoints;
        }

        ret["RankInfo"] = copied;
      }
      else {
        ret["RankInfo"] = UserContext.instance.missionManager.cachedMissionRankInfo;

        if (UserContext.instance.missionManager.pendingMissionRankUpInfo != null) {
            ret["AnimateRankStar"] = true;

            // Without duel data, a pending rank-up animates one star if cached points are above
            // zero, otherwise none.
            if (UserContext.instance.missionManager.cachedMissionRankInfo.Current_points > 0) {
                ret["AnimateCnt"] = 1;
            } else {
                ret["AnimateCnt"] = 0;
            }
        }

        HNDebug.Log("invalid duel context");
      }
    }
    else {
      // No finished mission but a pending rank-up gives the promotion screen, with rank-up rewards
      // to collect and the title animation.
      if (UserContext.instance.missionManager.pendingMissionRankUpInfo != null) {
        PendingMissionRankUpInfo rankInfo = UserContext.instance.missionManager.pendingMissionRankUpInfo;

        ret["Info"] = HNStrings.Get("PROMOTED");
        ret["Collect"] = GenerateCollectDataForRankUp(rankInfo);
        ret["newRank"] = true;
        ret["Continue"] = false;
        ret["AnimateRankTitle"] = true;
        DuelContext ctx = DuelContext.instance;
        if (ctx != null){
            TPlayer me = ctx.me.Id == ctx.cachedDuelResultMessage.Winner.Id ? ctx.cachedDuelResultMessage.Winner : ctx.cachedDuelResultMessage.Loser;
            ret["RankInfo"] = me.Mission_rank_info;
        } else {
            ret["RankInfo"] = UserContext.instance.missionManager.cachedMissionRankInfo;
        }
        ret["OldRankInfo"] = rankInfo.missionRankUpInfo.Rank_info;
      }
      else {
        // Info is set only when new missions are requested; otherwise the view controller receives
        // no Info and clears its label.
        ret["Continue"] = true;

        if (needAskForNewMissions) {
          ret["Info"] = HNStrings.Get("NEW_MISSION");

          // AskForNewMissions clears the static flag, so the request is sent once until the flag
          // is set true again.
          AskForNewMissions();
        }

        DuelContext ctx = DuelContext.instance;
        if (ctx != null) {
            TPlayer me = ctx.me.Id == ctx.cachedDuelResultMessage.Winner.Id ? ctx.cachedDuelResultMessage.Winner : ctx.cachedDuelResultMessage.Loser;
            ret["RankInfo"] = me.Mission_rank_info;
        } else {
            ret["RankInfo"] = UserContext.instance.missionManager.cachedMissionRankInfo;
            HNDebug.Log("invalid duel context");
        }
      }
    }

    if (ret.ContainsKey("Collect")) {
      // A copy keeps the Hashtable given to the view controller intact when the cache is cleared
      // later. The cache is replaced only when rewards exist.
      this.cachedCollectData = new Hashtable(ret["Collect"] as Hashtable);
      this.cachedCollectData["newRank"] = ret["newRank"];
    }

    return ret;
  }

  /// <summary>
  /// Each reward is added only when above zero, so the view controller hides that group. For
  /// example, bounty 50, money 0 and wampum 2 give {Exp:50, Wampum:2}.
  /// </summary>
  private Hashtable GenerateCollectDataForMission(PendingMissionRewardInfo pendingMissionReward) {
    Hashtable collect = new Hashtable();

    if (pendingMissionReward.missionRewardMessage.Mission_curstep_reward_bounty > 0) {
      collect["Exp"] = pendingMissionReward.missionRewardMessage.Mission_curstep_reward_bounty;
    }

    if (pendingMissionReward.missionRewardMessage.Mission_curstep_reward_money > 0) {
      collect["Silver"] = pendingMissionReward.missionRewardMessage.Mission_curstep_reward_money;
    }

    if (pendingMissionReward.missionRewardMessage.Mission_curstep_reward_wampum > 0) {
      collect["Wampum"] = pendingMissionReward.missionRewardMessage.Mission_curstep_reward_wampum;
    }

    return collect;
  }

  /// <summary>
  /// Same positive-only rule as the mission reward, read from the rank-up reward fields.
  /// </summary>
  private Hashtable GenerateCollectDataForRankUp(PendingMissionRankUpInfo rankUpInfo) {
    Hashtable collect = new Hashtable();

    if (rankUpInfo.missionRankUpInfo.Rankup_reward_bounty > 0) {
      collect["Exp"] = rankUpInfo.missionRankUpInfo.Rankup_reward_bounty;
    }

    if (rankUpInfo.missionRankUpInfo.Rankup_reward_money > 0) {
      collect["Silver"] = rankUpInfo.missionRankUpInfo.Rankup_reward_money;
    }

    if (rankUpInfo.missionRankUpInfo.Rankup_reward_wampum > 0) {
      collect["Wampum"] = rankUpInfo.missionRankUpInfo.Rankup_reward_wampum;
    }

    return collect;
  }

  private void InitializeMissionListBoard() {
    missionListBoard = ((GameObject)GameObject.Instantiate(missionListBoardPrefab)).transform;
    missionListBoardScript = missionListBoard.GetComponent<MissionListMap>();

    // Setting parent keeps world position and scale. Copying them into local values gives the
    // board the prefab's own offset and scale under the new parent.
    missionListBoard.parent = missionListBoardParent;
    missionListBoard.localPosition = missionListBoard.position;
    missionListBoard.localScale = missionListBoard.lossyScale;
  }

  /// <summary>
  /// Clears at most one pending item per call, reward before rank-up, then routes by priority. The
  /// order is level-up, UI refresh, new missions, daily surprise, account scene, then saloon. If a
  /// reward and a rank-up are both pending, the first call clears the reward and refreshes the UI
  /// to show the promotion.
  /// </summary>
  private void ProceedMission() {
    if (UserContext.instance.missionManager.pendingMissionRewardInfo != null) {
      HNDebug.Log("[MissionScene ProceedMission] Reset pending missiong reward");
      UserContext.instance.missionManager.pendingMissionRewardInfo = null;
    }
    else if (UserContext.instance.missionManager.pendingMissionRankUpInfo != null) {
      HNDebug.Log("[MissionScene ProceedMission] Reset pending missiong rank up");
      UserContext.instance.missionManager.pendingMissionRankUpInfo = null;
    }

    if (NeedToGoToLevelUpScene()) {
      HNDebug.Log("[MissionScene ProceedMission] Need level up");
      // The exit is NONE when opened from auto-complete and LOBBY otherwise. The pending level-up
      // is cleared once the scene is opened.
      LevelUpScene.Open(UserContext.instance.missionManager.pendingMissionLevelUpInfo.levelUpInfo, isFromAutoComplete ? LevelUpScene.YeeHawExit.NONE : LevelUpScene.YeeHawExit.LOBBY);
      UserContext.instance.missionManager.pendingMissionLevelUpInfo = null;
      this.coveredByLevelUp = true;
    }
    else if (NeedToUpdateUIStatus()) {
      HNDebug.Log("[MissionScene ProceedMission] Need update ui");
      UpdateUIStatus();
    }
    else if (needAskForNewMissions) {
      HNDebug.Log("[MissionScene ProceedMission] Need ask new missions");
      UpdateUIStatus();
    }
    else if (NeedToGoToDailySurprise()) {
      DailySurpriseScene.OpenScene(HNSceneManager.SCENE_TRANSITION.CROSS_FADE, true);

      HNPlayerStateManager.ForceBusy = true;
    }
    else if (DuelResult.NeedToGoToAccountManageScene()) {
      HNDebug.Log("[MissionScene ProceedMission] Go to AccountManageScene");
      AccountManageScene.Open(AccountUtils.SITUATION.MISSION);
    }
    else {
      HNDebug.Log("[MissionScene ProceedMission] Go to saloon");
      SaloonScene.Open();
    }
  }

  private bool NeedToGoToDailySurprise() {
    // Both conditions must hold: the user has played at least once and a surprise item exists.
    if (UserContext.instance.afterOnePlay == true && UserContext.instance.dailySurpriseItem != null) {
      return true;
    }

    return false;
  }

  /// <summary>
  /// Missing keys leave that reward at 0. Convert.ToInt32 accepts whichever boxed numeric type the
  /// Hashtable holds. The animation flag is only ever set here, never cleared.
  /// </summary>
  private void UpdateUserContext(System.Collections.Hashtable collectData) {
    int silverReward = 0;
    if (collectData.ContainsKey("Silver")) {
      silverReward = System.Convert.ToInt32(collectData["Silver"]);
      UserContext.instance.me.Money += silverReward;
    }

    int wampumReward = 0;
    if (collectData.ContainsKey("Wampum")) {
      wampumReward = System.Convert.ToInt32(collectData["Wampum"]);
      UserContext.instance.me.Wampum += wampumReward;
    }

    int expReward = 0;
    if (collectData.ContainsKey("Exp")) {
      expReward = System.Convert.ToInt32(collectData["Exp"]);
      UserContext.instance.me.Collected_level_bounty += expReward;
    }

    if (silverReward > 0 || wampumReward > 0 || expReward > 0) {
      UserContext.instance.needToPlayRewardAnim = true;
    }
  }

  private void AskForNewMissions() {
    // Cleared before sending so a later UI refresh does not send the request again. The board is
    // registered before the request goes out.
    needAskForNewMissions = false;
    HNDebug.Log("[MissionScene AskForNewMissions]");

    missionListBoardScript.RegisterToMissionManager();
    UserContext.instance.missionManager.SendGetMissionInfoListMessage();
  }

  private bool NeedToGoToLevelUpScene() {
    return (UserContext.instance.missionManager.pendingMissionLevelUpInfo != null);
  }

  private bool NeedToUpdateUIStatus() {
    // True when a finished mission, a pending reward or a pending rank-up is still to be shown.
    return (UserContext.instance.missionManager.hasOldMissionData) ||
      UserContext.instance.missionManager.pendingMissionRewardInfo != null ||
      UserContext.instance.missionManager.pendingMissionRankUpInfo != null;
  }

  /// <summary>
  /// The order matters: GenerateDataForVC reads hasOldMissionData, so the old data is cleared only
  /// after the data is built and the board refreshed.
  /// </summary>
  private void UpdateUIStatus() {
	this.collectButtonPressed = false;

    GUITape[] tapeArray = GetComponentsInChildren<GUITape>();
    foreach (GUITape tape in tapeArray) {
      tape.HideTape();
    }

    Hashtable data = GenerateDataForVC();
    viewController.LoadData(data);
    missionListBoardScript.AnimateRankInfo(data);

    if (UserContext.instance.missionManager.hasOldMissionData) {
      missionListBoardScript.RefreshMissionListBoard(true);
      HNDebug.Log("[MissionScene UpdateUIStatus] Clear old mission data");
      UserContext.instance.missionManager.ClearOldMissionData();
    }
  }

  /// <summary>
  /// Handles two auto-complete failure slugs. Each ends auto-complete, closes the mission dialog,
  /// rewrites the dialog text and shows it as an alert. It returns false for every other slug.
  /// </summary>
  public bool OnDialogMessage(DialogMessage msg) {
    if ("autocomplete_failed_lackofwampum" == msg.Dialog.Slug) {
      UserContext.instance.missionManager.finishAutoComplete();

      MissionDialogController.DestroyInstance();
      msg.Dialog.Title = HNStrings.Get(HNString.KEY_NOT_ENOUGH_WAMPUM);
      msg.Dialog.Desc = HNStrings.Get(HNString.AUTO_COMPLETE_OUT_OF_WAMPUM);
      msg.Dialog.Yes_btn = HNStrings.Get(HNString.BTN_OK);
      AlertDialogModule.Alert(msg.Dialog);
      return true;
    }

    if ("autocomplete_failed_cannot" == msg.Dialog.Slug) {
      UserContext.instance.missionManager.finishAutoComplete();

      MissionDialogController.DestroyInstance();
      msg.Dialog.Title = "can not complete now!";
      msg.Dialog.Desc = "You can not complete it now some reason, please reopen mission";
      msg.Dialog.Yes_btn = "OK";
      AlertDialogModule.Alert(msg.Dialog);
      return true;
    }
    return false;
  }	
}
