/*
 * Holds one mission's state as reported by the server in a TMissionInfo. ParseInfo copies the
 * message through private setters that raise a dirty flag on change. When the mission is an
 * activated boss step, it also registers the boss with the owning MissionManager. It finally calls
 * NotifyUIRefresh, which tells the manager once and clears the flag. MockMission fills a
 * placeholder without any message and registers its boss with a MissionBossManager, while Clone
 * produces a copy with no manager.
 */
using System;
using System.Text;

/// @cond HIDDEN
public class Mission
{
	private int mMissionID = -1;
	private int mMissionSlot = -1;
	private string mBossName = string.Empty;
	private MissionState mMissionState;
	private MissionStepType mMissionStepType;
	private string mMissionStepDesc = string.Empty;
	private string mMissionStepProgressDesc = string.Empty;
	private string mPreMissionStepDesc = string.Empty;
	private string mMissionBossImgSlug = string.Empty;
	private long mMissionActivateCountTime;
	private long mMissionExpireCountTime;
	private MissionBossDesc mBossDesc = new MissionBossDesc();
	private int mRewardExp;
	private int mRewardMoney;
	private int mRewardWampum;
	private int mAutoCompleteStep1NeedWampum;
	private int mAutoCompleteStep2NeedWampum;

	/// <summary>
	/// Owning manager, set only by the MissionManager constructor. ParseInfo uses it both to
	/// register boss missions and to send the change notification, so a mission built with the
	/// parameterless constructor, including any clone, has none to call.
	/// </summary>
	private MissionManager mMgr;
	/// <summary>
	/// Dirty flag set by the property setters and cleared only by NotifyUIRefresh, so at most one
	/// notification goes out per ParseInfo.
	/// </summary>
	private bool mbChanged = false;
	
	public Mission(MissionManager mgr)
	{
		mMgr = mgr;
	}

	public Mission()
	{

	}

	/// <summary>
	/// Builds a placeholder mission for the given slot and registers its boss with bm under id slot
	/// * 3.
	/// </summary>
	public static Mission MockMission(MissionManager mgr, MissionBossManager bm, int slot)
	{
		Mission mission = new Mission(mgr);
		mission.MockState(slot, bm);
		return mission;
	}

	/// <summary>
	/// Writes fields directly, so no change is marked and no notification is sent. State and step
	/// type are set before MockMissionStepDesc because it branches on them; slot 2, for example,
	/// gives id 6 with an activated normal step.
	/// </summary>
	private void MockState(int slot, MissionBossManager mb)
	{
		mMissionID = slot * 3;
		mMissionSlot = slot;
		mMissionState = slot == 1 ? MissionState.NOT_ACTIVATED : MissionState.ACTIVATED;
		mMissionStepType = slot == 3 ? MissionStepType.BOSS : MissionStepType.NORMAL;
		MockMissionStepDesc();
		// mockBoss adds with Dictionary.Add, so mocking the same slot twice on one
		// MissionBossManager throws.
		mBossDesc = mb.mockBoss(mMissionID);
	}
	
	private void MockMissionStepDesc()
	{
		if(mMissionState == MissionState.NOT_ACTIVATED)
		{
			mMissionStepDesc = "Steal 1500 silver";
			mMissionStepProgressDesc = "Stolen 0 silver";
			mMissionActivateCountTime = 300;
			return;
		}
		if(mMissionState == MissionState.ACTIVATED)
		{
			if(MissionStepType == MissionStepType.NORMAL)
			{
				mMissionStepDesc = "Collect 100 reward, with a rifle, using 10 wampum, wearing T-shirt.";
				mMissionStepProgressDesc = "Collected 50 of 100 reward";
			}
			else if(MissionStepType == MissionStepType.BOSS)
			{
				mPreMissionStepDesc = "Collect 100 reward, with a rifle, using 10 wampum, wearing T-shirt.";
				mMissionStepProgressDesc = "Beat Angry Developer in Saloon!";
			}
			return;
		}
	}

	public int MissionGUID
	{ 
		get { return mMissionID; } 
		// Setters of this kind mark the mission changed only when the value differs, so re-parsing
		// identical data raises nothing through them.
		private set
		{
			if (mMissionID != value)
			{
				mMissionID = value;
				MarkAsChanged();
			}
		}
	}
	
	public int MissionSlot 
	{ 
		get { return mMissionSlot; } 
		private set
		{
			if (mMissionSlot != value)
			{
				mMissionSlot = value;
				MarkAsChanged();
			}
		}
	}
	
