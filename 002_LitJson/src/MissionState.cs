public enum MissionState
{
	WAITING,
	ACTIVATED,
	COMPLETED,
	EXPIRED
}
