/// <summary>
/// Two step kinds: NORMAL aliases COMMON, both are zero, and BOSS is one.
/// </summary>
public enum MissionStepType
{
	COMMON,
	BOSS,
	NORMAL = COMMON
}
