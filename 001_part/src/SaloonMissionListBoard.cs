/*
 * Lists mission boards and the player's rank. It redraws every child SaloonMissionBoard, then
 * sends rank data from UserContext.me to its own SaloonMissionListBoardController. As an
 * IMissionUIListener it can be registered with the mission manager, and each change notice then
 * redraws only the board whose slot matches. OnDestroy removes the registration.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Mission board script should not store mission data, but get it from UserContext，
/// </summary>
public class SaloonMissionListBoard : HNNGUIiHud,IMissionUIListener  {
    protected SaloonMissionListBoardController controller = null;

    public override void Awake()
    {
        base.Awake();
        controller = gameObject.GetComponent<SaloonMissionListBoardController>();    
    }
    
    public virtual void Start()
    {
        RefreshMissionListBoard();
    }

    public override void OnDestroy()
    {
        UNRegisterFromMissionManager();
    }

    /// <summary>
    /// Registration must be done by a caller, because neither Awake nor Start does it here. Change
    /// notices arrive only after this has succeeded.
    /// </summary>
    public void RegisterToMissionManager()
    {
        if (UserContext.instance == null)
        {
            HNDebug.Log("UserContext is null"); return;
        }
        UserContext.instance.missionManager.RegisterListener(this);        
    }

    public void UNRegisterFromMissionManager()
    {
        if (UserContext.instance == null)
        {
            HNDebug.Log("UserContext is null"); return;
        }
        UserContext.instance.missionManager.UnRegisterListener(this);
    }

    public void NotifyMissionInfoChanged(int missionid,int missionslot)
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a
        // notice that reaches a destroyed board returns here.
        if (this == null)
        {
            return;
        }
        SaloonMissionBoard[] boards = base.gameObject.GetComponentsInChildren<SaloonMissionBoard>();        
        foreach (SaloonMissionBoard board in boards)
        {
            // Only the first child board with a matching slot is refreshed, because of the break.
            if (board.missionBoardSlot == missionslot)
            {
                RefreshMissionBoard(board);
                break;
            }
        }
    }

    public void RefreshMissionListBoard(bool useOldData = false)
    {
        SaloonMissionBoard[] boards = base.gameObject.GetComponentsInChildren<SaloonMissionBoard>();
        
        foreach (SaloonMissionBoard board in boards)
        {
            RefreshMissionBoard(board, useOldData);
        }


        RefreshRankInfo();
    }

    protected void RefreshMissionBoard(SaloonMissionBoard smb, bool useOldData = false)
    {
        smb.RefreshUI(useOldData);
    }

    /// <summary>
    /// The list board controller reads only the title and level. The same table is also passed
    /// whole to StarGridController, which receives the point totals too.
    /// </summary>
    protected System.Collections.Hashtable PrepareBaseRankInfo()
    {
        HNPlayer player = UserContext.instance.me;
        Hashtable data = new Hashtable();
        data["ranktitle"] = player.RankTitle;
        data["ranklevel"] = player.RankLevel;
        data["currentrankpoints"] = player.CurrentRankPoints;
        data["maxrankpoints"] = player.MaxRankPoints;
        return data;
    }

    protected virtual void RefreshRankInfo()
    {
        Hashtable data = PrepareBaseRankInfo();
        controller.LoadData(data);
    }
}
