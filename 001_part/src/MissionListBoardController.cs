/*
 * Animates rank changes on the mission list board. The routine RefreshRankInfo override does
 * nothing, so rank labels change only through AnimateRankInfo. That method turns a
 * TMissionRankInfo into the keys the base refresh expects, then either animates the stars or plays
 * a title-change particle effect.
 */
using UnityEngine;
using System.Collections;

public class MissionListBoardController : SaloonMissionListBoardController {
	protected static readonly string PARTICLE_CHANGE_RANKTITLE = "Saloon/MissionBoard/MissionChangeTitle";

	private ParticleSystem ps;

	protected override void RefreshRankInfo(Hashtable data) {
	}

	public void AnimateRankInfo(Hashtable data) {
		StarGridController starGridController = starIconGrid.GetComponent<StarGridController>();
		// Without a StarGridController on the star grid, the rank labels are not refreshed at all.
		if (starGridController == null) {
			HNDebug.Log("Nil Star Grid Controller");
			return;
		}

		base.RefreshRankInfo(ParseRankInfo(data));

		// Star animation wins when both keys are present.
		if (data.Contains("AnimateRankStar")) {
			starGridController.AnimateRankStar(data);
		} else if (data.Contains("AnimateRankTitle")) {
			AnimateRankTitle();
		}
	}

	private Hashtable ParseRankInfo(Hashtable data) {
		TMissionRankInfo rankInfo = data["RankInfo"] as TMissionRankInfo;

		Hashtable hashTable = new Hashtable();
		hashTable["ranktitle"] = rankInfo.Rank_title;
		hashTable["ranklevel"] = rankInfo.Rank_level;
		hashTable["currentrankpoints"] = rankInfo.Current_points;
		hashTable["maxrankpoints"] = rankInfo.Max_points;

		return hashTable;
	}

	protected void AnimateRankTitle() {
		GameObject particleObj = Instantiate(Resources.Load(PARTICLE_CHANGE_RANKTITLE)) as GameObject;
		particleObj.transform.parent = cowhand.transform ;
		particleObj.transform.localPosition = Vector3.zero;
		// The effect is parented to the title label, centred, turned 180 degrees about Y, and kept
		// at unit scale.
		particleObj.transform.localRotation = Quaternion.Euler (0, 180 , 0);
		particleObj.transform.localScale = Vector3.one;
		ps = particleObj.GetComponent<ParticleSystem>();
		ps.Play();
	}
}
