/*
 * Turns the mission held in one numbered slot into a Hashtable for the board's view controller.
 * The mission comes from UserContext's mission manager, either the current one or the old one. The
 * table has exactly one of three shapes, depending on the mission: a "noMission" flag, an
 * "activationTime" countdown, or the boss and progress fields.
 * SaloonMissionBoardController.LoadData checks the same keys in the same order to choose what to
 * show. RefreshUI is the entry point, and it needs Awake to have found the controller first.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Mission board script should not store mission data, but get it from UserContext，
/// </summary>
public class SaloonMissionBoard : HNNGUIiHud {

    public int missionBoardSlot = 1;
    protected SaloonMissionBoardController controller = null;
    protected bool initiatedDisplay = false;

    public override void Awake()
    {
        base.Awake();
        // The view controller is fetched as its base type and then cast, so controller stays null
        // if the HNViewController on this object is some other subclass.
        controller = gameObject.GetComponent<HNViewController>() as SaloonMissionBoardController;
    }

    public virtual void RefreshUI(bool useOldData)
    {
        controller.LoadData( PrepareBasicData(useOldData) );
    }

    protected virtual Hashtable PrepareBasicData(bool useOldData)
    {
        Mission mission = null;
        // The useOldData flag only chooses which mission-manager lookup is used; everything after
        // this treats both results the same way.
        if (useOldData)
        {
            mission = UserContext.instance.missionManager.GetOldMissionBySlot(missionBoardSlot);
        }
        else
        {
            mission = UserContext.instance.missionManager.GetMissionBySlot(missionBoardSlot);
        }

        Hashtable data = new Hashtable();
        // The early returns here keep each mode's keys apart, so a table never holds both
        // "noMission" and "activationTime".
        if (mission == null)
        {
            // Invalid active mission
            data["noMission"] = true;
            return data;
        }
        if (mission.MissionState == MissionState.INACTIVE)
        {
            data["activationTime"] = mission.MissionActivateCountTime;
            return data;
        }


        data["bossSlug"] = mission.MissionBossImgSlug;
        data["bossName"] = mission.BossName;
        data["progress"] = mission.MissionStepProgressDesc;
        data["hintText"] = mission.MissionStepDesc;

        if (mission.MissionStepType == MissionStepType.BOSS)
        {
            data["progressBoss"] = mission.MissionStepDesc;
        }

        return data;
    }
}
