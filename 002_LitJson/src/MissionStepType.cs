public enum MissionStepType
{
	COMMON,
	BOSS
}
