/*
 * Handles the mission map: it shows the player's rank and opens a mission dialog when a slot is
 * clicked. Rank data goes from UserContext.me to the SaloonMissionListMapController, and mission
 * change notices become RefreshMissionOutline calls on that controller. A click on a slot name is
 * turned into a slot number and filtered by tutorial step. The number-based handler then blocks
 * the scene, closes any open alert or mission dialog, and builds the slot's data with
 * PrepareBasicData. Only an active mission opens a new dialog prefab; every other outcome unblocks
 * the scene, either directly or through the alert callback.
 */
using System.Collections;
using UnityEngine;
using System;

/// <summary>
/// Mission board script should not store mission data, but get it from UserContext，
/// </summary>
public class SaloonMissionListMap : HNNGUIiHud,IMissionUIListener
{
    protected SaloonMissionListMapController controller = null;

    private MissionDialogController dialog;

    /// <summary>
    /// Slot numbers above MISSION_ACTIVE_NUM get the "Coming Soon" alert in OnClickMissionSlot
    /// instead of a dialog.
    /// </summary>
    static public int MISSION_SLOT_NUM = 5;
    static public int MISSION_ACTIVE_NUM = 3;

    public override void Awake()
    {
        base.Awake();
        controller = gameObject.GetComponent<SaloonMissionListMapController>();
    }


    public virtual void Start()
    {
        RefreshMissionListBoard();
    }

    public override void OnDestroy()
    {
        UNRegisterFromMissionManager();
    }

    public void RegisterToMissionManager()
    {
        if (UserContext.instance == null)
        {
            HNDebug.Log("UserContext is null"); return;
        }
        UserContext.instance.missionManager.RegisterListener(this);        
    }

    public void UNRegisterFromMissionManager()
    {
        if (UserContext.instance == null)
        {
            HNDebug.Log("UserContext is null"); return;
        }
        UserContext.instance.missionManager.UnRegisterListener(this);
    }

    public void NotifyMissionInfoChanged(int missionid,int missionslot)
    {
        if (this == null)
        {
            return;
        }
        SaloonMissionBoard[] boards = base.gameObject.GetComponentsInChildren<SaloonMissionBoard>();
        // The map redraws just the changed slot's outline through its controller, not through
        // child board components.
        controller.RefreshMissionOutline(missionslot);
    }

    public void RefreshMissionListBoard(bool useOldData = false)
    {
        SaloonMissionBoard[] boards = base.gameObject.GetComponentsInChildren<SaloonMissionBoard>();   
        RefreshRankInfo();
    }

    protected System.Collections.Hashtable PrepareBaseRankInfo()
    {
        HNPlayer player = UserContext.instance.me;
        Hashtable data = new Hashtable();
        data["ranktitle"] = player.RankTitle;
        data["ranklevel"] = player.RankLevel;
        data["currentrankpoints"] = player.CurrentRankPoints;
        data["maxrankpoints"] = player.MaxRankPoints;
        return data;
    }

    protected virtual void RefreshRankInfo()
    {
        Hashtable data = PrepareBaseRankInfo();
        controller.LoadData(data);
    }


    /// <summary>
    /// Tutorial steps 15 through 24 reject every slot click before the name is read.
    /// </summary>
    public bool OnClickMissionSlot(string name)
    {
        // can't click mission board
        if (TutorialUtils.CurrentFixedStep >= 15
            && TutorialUtils.CurrentFixedStep <= 24)
        {
            return false;

        }
        // The slot is the first of the digits 1 to 5 found in the name, checked in that order.
        // "Slot3" gives 3, but "Slot21" gives 1 because it contains "1". A name with none of these
        // digits leaves 0, which the number-based handler logs as invalid.
        int nIdx = 0;
        if (name.Contains("1"))
        {
            nIdx = 1;
        }else if (name.Contains("2"))
        {
            nIdx = 2;
        }else if (name.Contains("3"))
        {
            nIdx = 3;
        }else if (name.Contains("4"))
        {
            nIdx = 4;
        }else if (name.Contains("5"))
        {
            nIdx = 5;
        }

        // only the first slot can be clicked in this tutorial step
        if (TutorialUtils.CurrentFixedStep == 13)
        {
            if (nIdx != 1)
            {
                return false;
            }
        }

        return OnClickMissionSlot(nIdx);
    }

    public void ShowMissionBoardMask(bool isShow)
    {
        controller.ShowTutorialMask(isShow);
    }

    private void OnAlertCommingSoon(string buttonId, string inputText, object context)
    {
        HNSceneManager.instance.currentScene.Unblock();
    }

