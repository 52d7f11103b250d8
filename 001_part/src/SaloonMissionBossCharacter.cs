/// <summary>
/// Saloon character tied to a mission GUID, -1 by default, whose boss description the mission
/// manager supplies.
/// </summary>
public class SaloonMissionBossCharacter : SaloonCharacter {
  private int mGUID = -1;

  public int MissionGUID {
    get {
      return mGUID;
    }
    set {
      mGUID = value;
    }
  }

  public MissionBossDesc RetrieveDesc() {
    return UserContext.instance.missionManager.GetBossDesc(MissionGUID);
  }
}