	public string BossName 
	{ 
		get { return mBossName; } 
		private set
		{
			if (mBossName != value)
			{
				mBossName = value;
				MarkAsChanged();
			}
		}
	}
	
	public MissionState MissionState 
	{ 
		get { return mMissionState; } 
		private set
		{
			if (mMissionState != value)
			{
				mMissionState = value;
				MarkAsChanged();
			}
		}
	}
	
	public MissionStepType MissionStepType 
	{ 
		get { return mMissionStepType; } 
		private set
		{
			if (mMissionStepType != value)
			{
				mMissionStepType = value;
				MarkAsChanged();
			}
		}
	}
	
	public string MissionStepDesc 
	{ 
		get { return mMissionStepDesc; } 
		private set
		{
			if (mMissionStepDesc != value)
			{
				mMissionStepDesc = value;
				MarkAsChanged();
			}
		}
	}
	
	public string MissionStepProgressDesc 
	{ 
		get { return mMissionStepProgressDesc; } 
		// Unlike the other setters this one is public, so outside code can replace the progress
		// text and mark the mission changed.
		set
		{
			if (mMissionStepProgressDesc != value)
			{
				mMissionStepProgressDesc = value;
				MarkAsChanged();
			}
		}
	}
	
	public string PreMissionStepDesc 
	{ 
		get { return mPreMissionStepDesc; } 
		private set
		{
			if (mPreMissionStepDesc != value)
			{
				mPreMissionStepDesc = value;
				MarkAsChanged();
			}
		}
	}
	
	public string MissionBossImgSlug 
	{ 
		get { return mMissionBossImgSlug; } 
		private set
		{
			if (mMissionBossImgSlug != value)
			{
				mMissionBossImgSlug = value;
				MarkAsChanged();
			}
		}
	}
	
	public long MissionActivateCountTime 
	{ 
		get { return mMissionActivateCountTime; } 
		private set
		{
			if (mMissionActivateCountTime != value)
			{
				mMissionActivateCountTime = value;
				MarkAsChanged();
			}
		}
	}
	
	public long MissionExpireCountTime 
	{ 
		get { return mMissionExpireCountTime; } 
		private set
		{
			if (mMissionExpireCountTime != value)
			{
				mMissionExpireCountTime = value;
				MarkAsChanged();
			}
		}
	}
	
	public MissionBossDesc BossDesc
	{
		get { return mBossDesc; }
		// This setter and the reward setters below mark the mission changed on every assignment,
		// even of an equal value.
		private set
		{
			mBossDesc = value;
			MarkAsChanged();
		}
	}
	
	public int RewardExp
	{
		get { return mRewardExp; }
		private set
		{
			mRewardExp = value;
			MarkAsChanged();
		}
	}
	
	public int RewardMoney
	{
		get { return mRewardMoney; }
		private set
		{
			mRewardMoney = value;
			MarkAsChanged();
		}
	}
	
	public int RewardWampum
	{
		get { return mRewardWampum; }
		private set
		{
			mRewardWampum = value;
			MarkAsChanged();
		}
	}
	
	public int AutoCompleteStep1NeedWampum
	{
		get { return mAutoCompleteStep1NeedWampum; }
		private set
		{
			mAutoCompleteStep1NeedWampum = value;
			MarkAsChanged();
		}
	}

	public int AutoCompleteStep2NeedWampum
	{
		get { return mAutoCompleteStep2NeedWampum; }
		private set
		{
			mAutoCompleteStep2NeedWampum = value;
			MarkAsChanged();
		}
	}

	private void MarkAsChanged()
	{
		mbChanged = true;
	}
	
