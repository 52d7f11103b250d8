/*
 * Shows the player's rank on the mission list board. Awake caches the title label, the level label
 * and the star grid. LoadData then writes the rank title and a localized "RANK" prefix plus the
 * level, and passes the same table to the StarGridController on the grid.
 */
using System.Collections;
using UnityEngine;
using System;

/// <summary>
/// Mission list board controller
/// </summary>
public class SaloonMissionListBoardController:HNViewController
{
    protected UILabel cowhand;//title
    protected UILabel number;//RANK level

    protected UIGrid starIconGrid;//RANK level graph
       
    public override void Awake()
    {
        base.Awake();
        cowhand = transform.Find("LabelCowhand").GetComponent<UILabel>();
        number = transform.Find("LabelNumber").GetComponent<UILabel>();                
        starIconGrid = transform.Find("StarIconGrid").GetComponent<UIGrid>();
    }

    public override void LoadData(System.Collections.Hashtable data)
    {
        RefreshRankInfo(data);
    }

    protected virtual void RefreshRankInfo(System.Collections.Hashtable data)
    {
        HNLocalizationUtils.SetUILabelText(cowhand, Convert.ToString(data["ranktitle"]));
        // The label is the localized "RANK" string, a space and the level. For example, a level of
        // 7 gives "<RANK text> 7".
        HNLocalizationUtils.SetUILabelText(number, HNStrings.Get("RANK")+" " + Convert.ToString(data["ranklevel"]));

        RefreshRankStar(data);
    }

    protected void RefreshRankStar(System.Collections.Hashtable data)
    {
        // A grid without a StarGridController only logs a message, and the labels set above are
        // kept.
        StarGridController controller = starIconGrid.GetComponent<StarGridController>();
        if (controller == null)
        {
            HNDebug.Log("Null Star Grid Controller"); 
            return;
        }
        controller.LoadData(data);
    }
}
