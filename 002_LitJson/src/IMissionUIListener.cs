/// <summary>
/// Listener that is given the mission id and slot whose information changed.
/// </summary>
public interface IMissionUIListener
{
	void NotifyMissionInfoChanged(int missionId, int missionSlot);
}
