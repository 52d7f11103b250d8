/*
 * Skips the base start and rank refresh, and passes rank animation data on only to a
 * MissionListBoardController.
 */
using UnityEngine;
using System.Collections;

public class MissionListBoard : SaloonMissionListBoard {
	public override void  Start () {
	}

	protected override void RefreshRankInfo() {
	}
	
	public void AnimateRankInfo(Hashtable data) {
		if (controller is MissionListBoardController) {
			(controller as MissionListBoardController).AnimateRankInfo (data);
		}
	}
}
