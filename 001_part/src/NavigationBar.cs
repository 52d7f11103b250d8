/*
 * The saloon's navigation bar: it shows the player's world rank (known once the ladder has been
 * opened) and, once the tutorial is over, the hint that the saloon can be scrolled.
 */
using UnityEngine;

public class NavigationBar : HNNGUIiHud
{
	public static GameObject go;

	public UILabel rankLabel;
	public GameObject tutorialMessage;

	public static NavigationBar Open()
	{
		if (go != null)
		{
			return go.GetComponent<NavigationBar>();
		}
		go = Instantiate(Resources.Load("NGUI/NavigationBar")) as GameObject;
		return go.GetComponent<NavigationBar>();
	}

	public void RefreshAppearance()
	{
		UpdateRank();
		if (rankLabel != null)
		{
			rankLabel.MarkAsChangedLite();
		}
	}

	public void UpdateRank()
	{
		if (rankLabel != null && UserContext.instance != null)
		{
			int rank = UserContext.instance.worldRank;
			HNLocalizationUtils.SetUILabelText(rankLabel, rank > 0 ? Misc.NumberToMoneyFormat(rank) : "-");
		}
	}

	public void ShowTutorialMessage()
	{
		if (tutorialMessage != null)
		{
			NGUITools.SetActive(tutorialMessage, true);
		}
	}
}