	/// <summary>
	/// Because RewardExp is assigned through its setter, which marks unconditionally, every call
	/// ends with a notification to the manager.
	/// </summary>
	public void ParseInfo(TMissionInfo tMissionInfo)
	{
		MissionGUID = tMissionInfo.Mission_id;
		MissionSlot = tMissionInfo.Mission_slot;
		BossName = tMissionInfo.Boss_name;
		MissionState = tMissionInfo.Mission_state;
		MissionStepType = tMissionInfo.Mission_step_type;
		MissionStepDesc = tMissionInfo.Mission_step_desc;
		//force set the of into / to make expression as "1/2"
		MissionStepProgressDesc = tMissionInfo.Mission_step_progress_desc.Replace(" of ", "/");
		PreMissionStepDesc = tMissionInfo.Pre_mission_step_desc;
		MissionBossImgSlug = tMissionInfo.Mission_boss_img_slug;
		MissionActivateCountTime = tMissionInfo.Mission_activate_count_time;
		MissionExpireCountTime = tMissionInfo.Mission_expire_count_time;
		// Updates the existing boss object in place rather than through the BossDesc setter, so
		// boss changes alone mark nothing; a null boss message leaves it as it was.
		BossDesc.ParseInfo(tMissionInfo.Mission_boss_desc);
		
		RewardExp = tMissionInfo.Mission_reward_exp;
		// These four are written to the fields directly, so they do not mark the mission changed.
		mRewardMoney = tMissionInfo.Mission_reward_money;
		mRewardWampum = tMissionInfo.Mission_reward_wampum;
		mAutoCompleteStep1NeedWampum = tMissionInfo.Autocomplete_wampum_step1;
		mAutoCompleteStep2NeedWampum = tMissionInfo.Autocomplete_wampum_step2;

		// Force to create boss in case there's no pvp result message.
		if (MissionState == MissionState.ACTIVATED && MissionStepType == MissionStepType.BOSS && BossDesc != null)
		{
			// Passes this mission's own BossDesc reference, so later in-place parses of it reach
			// whatever holds that reference.
			mMgr.CreateBoss(BossDesc);
		}
		
		HNDebug.Log("Mission dump: " + this.ToString());
		
		NotifyUIRefresh();
	}
	
	/// <summary>
	/// Copies through the private setters, so the clone starts marked changed. The boss is copied
	/// through MissionBossDesc.Clone, and the clone has no manager.
	/// </summary>
	public Mission Clone()
	{
		return new Mission()
		{
			MissionGUID = MissionGUID,
			MissionSlot = MissionSlot,
			BossName = BossName,
			MissionState = MissionState,
			MissionStepType = MissionStepType,
			MissionStepDesc = MissionStepDesc,
			MissionStepProgressDesc = MissionStepProgressDesc,
			PreMissionStepDesc = PreMissionStepDesc,
			MissionBossImgSlug = MissionBossImgSlug,
			MissionActivateCountTime = MissionActivateCountTime,
			MissionExpireCountTime = MissionExpireCountTime,
			BossDesc = BossDesc.Clone(),
			RewardExp = RewardExp,
			mRewardMoney = RewardMoney,
			RewardWampum = RewardWampum,
			AutoCompleteStep1NeedWampum = AutoCompleteStep1NeedWampum,
			AutoCompleteStep2NeedWampum = AutoCompleteStep2NeedWampum,
		};
	}
	
	/// <summary>
	/// Null strings print as empty; ParseInfo logs this dump after each parse.
	/// </summary>
	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("Mission:\n");
		sb.Append("ID: " + MissionGUID + "\n");
		sb.Append("Slot: " + MissionSlot + "\n");
		sb.Append("MissionState: " + MissionState + "\n");
		sb.Append("MissionStepType: " + MissionStepType + "\n");
		sb.Append("MissionStepDesc: " + MissionStepDesc + "\n");
		sb.Append("MissionStepProgressDesc: " + (MissionStepProgressDesc != null ? MissionStepProgressDesc : string.Empty) + "\n");
		sb.Append("PreMissionStepDesc: " + (PreMissionStepDesc != null ? PreMissionStepDesc : string.Empty) + "\n");
		sb.Append("MissionBossImgSlug: " + (MissionBossImgSlug != null ? MissionBossImgSlug : string.Empty) + "\n");
		sb.Append("MissionActivateCountTime: " + MissionActivateCountTime + "\n");
		sb.Append("MissionExpireCountTime: " + MissionExpireCountTime + "\n");
		sb.Append("BossDesc: " + (BossDesc != null ? BossDesc.ToString() : string.Empty) + "\n");
		sb.Append("RewardExp: " + RewardExp + "\n");
		sb.Append("RewardMoney: " + RewardMoney + "\n");
		sb.Append("RewardWampum: " + RewardWampum + "\n");
		sb.Append("AutoCompleteStep1NeedWampum: " + AutoCompleteStep1NeedWampum + "\n");
		sb.Append("AutoCompleteStep2NeedWampum: " + AutoCompleteStep2NeedWampum + "\n");
		return sb.ToString();
	}

	private void NotifyUIRefresh()
	{
		if(mbChanged)
		{
			mMgr.NotifyMissionInfoChanged(MissionGUID, MissionSlot);
			mbChanged = false;
		}
	}
}
/// @endcond
