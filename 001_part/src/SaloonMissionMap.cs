/*
 * Creates the saloon mission board once under the saloon scene and reuses the cached instance on
 * later Open calls. It forwards registration, slot clicks and mask toggling to the mission list
 * map.
 */
using UnityEngine;

public
class SaloonMissionMap : MonoBehaviour
{
    /// <summary>
    /// This static cache is shared by every Open call. Once the board object is destroyed it
    /// compares equal to null, so a fresh board is loaded.
    /// </summary>
    static GameObject go = null;
    public SaloonMissionListMap missionlistMap;

    private bool isEnabled;
    public bool Enable
    {
        get { return isEnabled; }
        set { if (isEnabled != value) { } }
    }

    public static SaloonMissionMap Open()
    {
        if (go == null)
        {
            go = Instantiate(Resources.Load("NGUI/MissionSystem/SaloonMissionBoard") as GameObject) as GameObject;
            go.transform.parent = SaloonScene.instance.gameObject.transform;
            go.layer = SaloonScene.instance.gameObject.layer;
        }
        return go.GetComponent<SaloonMissionMap>();
    }

    public
    void RegisterToMissionManager()
    {
        SaloonMissionListMap mlMap = GetComponentInChildren<SaloonMissionListMap>();
        mlMap.RegisterToMissionManager();
    }

    public
    bool OnClickSaloonMission(string name)
    {
        return missionlistMap.OnClickMissionSlot(name);
    }

    public void ShowSaloonMissionBoardMask(bool isShow)
    {
        missionlistMap.ShowMissionBoardMask(isShow);
    }
}
