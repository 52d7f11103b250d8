/*
 * After the base start, refreshes every mission outline from 1 through MISSION_ACTIVE_NUM
 * inclusive. Rank refresh is skipped, and rank animation goes only to a MissionListMapController.
 */
using UnityEngine;
using System.Collections;

public class MissionListMap : SaloonMissionListMap {
	public override void Start () {
		base.Start ();
		for (int i=1 ; i<=MISSION_ACTIVE_NUM ; ++i) {
			controller.RefreshMissionOutline(i) ;
		}
	}

	protected override void RefreshRankInfo() {
	}
	
	public void AnimateRankInfo(Hashtable data) {
		if (controller is MissionListMapController) {
			(controller as MissionListMapController).AnimateRankInfo (data);
		}
	}
}