    /// <summary>
    /// Returns true only when a mission dialog was created and loaded. On that path the scene is
    /// left blocked.
    /// </summary>
    public bool OnClickMissionSlot(int nIdx)
    {
        //tutorial
        if (TutorialUtils.CurrentFixedStep >= 15
            && TutorialUtils.CurrentFixedStep <= 24)
        {
            return false;
        }
        // Steps 15 through 24 have already returned above, so only steps 25, 26 and 27 reach this
        // log call.
        if (TutorialUtils.CurrentFixedStep > 23
            && TutorialUtils.CurrentFixedStep < 28)
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.BOSS_MISSION_TUTORIAL, LogSystem.TUTORIAL_SUBSTAGE.DURING_FIGHT_5___MISSION_BASIC_FUNCTION, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.TAP_ON_ANY_EMPTY_MISSION);
        }

        // Any existing mission dialog is destroyed before a new one can be made.
        MissionDialogController.DestroyInstance();

        // Input is blocked from here on, so each later failure path has to unblock it.
        HNSceneManager.instance.currentScene.Block();
        // prevent two same dialog cover
        if (AlertDialogModule.CurrentDialog != null)
        {
            AlertDialogModule.CurrentDialog.PopOff();
        }
        // Slots 4 and 5 get the alert and return false with the scene still blocked.
        // OnAlertCommingSoon unblocks it when the alert is answered.
        if (nIdx > MISSION_ACTIVE_NUM)
        {
            AlertDialogModule.Alert("Coming Soon", "This mission will come soon", "OK", null, OnAlertCommingSoon, null);
            return false;
        }
        if (nIdx >= 1 && nIdx <= MISSION_ACTIVE_NUM)
        {
            Hashtable data = PrepareBasicData(false, nIdx);
            // A Hashtable indexer returns null for a missing key. A table without "noMission"
            // therefore passes the first test, and only an inactive mission carries
            // "activationTime".
            if (data == null || (data["noMission"] != null && (bool)data["noMission"]) || data["activationTime"] != null)
            {
                HNSceneManager.instance.currentScene.Unblock();
                return false;		
            }
 
            GameObject go = Instantiate(Resources.Load("NGUI/MissionSystem/MissionDialogPrefab_new")) as GameObject;
            
            // If the prefab gives no object or no MissionDialogController, control falls through
            // to the unblock below.
            if (go != null)
            {
                dialog = go.GetComponent<MissionDialogController>();
                if (dialog != null)
                {
                    dialog.LoadData(data);
                    return true;
                }
            }
        }else{
            HNDebug.LogWarning("SaloonMissionListMap.OnClickMissionSlot() Invalid idx:"+nIdx);
        }
        // Slot numbers below 1 and failed dialog creation both end here.
        HNSceneManager.instance.currentScene.Unblock();
        return false;
    }

    protected virtual Hashtable PrepareBasicData(bool useOldData, int missionBoardSlot)
    {
        Mission mission = null;
        if (useOldData)
        {
            mission = UserContext.instance.missionManager.GetOldMissionBySlot(missionBoardSlot);
        }
        else
        {
            mission = UserContext.instance.missionManager.GetMissionBySlot(missionBoardSlot);
        }

        Hashtable data = new Hashtable();
        if (mission == null )
        {
            // mission info is empty
            data["noMission"] = true;
            return data;
        }
        if (mission.MissionState == MissionState.INACTIVE) {
            data["activationTime"] = mission.MissionActivateCountTime;
            return data;
        }


        data["missionId"] = mission.MissionGUID;
        data["bossSlug"] = mission.MissionBossImgSlug;
        data["bossName"] = mission.BossName;
        data["progress"] = mission.MissionStepProgressDesc;
        data["hintText"] = mission.MissionStepDesc;

        data["rewardExp"] = mission.RewardExp;
        data["rewardMoney"] = mission.RewardMoney;
        data["rewardWampum"] = mission.RewardWampum;
        data["autocompletewampum1"] = mission.AutoCompleteStep1NeedWampum;
        data["autocompletewampum2"] = mission.AutoCompleteStep2NeedWampum;

        // For a boss step, the hint shows the previous step's description, and the current step's
        // text moves to "progressBoss".
        if (mission.MissionStepType == MissionStepType.BOSS)
        {
            data["progressBoss"] = mission.MissionStepDesc;
            data["hintText"] = mission.PreMissionStepDesc;
        }
        // When this instance is a MissionListMap, both button-hiding flags are set to true;
        // otherwise they are set to false.
        if (this is MissionListMap)
        {
            data["hideFightBtn"] = true;
            data["hideFinishBtn"] = true;
        }
        else
        {
            data["hideFightBtn"] = false;
            data["hideFinishBtn"] = false;
        }
        return data;
    }
}
