/*
 * Refreshes one saloon mission board slot, either through the base class from current data or,
 * when reusing old data, by comparing the slot's previous mission with its current one.
 * PrepareData starts from PrepareBasicData(true) and adds "update" plus markers for the change it
 * finds: new progress text, a move to the boss step, a caught boss, or a different mission. The
 * controller reads those keys to pick an animation.
 */
using UnityEngine;
using System.Collections;

public class MissionBoard : SaloonMissionBoard {
	public override void RefreshUI(bool useOldData) {
		HNDebug.Log ("MissionBoard RefreshUI ======== " + UserContext.instance.missionManager.GetMissionBySlot(missionBoardSlot).MissionGUID);
		if (!useOldData) {
			base.RefreshUI (useOldData);
		} else {
			// With no old mission for the slot there is nothing to compare, so the board is left
			// as it is.
			Mission mission = UserContext.instance.missionManager.GetOldMissionBySlot(missionBoardSlot);
			if (mission == null)
				return;

			controller.LoadData (PrepareData ());
		}
	}

	protected Hashtable PrepareData() {
		Mission oldMission = UserContext.instance.missionManager.GetOldMissionBySlot (missionBoardSlot);
		Mission newMission = UserContext.instance.missionManager.GetMissionBySlot (missionBoardSlot);
		Hashtable newData = PrepareBasicData (true);

		// Same GUID means the same mission has advanced; a different GUID is treated as a
		// replacement.
		if (oldMission.MissionGUID == newMission.MissionGUID) {
			HNDebug.Log ("==========old and new mission id is " + oldMission.MissionGUID);
			if (oldMission.MissionStepType == MissionStepType.COMMON) {
				HNDebug.Log ("==========old mission step is COMMON");
				if (newMission.MissionStepType == MissionStepType.COMMON) {
					HNDebug.Log ("===========new mission step is COMMON");
					// Equal descriptions add no "update" key, so the controller falls back to its
					// plain base load.
					if (oldMission.MissionStepProgressDesc != newMission.MissionStepProgressDesc) {
						newData["update"] = true;
						newData["updateMission"] = true;
						newData["updatedDescription"] = newMission.MissionStepProgressDesc;
					}
				}
				else {
					HNDebug.Log ("===========new mission step is BOSS");
					newData["update"] = true;
					newData["goToBossStep"] = true;
					newData["updatedDescription"] = newMission.MissionStepProgressDesc;
					newData["progressBoss"] = newMission.MissionStepDesc;
				}
			} else {
				HNDebug.Log ("============old mission step is BOSS");
				// Once the old step is the boss step, only completion is reported; any other state
				// adds no flags.
				if (newMission.MissionState == MissionState.COMPLETED) {
					HNDebug.Log ("==========mission has COMPLETED");
					newData["update"] = true;
					newData["caughtBoss"] = true;
				}
			}
		} else {
			HNDebug.Log ("old mission id is " + oldMission.MissionGUID + " new mission id is " + newMission.MissionGUID);
			newData["replaceMission"] = true;
			newData["update"] = true;
		}

		return newData;
	}
}
