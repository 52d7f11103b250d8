/*
 * Lays out a row of brief info views for saloon characters and fills them with online players'
 * names, levels and bounties. StartDelayed must run first: it builds the label cache, shifts a
 * template BriefView, then clones it into maxBriefViewCount slots spaced one POSITION_INTERVAL
 * apart to the left. Slot i's labels sit at index i of each cached list, and UpdatePlayers writes
 * player i of its id array into slot i, blanking unknown and unused slots. RefreshViewWithOffset
 * moves the whole row, and CreateViewsForBosses clones an untracked boss view per current boss
 * left of the player view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class OpponentBriefView : MonoBehaviour {

    /// <summary>
    /// Number of player slots; it is public and static, so a change applies to every instance and
    /// to all loops here.
    /// </summary>
    public static int maxBriefViewCount = 18;
    private GameObject wildcatView;
    private GameObject playerView;
    private GameObject practiceView;
    private GameObject firstSingleView;
    /// <summary>
    /// Maps a label type to one label per slot, in the same order as newSingleViewList.
    /// </summary>
    private Dictionary<String, List<UILabel>> labels;
    public List<Transform> newSingleViewList = new List<Transform>();

	/// <summary>
	/// Local x for the reward labels: the double-digit value for level 10 and up, the single-digit
	/// value below 10.
	/// </summary>
	private static readonly float REWARD_POSITION_LEVEL_DOUBLE_DIGIT = 123.3768f;
	private static readonly float REWARD_POSITION_LEVEL_SINGLE_DIGIT = 83.5355f;

    public void StartDelayed() {
        PrepareContainers();
        //firstSingleView is a full empty BriefView which will be treated as the template for other views.
        firstSingleView = transform.Find("Panel/BriefView").gameObject;
        // The template moves left by POSITION_INTERVAL + 8.6, e.g. 28.6 for an interval of 20.
        float offset = SaloonCharacterManager.POSITION_INTERVAL - 5 + 13.6f;
        float x = firstSingleView.transform.position.x;
        firstSingleView.transform.position -= new Vector3(offset, 0, 0);
        // The template's labels are cached first so it becomes slot 0.
        CacheUILabelsForView(firstSingleView);
        offset = SaloonCharacterManager.POSITION_INTERVAL - 5 + 13.6f;

        wildcatView = transform.Find("Panel/WildcatBriefView").gameObject;
        playerView = transform.Find("Panel/PlayerBriefView").gameObject;
        practiceView = transform.Find("Panel/PracticeBriefView").gameObject;
        // The practice view goes 1.5 left of the practice position, at the template's height and
        // depth.
        practiceView.transform.position = new Vector3(
            SaloonCharacterManager.POSITION_OF_PRACTICE.x - 1.5f,
            firstSingleView.transform.position.y,
            firstSingleView.transform.position.z);
        newSingleViewList.Clear();
        newSingleViewList.Add(firstSingleView.transform);
        float currentPositionX = firstSingleView.transform.position.x - SaloonCharacterManager.POSITION_INTERVAL;
        // Slot i is placed at the template's x minus i intervals and copies its parent, rotation
        // and scale.
        for (int i = 1; i < maxBriefViewCount; i++) {
            GameObject newSingleView = Instantiate(firstSingleView) as GameObject;
            newSingleView.transform.parent = firstSingleView.transform.parent;
            newSingleView.transform.position = new Vector3(
                currentPositionX,
                firstSingleView.transform.position.y,
                firstSingleView.transform.position.z);
            newSingleView.transform.rotation = firstSingleView.transform.rotation;
            newSingleView.transform.localScale = firstSingleView.transform.localScale;
            currentPositionX -= SaloonCharacterManager.POSITION_INTERVAL;
            CacheUILabelsForView(newSingleView);
            newSingleViewList.Add(newSingleView.transform);
        }
    }

    /// <summary>
    /// Moves every slot left by interval times count; a negative count moves right, and calls add
    /// up.
    /// </summary>
    public void RefreshViewWithOffset(int intervalCount) {
        foreach (Transform t in newSingleViewList) {
            t.transform.position -= new Vector3(SaloonCharacterManager.POSITION_INTERVAL * intervalCount, 0, 0);
        }
    }

    /// <summary>
    /// Create a new BriefView for every BOSS given, and sets their position
    /// Must be after the StartDelayed has been invoked
    /// </summary>
    public void CreateViewsForBosses() {
        // The first boss sits one interval left of the player view, and each later boss one
        // interval further left.
        float currentPositionX = playerView.transform.position.x - SaloonCharacterManager.POSITION_INTERVAL;
        GameObject bossView = transform.Find("Panel/BossBriefView").gameObject;
        List<MissionBossDesc> bosses = UserContext.instance.missionManager.GetCurrentBossesDesc();
        foreach (MissionBossDesc boss in bosses) {
            GameObject newView = Instantiate(bossView) as GameObject;
            newView.SetActive(true);
            // Boss clones take the wildcat view's parent, height, depth, rotation and scale.
            newView.transform.parent = wildcatView.transform.parent;
            newView.transform.position = new Vector3(
                currentPositionX,
                wildcatView.transform.position.y,
                wildcatView.transform.position.z);
            newView.transform.rotation = wildcatView.transform.rotation;
            newView.transform.localScale = wildcatView.transform.localScale;

            UILabel label = newView.transform.Find("NameLabel").gameObject.GetComponent<UILabel>();
            HNLocalizationUtils.SetUILabelText(label, boss.Name);

            currentPositionX -= SaloonCharacterManager.POSITION_INTERVAL;
        }
    }


    /// <summary>
    /// Each key names a child "&lt;key&gt;Label" that every brief view must contain.
    /// </summary>
    private void PrepareContainers() {
        labels = new Dictionary<string, List<UILabel>>();
        labels["Name"] = new List<UILabel>();
        labels["Level"] = new List<UILabel>();
        labels["RewardNumber"] = new List<UILabel>();
        labels["RewardText"] = new List<UILabel>();
    }

    private void CacheUILabelsForView(GameObject singleView) {
        Transform trans = singleView.transform;
        foreach (string labelType in labels.Keys) {
            // Find returns null for a missing child, so a view without one of these labels fails
            // here.
            labels[labelType].Add(trans.Find(labelType + "Label").gameObject.GetComponent<UILabel>());
        }
    }

    public void UpdatePlayers(long[] idArrayInOrder) {
        // Ids beyond maxBriefViewCount are ignored; an id missing from onlinePlayers blanks all
        // labels of its slot.
        for (int i = 0; i < maxBriefViewCount && i < idArrayInOrder.Length; i++) {
            long id = idArrayInOrder[i];
            HNPlayer player = null;
            if (UserContext.instance.onlinePlayers.TryGetValue(id, out player) == false) {
                foreach (string labelType in labels.Keys) {
                    HNLocalizationUtils.SetUILabelText(labels[labelType][i], string.Empty);
                }
                continue;
            }
            if (labels.ContainsKey("Name")) {
                HNLocalizationUtils.SetUILabelText(labels["Name"][i], player.Name);
            }
            if (labels.ContainsKey("Level")) {
                HNLocalizationUtils.SetUILabelText(labels["Level"][i], String.Format(HNStrings.Get(HNString.Level_argued), player.Level));
            }
            if (labels.ContainsKey("RewardNumber")) {
                // Bounty gets group separators, e.g. 1234567 becomes 1,234,567 under an English
                // culture.
                HNLocalizationUtils.SetUILabelText(labels["RewardNumber"][i], player.Bounty.ToString("#,0"));
				
            }
            if (labels.ContainsKey("RewardText")) {
                HNLocalizationUtils.SetUILabelText(labels["RewardText"][i], HNStrings.Get(HNString.MY_DETAIL_TAB_BOUNTY_DESC).ToUpper());
            }
			
			// Level 9 uses the single-digit offset and level 10 the double-digit one, so longer
			// level text pushes the reward labels right.
			float REWARD_POSITION_ADDENDUM = player.Level < 10 ? REWARD_POSITION_LEVEL_SINGLE_DIGIT : REWARD_POSITION_LEVEL_DOUBLE_DIGIT;
			
			if(labels.ContainsKey("RewardNumber")) {
				labels["RewardNumber"][i].transform.localPosition = new Vector3(
					REWARD_POSITION_ADDENDUM, 
					labels["RewardNumber"][i].transform.localPosition.y, 
					labels["RewardNumber"][i].transform.localPosition.z);
				
			}
			
			if(labels.ContainsKey("RewardText")) {
				labels["RewardText"][i].transform.localPosition = new Vector3(
					REWARD_POSITION_ADDENDUM, 
					labels["RewardText"][i].transform.localPosition.y, 
					labels["RewardText"][i].transform.localPosition.z);
				
			}
        }
        // Blanks slots left over from earlier calls, e.g. 5 ids clear slots 5 to 17; with more ids
        // than slots this loop does not run.
        for (int i = idArrayInOrder.Length; i < maxBriefViewCount; i++) {
            foreach (string labelType in labels.Keys) {
                if (labels.ContainsKey(labelType)) {
                    HNLocalizationUtils.SetUILabelText(labels[labelType][i], string.Empty);
                }
            }
        }
    }

    public void OnDestroy() {
        //Stop the structures holding references of all the views.
        firstSingleView = null;
        wildcatView = null;
    }
}
