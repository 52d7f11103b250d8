/*
 * The weapon or duel-item picker of the challenge screen. Open lists the player's guns, or "no
 * item" followed by the duel items the player holds, as candidates named "Candidate - Weapon <n>"
 * or "Candidate - Item <n>" (the names ChallengeScene reads the taps by); Close takes them away.
 * It also shows the seconds left to choose.
 */
using UnityEngine;

public class CandidateSelectController : MonoBehaviour
{
	public GameObject candidatePrefab;
	public UIGrid grid;
	public UILabel timeRemainingLabel;

	public void Open(bool weaponOrItem)
	{
		Close();
		NGUITools.SetActive(grid.gameObject, true);
		int index = 0;
		if (weaponOrItem)
		{
			foreach (Gun gun in UserContext.instance.myGuns)
			{
				AddCandidate(true, index++, gun.Slug, 1);
			}
		}
		else
		{
			AddCandidate(false, index++, string.Empty, 0);
			foreach (TItemDesc item in UserContext.instance.secondaryItems)
			{
				if (item.Qty > 0)
				{
					AddCandidate(false, index++, item.Slug, item.Qty);
				}
			}
		}
		grid.Reposition();
	}

	private void AddCandidate(bool weaponOrItem, int index, string slug, int qty)
	{
		GameObject candidate = NGUITools.AddChild(grid.gameObject, candidatePrefab);
		candidate.name = string.Format("Candidate - {0} {1}", weaponOrItem ? "Weapon" : "Item", index);
		candidate.GetComponent<SelectableCandidate>().SetSlug(weaponOrItem, slug, qty);
	}

	public void Close()
	{
		for (int i = grid.transform.childCount - 1; i >= 0; --i)
		{
			NGUITools.Destroy(grid.transform.GetChild(i).gameObject);
		}
		NGUITools.SetActive(grid.gameObject, false);
	}

	public void UpdateTimeRemaining(int seconds)
	{
		HNLocalizationUtils.SetUILabelText(timeRemainingLabel, Mathf.Max(seconds, 0).ToString());
	}
}
