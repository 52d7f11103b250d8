/*
 * Three read-only wrappers, each holding one server message (level-up, mission rank-up reward or
 * mission reward) that is set once in the constructor. MissionManager exposes one public field of
 * each type, initialised to null.
 */
using UnityEngine;


public class PendingMissionLevelUpInfo
{
    public PendingMissionLevelUpInfo(LevelUpMessage levelUpInfo)
    {
        this.levelUpInfo = levelUpInfo;
    }
    public LevelUpMessage levelUpInfo
    {
        get;
        private set;
    }
    
}

public class PendingMissionRankUpInfo
{
    public PendingMissionRankUpInfo(MissionRankUpRewardMessage missionRankUpInfo)
    {
        this.missionRankUpInfo = missionRankUpInfo;
    }
    public MissionRankUpRewardMessage missionRankUpInfo
    {
        get;
        private set;
    }
}

public class PendingMissionRewardInfo
{
    public PendingMissionRewardInfo(MissionRewardMessage missionRewardMessage)
    {
        this.missionRewardMessage = missionRewardMessage;
    }
    public MissionRewardMessage missionRewardMessage
    {
        get;
        private set;
    }
}
