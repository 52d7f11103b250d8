/// <summary>
/// Single-method listener that is told when a mission list has been obtained.
/// </summary>
public interface IMissionListListener
{
	void NotifyGetMissionList();
}
