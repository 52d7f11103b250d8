/*
 * Animates rank changes on the mission map. AnimateRankInfo refreshes the labels through the base
 * with parsed data, then either animates the stars or starts a coroutine. The coroutine shows the
 * old title, sticks a tape effect, punches the label, swaps in the new title and plays a particle
 * effect. ParseRankInfo copies the old title only when "AnimateRankTitle" is present, which is the
 * only case where the coroutine is started.
 */
using UnityEngine;
using System.Collections;

public class MissionListMapController : SaloonMissionListMapController {
    public GUITape rankUpEffect;
    public GUIAddNumPopup rankUpPopUp;
	protected static readonly string PARTICLE_CHANGE_RANKTITLE = "Saloon/MissionBoard/MissionChangeTitle";
	
	private ParticleSystem ps;
	
	protected override void RefreshRankInfo(Hashtable data) {
	}
	
	public void AnimateRankInfo(Hashtable data) {
		StarGridController starGridController = starIconGrid.GetComponent<StarGridController>();
		if (starGridController == null) {
			HNDebug.Log("Nil Star Grid Controller");
			return;
		}

		// handle data
		Hashtable resultData = ParseRankInfo(data);

		base.RefreshRankInfo(resultData);
		
		// rank title animation
		if (data.Contains("AnimateRankStar")) {
			starGridController.AnimateRankStar(data);
		} else if (data.Contains("AnimateRankTitle")) {
            // oldranktitle is always present here, because ParseRankInfo adds it under the same
            // key check.
            StartCoroutine(AnimateRankTitle(resultData["ranktitle"].ToString(), resultData["oldranktitle"].ToString()));
		}
	}

	private Hashtable ParseRankInfo(Hashtable data) {
		TMissionRankInfo rankInfo = data["RankInfo"] as TMissionRankInfo;

		Hashtable hashTable = new Hashtable();
		hashTable["ranktitle"] = rankInfo.Rank_title;
		hashTable["ranklevel"] = rankInfo.Rank_level;
		hashTable["currentrankpoints"] = rankInfo.Current_points;
		hashTable["maxrankpoints"] = rankInfo.Max_points;

		if (data.ContainsKey("AnimateRankTitle")) {
			hashTable["AnimateRankTitle"] = data["AnimateRankTitle"];
			TMissionRankInfo oldRankInfo = data["OldRankInfo"] as TMissionRankInfo;
			hashTable["oldranktitle"] = oldRankInfo.Rank_title;
		}

		return hashTable;
	}

	protected IEnumerator AnimateRankTitle(string rankTitle, string oldRankTitle) {
		// Shows the old title first; the new one replaces it after 1.0 + 0.6 + 0.7 = 2.3 seconds,
		// once the tape and punch have played.
		HNLocalizationUtils.SetUILabelText(cowhand, oldRankTitle);
		yield return new WaitForSeconds(1.0f);

        rankUpEffect.StickTape();
        yield return new WaitForSeconds(0.6f);

		iTween.PunchScale(cowhand.gameObject, iTween.Hash("amount", new Vector3(20f, 20f, 0f), "time", 1.0f));
		yield return new WaitForSeconds(0.7f);

		HNLocalizationUtils.SetUILabelText(cowhand, rankTitle);

		GameObject particleObj = Instantiate(Resources.Load(PARTICLE_CHANGE_RANKTITLE)) as GameObject;
		particleObj.transform.parent = cowhand.transform ;
		particleObj.transform.localPosition = Vector3.zero;
		particleObj.transform.localRotation = Quaternion.Euler (0, 180 , 0);
		particleObj.transform.localScale = Vector3.one;
		ps = particleObj.GetComponent<ParticleSystem>();
		ps.Play();

		// The final 0.3 seconds lets the coroutine run about 2.6 seconds in all.
		yield return new WaitForSeconds(0.3f);
	}
}
