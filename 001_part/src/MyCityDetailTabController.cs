/*
 * Writes the five preformatted bar strings from MyCityDetailTab.UpdateBar to their labels.
 */
using UnityEngine;
using System.Collections;

public class MyCityDetailTabController : HNViewController
{
    public UILabel labelExpansions;
    public UILabel labelBuildingReady;
    public UILabel labelCreds;
    public UILabel labelProducts;
    public UILabel labelFollowers;


    /// <summary>
    /// Expects non-null data holding non-null values under nCreds, nProd, nFoll, nIdle and nExpand.
    /// </summary>
    public override void LoadData(Hashtable data)
    {
		HNLocalizationUtils.SetUILabelText(labelCreds, data["nCreds"].ToString());
		HNLocalizationUtils.SetUILabelText(labelProducts, data["nProd"].ToString());
		HNLocalizationUtils.SetUILabelText(labelFollowers, data["nFoll"].ToString());
        HNLocalizationUtils.SetUILabelText(labelBuildingReady, data["nIdle"].ToString());
        HNLocalizationUtils.SetUILabelText(labelExpansions, data["nExpand"].ToString());

	}

	public void UpdateBarWithCredsProdFollowers(int nCreds, int nProd, int nFoll)
	{
	}

	public void RefreshAppearance()
	{
	}

}
