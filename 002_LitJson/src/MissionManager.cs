/*
 * Client-side store of the player's mission slots, kept as a singleton that Create replaces,
 * moving the SocketsManager handler registration from the old instance to the new one. Mission
 * list replies flow into UpdateMissionInfo, which matches each incoming entry to a Mission by slot
 * and id, and then list listeners are told the list changed. Before an update, an optional
 * snapshot of cloned missions (OldMissions) can be taken so callers can compare old and new state.
 * Boss tracking is delegated to a MissionBossManager, and the boss for a mission is removed when
 * its slot receives a different mission.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MissionManager
{
    private const int MISSIONSLOTCNT = 3; //玩家的任务栏只有3条
    private MissionBossManager mMissionBossManager;

    /// <summary>
    /// Private, so instances come only from Create, which also handles socket registration.
    /// </summary>
    private MissionManager()
    {
        mMissionBossManager = new MissionBossManager();
        isAutoCompleting = false;
    }
	
	static MissionManager instance = null;
	/// <summary>
	/// The previous instance is removed as a SocketsManager handler before the new one is added.
	/// Each call builds a fresh manager with empty mission lists and a new boss manager.
	/// </summary>
	public static MissionManager Create()
	{
		if (instance != null) {
			instance.UnregisterFromSocketsManager();
		}
		instance = new MissionManager();
		instance.RegisterIntoSocketsManager();
		return instance;
	}
	
    /// <summary>
    /// Public fields that other code fills; nothing in this class reads or sets them beyond the
    /// null initialiser.
    /// </summary>
    public PendingMissionRankUpInfo pendingMissionRankUpInfo=null;
    public PendingMissionLevelUpInfo pendingMissionLevelUpInfo = null;
    public PendingMissionRewardInfo pendingMissionRewardInfo=null;
	public TMissionRankInfo cachedMissionRankInfo = null;
    
    private List<Mission> mMissions = new List<Mission>();
    /// <summary>
    /// Exposes the internal list itself, so callers see later updates. The order is insertion
    /// order, not slot order.
    /// </summary>
    public List<Mission> Missions
    {
        get { return mMissions; }
    }

    private List<Mission> mOldMissions = new List<Mission>();  //保存了老的任务信息
    /// <summary>
    /// Returns the snapshot list itself, which ReserveOldMission refills and ClearOldMissionData
    /// empties.
    /// </summary>
    public List<Mission> OldMissions
    {
        get { return mOldMissions; }
    }

    private List<IMissionUIListener> mMissionUIListeners = new List<IMissionUIListener>();

    /// <summary>
    /// Null and already-present listeners are logged and ignored, so each listener is held at most
    /// once.
    /// </summary>
    public void RegisterListener(IMissionUIListener listener)
    {
        if (listener == null)
        {
            HNDebug.Log("Null ui listener to be registered");
            return;
        }

        if (mMissionUIListeners.Contains(listener))
        {
            HNDebug.Log("Duplicate ui listener");
            return;
        }

        mMissionUIListeners.Add(listener);
    }

    public void UnRegisterListener(IMissionUIListener listener)
    {
        if (listener == null)
        {
            HNDebug.Log("Null ui listener to be unregistered");
            return;
        }

        if (!mMissionUIListeners.Contains(listener))
        {
            HNDebug.Log("UI Listener list does not contain this listener");
            return;
        }

        mMissionUIListeners.Remove(listener);
    }



    /// <summary>
    /// Set and cleared only by startAutoComplete and finishAutoComplete; nothing in this class
    /// branches on it, and it only reports the phase through IsAutoCompleting.
    /// </summary>
    bool isAutoCompleting;

    public void startAutoComplete()
    {
        isAutoCompleting = true;
    }

    public bool IsAutoCompleting()
    {
        return isAutoCompleting;
    }

    public void finishAutoComplete()
    {
        isAutoCompleting = false;
    }

    #region 包含公用的针对协议的部分

    /// <summary>
    /// Removes and re-adds this instance as a message handler, so it is registered with the current
    /// SocketsManager before a list request. It does nothing when no SocketsManager exists.
    /// </summary>
    void CheckSocketRegistration()
    {
        if(SocketsManager.instance==null)
        {
            return;
        }
        UnregisterFromSocketsManager();
        RegisterIntoSocketsManager();
    }

    #region 旧逻辑中的任务列表和任务生成逻辑相关

    public void SendGetMissionInfoListMessage()
    {
        CheckSocketRegistration();
        GetMissionInfoListMessage msg = new GetMissionInfoListMessage();
        SocketsManager.instance.Send(msg);
    }

    /// <summary>
    /// Applies the list with the Default option, which leaves the old-mission snapshot as it is,
    /// then notifies the list listeners.
    /// </summary>
    public void OnGetMissionInfoListResponseMessage(GetMissionInfoListResponseMessage msg)
    {
        if (msg == null)
        {
            HNDebug.Log("Got null mission info list");
            return;
        }

        UpdateMissionInfo(msg.Mission_info_list);
        NotifyGetMissionList();
    }

    private List<IMissionListListener> mMissionListListeners = new List<IMissionListListener>();

    /// <summary>
    /// Null entries are skipped, and the notification carries no arguments.
    /// </summary>
    private void NotifyGetMissionList()
    {
        foreach (IMissionListListener listener in mMissionListListeners)
        {
            if (listener == null)
            {
                continue;
            }

            listener.NotifyGetMissionList();
        }
    }

    public void RegisterMissionListListener(IMissionListListener listener)
    {
        if (listener == null)
        {
            HNDebug.Log("Null list listener to be registered");
            return;
        }

        if (mMissionListListeners.Contains(listener))
        {
            HNDebug.Log("Duplicate list listener");
            return;
        }

        mMissionListListeners.Add(listener);
    }

    public void UnRegisterMissionListListener(IMissionListListener listener)
    {
        if (listener == null)
        {
            HNDebug.Log("Null list listener to be unregistered");
            return;
        }

        if (!mMissionListListeners.Contains(listener))
        {
            HNDebug.Log("Mission list Listener list does not contain this listener");
            return;
        }

        mMissionListListeners.Remove(listener);
    }


    public void SendValidateMissionStateMessage(int missionid)
    {
        ValidateMissionStateMessage msg = new ValidateMissionStateMessage();
        msg.Mission_id = missionid;
        SocketsManager.instance.Send(msg);
    }

    public void OnValidateMissionStateResponseMessage(ValidateMissionStateResponseMessage msg)
    {
        if (msg == null)
        {
            HNDebug.Log("Can not get mission state valid response info");
            return;
        }

        // Only an EXPIRED reply triggers a refresh; every other state is ignored.
        if (msg.Mission_state == MissionState.EXPIRED)
        {
            //由于直接触发任务过期的时机，是玩家任务领取确认界面，所以这里直接发任务信息列表的协议，刷新已经过期的任务的界面
            SendGetMissionInfoListMessage();
        }
    }

    /// <summary>
    /// Chooses what happens to the OldMissions snapshot before UpdateMissionInfo applies new data;
    /// the update itself is the same for every option.
    /// </summary>
    public enum UpdateMissionOption
    {
        Default,
        ReserveOldData, //预先保留一份旧的数据，用来持续对比任务的状态
        ClearOldData,  //清空老的任务数据，这种用于对比结束的情况
        ForceUpdate,   // update, leaving the old data already kept as it is
        Append,        // as ReserveOldData: keep the old data, then update (a duel's progress is shown against it)
        AUTO_COMPLETE, // as ReserveOldData: keep the old data before an auto-complete, to compare
    }

    /// <summary>
    /// Entries are matched by slot: an empty slot, or one holding a different mission id, gets a
    /// fresh Mission, while a matching one is updated in place. Example: current [slot0 id7, slot1
    /// id8] with incoming slot1 id9 removes the boss for 8 and mission 8, then appends a new
    /// mission parsed as id9, giving [id7, id9]. Missions whose slots are absent from the incoming
    /// list stay untouched.
    /// </summary>
    public void UpdateMissionInfo(List<TMissionInfo> tMissionInfoList,UpdateMissionOption option = UpdateMissionOption.Default)
    {
        // Must run before the loop, so that any snapshot captures the state from before this
        // update.
        ProcessUpdateMissionOption(option);

        foreach (TMissionInfo missioninfo in tMissionInfoList)
        {
            //先找数据结构中有没有
            Mission mission = GetMissionBySlot(missioninfo.Mission_slot);
            if (mission == null || mission.MissionGUID != missioninfo.Mission_id)
            {
                //找不到的话，那么需要先将之前的数据清掉，新建一个，然后设置进去
                Mission newMission = CreateNewMission();

                //首先尝试去清除之前的boss对应
                if (mission != null)
                {
                    mMissionBossManager.RemoveBoss(mission.MissionGUID);
                }

                // Remove with null (an empty slot) changes nothing, so one path serves both the
                // empty-slot case and the replaced-mission case.
                mMissions.Remove(mission);
                mMissions.Add(newMission);
                newMission.ParseInfo(missioninfo);
            }
            else
            {
                mission.ParseInfo(missioninfo);
            }
        }
    }

    /// <summary>
    /// ReserveOldData, AUTO_COMPLETE and Append all take a fresh snapshot, and ClearOldData empties
    /// it. Default and ForceUpdate leave any existing snapshot as it is.
    /// </summary>
    public void ProcessUpdateMissionOption(UpdateMissionOption option)
    {
        switch(option)
        {
        case UpdateMissionOption.ReserveOldData:
        case UpdateMissionOption.AUTO_COMPLETE:
        case UpdateMissionOption.Append:
            ReserveOldMission();
            break;

        case UpdateMissionOption.ClearOldData:
            ClearOldMissionData();
            break;

        default:
            break;
        }

    }

    public void ClearOldMissionData()
    {
        mOldMissions.Clear();
    }

    /// <summary>
    /// Clears first, so the snapshot holds exactly one clone per current mission instead of piling
    /// up across calls.
    /// </summary>
    void ReserveOldMission()
    {
        ClearOldMissionData();
        foreach (Mission mission in mMissions)
        {
            mOldMissions.Add(mission.Clone());
        }
    }

    /// <summary>
    /// True once a snapshot holds at least one mission; snapshotting an empty mission list reads
    /// false.
    /// </summary>
    public bool hasOldMissionData
    {
        get
        {
            return mOldMissions.Count > 0;
        }
    }

    private Mission CreateNewMission()
    {
        return new Mission(this);
    }

    private Mission MockNewMission(int slot,MissionBossManager bm)
    {
        return Mission.MockMission(this, bm,slot);
    }

    /// <summary>
    /// Sends a single mission's change to every registered UI listener, skipping null entries.
    /// </summary>
    public void NotifyMissionInfoChanged(int missionid, int missionslot)
    {
        foreach (IMissionUIListener listener in mMissionUIListeners)
        {
            if (listener == null)
            {
                continue;
            }

            listener.NotifyMissionInfoChanged(missionid, missionslot);
        }
    }

    #endregion

    #region 新逻辑中的BOSS管理方面

    public bool IsBoss(long playerid)
    {
        return mMissionBossManager.IsBoss(playerid);        
    }

    public void CreateBoss(MissionBossDesc bossDesc)
    {
        mMissionBossManager.CreateBoss(bossDesc);
    }

    public void RemoveBoss(int missionId)
    {
        mMissionBossManager.RemoveBoss(missionId);
    }

    public void RemoveBoss(MissionBossDesc bossDesc)
    {
        mMissionBossManager.RemoveBoss(bossDesc.MissionGUID);
    }

    public int GetCurrentBossesCount()
    {
        return mMissionBossManager.currentBosses.Count;
    }

    public List<MissionBossDesc> GetCurrentBossesDesc()
    {
        return mMissionBossManager.currentBosses;
    }

    public MissionBossDesc GetBossDesc(int missionGUID)
    {
        return mMissionBossManager.GetBossDesc(missionGUID);
    }
 

    /// <summary>
    /// FirstOrDefault gives null when nothing matches, and the first match when several missions
    /// share the id; the other lookups below behave the same way.
    /// </summary>
    public Mission GetMissionByID(int missionId)
    {
        return mMissions.FirstOrDefault(mission => mission.MissionGUID == missionId);
    }

    public Mission GetOldMissionById(int missionId)
    {
        return mOldMissions.FirstOrDefault(mission => mission.MissionGUID == missionId);
    }

    public Mission GetMissionBySlot(int missionSlot)
    {
        return mMissions.FirstOrDefault(mission => mission.MissionSlot == missionSlot);
    }

    public Mission GetOldMissionBySlot(int missionSlot)
    {
        return mOldMissions.FirstOrDefault(mission => mission.MissionSlot == missionSlot);
    }
    #endregion

    #endregion

    #region SocketsManager的消息处理
    /// <summary>
    /// Both helpers do nothing when SocketsManager has no instance yet. Create can therefore run
    /// before the socket layer exists, and the manager stays unregistered until
    /// CheckSocketRegistration runs.
    /// </summary>
    private void RegisterIntoSocketsManager()
    {
        if (SocketsManager.instance == null)
            return;

        SocketsManager.instance.RegisterMessageHandler(this);
    }

    private void UnregisterFromSocketsManager()
    {
        if (SocketsManager.instance == null)
            return;
        SocketsManager.instance.UnregisterMessageHandler(this);
    }
    #endregion
}
