/*
 * Keeps mission bosses keyed by mission id, for lookup by mission, listing for UI, and checking
 * whether a given boss id belongs to any of them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionBossManager
{
	private Dictionary<int, MissionBossDesc> mMissionBosses = new Dictionary<int, MissionBossDesc>();

	public MissionBossManager(){}
	//for UI uses.
	public List<MissionBossDesc> currentBosses{
		get{
			// Builds a new list on each access, so callers can change it without touching the
			// dictionary.
			return mMissionBosses.Select(b=>b.Value).ToList();
		}
	}

	public MissionBossDesc GetBossDesc(int GUID)
	{
		// The indexer throws KeyNotFoundException for an unknown id.
		return mMissionBosses[GUID];
	}
	
	public MissionBossDesc mockBoss (int _missionId) {
		Debug.Log ("mockBoss");
		TMissionBossDesc raw = new TMissionBossDesc ();
		raw.Mission_id = _missionId;
		raw.Boss_dress_desc = MiniJSON.JsonEncodeToBinary (GameUtils.GetRandomDressing (false));
		raw.Name = "Boss "+_missionId;

		MissionBossDesc boss = new MissionBossDesc ();
		boss.ParseInfo(raw);
		// Add throws ArgumentException if a boss for this mission id already exists, unlike
		// CreateBoss, which overwrites.
		mMissionBosses.Add(_missionId, boss);
		return boss;
	}

	public void RemoveBoss(int missionID)
	{
		Debug.Log ("missionbossmanager remove boss");
		// An unknown id is ignored.
		if (mMissionBosses.ContainsKey(missionID))
		{
			mMissionBosses.Remove(missionID);
		}
	}	
	
	public void CreateBoss(MissionBossDesc desc)
	{
		Debug.Log ("missionbossmanager CreateBoss");
		mMissionBosses[desc.MissionGUID] = desc;
	}

	public bool IsBoss(long id)
	{
		// Linear scan by BossID, not by the dictionary's mission-id key.
		foreach(MissionBossDesc mbd in mMissionBosses.Values)
		{
			if(mbd.BossID == id)
				return true;
		}
		return false;
	}
}
