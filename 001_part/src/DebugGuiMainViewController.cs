/*
 * Sends each debug button click as a UI event named after the object, unless blocked.
 */
using UnityEngine;

public class DebugGuiMainViewController : HNViewController
{
    [HideInInspector]
    public bool eventIsBlocked;
    public override void OnClickEvent(GameObject go)
    {
        if (eventIsBlocked) return;
        // The object name loses "Button", e.g. "RunTimeButton" goes out as "RunTime".
        Messenger.Broadcast<string>(MessengerEventType.UI_EVENT, go.name.Replace("Button", string.Empty));
    }
}
