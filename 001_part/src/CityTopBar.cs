/*
 * The city's top bar: how many gang buildings the player holds out of all, and the diamonds.
 */
using UnityEngine;

public class CityTopBar : HNNGUIiHud
{
	public static GameObject go;

	public UILabel gangBuildingsLabel;
	public UILabel diamondsLabel;

	public static CityTopBar Open()
	{
		if (go != null)
		{
			return go.GetComponent<CityTopBar>();
		}
		go = Instantiate(Resources.Load("NGUI/MyCity/CityTopBar")) as GameObject;
		return go.GetComponent<CityTopBar>();
	}

	public void RefreshAppearance()
	{
		if (gangBuildingsLabel != null)
		{
			gangBuildingsLabel.MarkAsChangedLite();
		}
		if (diamondsLabel != null)
		{
			diamondsLabel.MarkAsChangedLite();
		}
	}

	public void UpdateBarWithCountGangBuldings(string count)
	{
		HNLocalizationUtils.SetUILabelText(gangBuildingsLabel, count);
	}

	public void UpdateBarWithDiamondNum(string diamonds)
	{
		HNLocalizationUtils.SetUILabelText(diamondsLabel, diamonds);
	}
}
