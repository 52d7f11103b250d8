/*
 * Fills fake mission data into the user's missions and into a cached duel result message.
 * MockInDuelResult checks that the duel context, its cached result message and the user context
 * exist. It then replaces the user's missions with four mocked ones and writes a mission progress
 * entry, a mission reward and a rank-up reward into that cached message. Each writer reads
 * DuelContext.instance.cachedDuelResultMessage afresh, so it relies on those guards having passed.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MissionDataMocker
{
	public static void MockInDuelResult()
	{
		// Each guard returns silently and leaves everything untouched when a required context or
		// the cached result is missing.
		if (DuelContext.instance == null)
		{
			return;
		}
		
		if (DuelContext.instance.cachedDuelResultMessage == null)
		{
			return;
		}
		
		if (UserContext.instance == null)
		{
			return;
		}
		
		MockMissions();
		
		MockPendingMissionProgress();
		
		MockPendingMissionReward();
		
		MockPendingRankUpData();
	}
	
	
	private static void MockMissions()
	{
		MissionManager mgr = UserContext.instance.missionManager;
		List<TMissionInfo> cachedMissionInfos = new List<TMissionInfo>();
		// Four missions, with ids and slots 0 to 3.
		for (int i = 0; i <= 3; ++i)
		{
			TMissionInfo m = new TMissionInfo();
			m.Mission_id = i;
			m.Mission_slot = i;
			//slot 1 is not activated, others are activated by default
			//while slot 3 is boss
			m.Mission_state = i == 1 ? MissionState.NOT_ACTIVATED : MissionState.ACTIVATED;
			m.Mission_step_type = i == 3 ? MissionStepType.BOSS : MissionStepType.NORMAL;
			MockMissionStepDesc(m);
			m.Mission_boss_desc = MockMissionBoss(i);
			
			cachedMissionInfos.Add(m);
		}
		mgr.UpdateMissionInfo(cachedMissionInfos, MissionManager.UpdateMissionOption.ClearOldData);
	}
	
	private static void MockMissionStepDesc(TMissionInfo m)
	{
		if(m.Mission_state == MissionState.NOT_ACTIVATED)
		{
			m.Mission_step_desc = "Steal 1500 silver";
			m.Mission_step_progress_desc = "Stolen 0 silver";
			// Only the not-activated mission gets an activation count time, 300.
			m.Mission_activate_count_time = 300;
			return;
		}
		if(m.Mission_state == MissionState.ACTIVATED)
		{
			if(m.Mission_step_type == MissionStepType.NORMAL)
			{
				m.Mission_step_desc = "Collect 100 reward, with a rifle, using 10 wampum, wearing T-shirt.";
				m.Mission_step_progress_desc = "Collected 50 of 100 reward";
			}
			else if(m.Mission_step_type == MissionStepType.BOSS)
			{
				// The boss step fills the previous-step text; its current step description stays
				// unset.
				m.Pre_mission_step_desc = "Collect 100 reward, with a rifle, using 10 wampum, wearing T-shirt.";
				m.Mission_step_progress_desc = "Beat Angry Developer in Saloon!";
			}
			return;
		}
	}
	
	private static TMissionBossDesc MockMissionBoss(int missionId)
	{
		return new TMissionBossDesc()
		{
			Mission_id = missionId,
			Boss_dress_desc = MiniJSON.JsonEncodeToBinary(GameUtils.GetRandomDressing(false)),
			Name = "Boss " + missionId,
		};
	}
	
	private static void MockPendingMissionProgress()
	{
		DuelResult2Message message = DuelContext.instance.cachedDuelResultMessage;
		// Reuses an existing progress object so fields already on it, such as a mocked reward, are
		// kept; the mission list is always replaced.
		MissionProgressMessageList missionProgress = message.Mission_progress == null ? new MissionProgressMessageList() : message.Mission_progress;
		
		missionProgress.Mission_list = new List<TMissionInfo>();
		TMissionInfo mission = new TMissionInfo();
		// Reports mission 3, the boss slot from MockMissions, as completed.
		mission.Mission_id = 3;
		mission.Mission_slot = 3;
		mission.Mission_step_type = MissionStepType.BOSS;
		mission.Mission_state = MissionState.COMPLETED;
		mission.Mission_step_progress_desc = string.Empty;
		missionProgress.Mission_list.Add(mission);
		
		message.Mission_progress = missionProgress;
	}
	
	private static void MockPendingMissionReward()
	{
		DuelResult2Message message = DuelContext.instance.cachedDuelResultMessage;
		// Same reuse as above, so progress and reward end up on one object whichever of the two
		// runs first.
		MissionProgressMessageList missionProgress = message.Mission_progress == null ? new MissionProgressMessageList() : message.Mission_progress;
		
		missionProgress.Mission_reward = new MissionRewardMessage();
		missionProgress.Mission_reward.Mission_id = 1;
		missionProgress.Mission_reward.Mission_curstep_reward_money = 400;
		missionProgress.Mission_reward.Mission_curstep_reward_bounty = 500;
		
		message.Mission_progress = missionProgress;
	}
	
	private static void MockPendingRankUpData()
	{
		// Replaces any rank-up reward already on the message.
		DuelResult2Message message = DuelContext.instance.cachedDuelResultMessage;
		
		MissionRankUpRewardMessage rankUpMessage = new MissionRankUpRewardMessage();
		rankUpMessage.Rank_info = new TMissionRankInfo();
		rankUpMessage.Rank_info.Current_points = 0;
		rankUpMessage.Rank_info.Max_points = 5;
		rankUpMessage.Rank_info.Rank_level = 3;
		rankUpMessage.Rank_info.Rank_title = "Hahahaha";
		rankUpMessage.Rankup_reward_wampum = 30;
		
		message.Mission_rankup_reward = rankUpMessage;
	}
	
	private static void MockMissionLevelUp()
	{
		DuelResult2Message message = DuelContext.instance.cachedDuelResultMessage;
		
		LevelUpMessage levelUpMessage = new LevelUpMessage();
		levelUpMessage.Level = 25;
		levelUpMessage.Hp_increase = 5;
		
		MissionProgressMessageList missionProgress = message.Mission_progress == null ? new MissionProgressMessageList() : message.Mission_progress;
		missionProgress.Level_info = levelUpMessage;
	}
}
