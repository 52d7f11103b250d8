/*
 * Shows one push-notification option as a label and a checkbox, and broadcasts
 * NotificationSwitchEvent with its type and new state when it is toggled.
 */
using UnityEngine;

public class NotiItemController : MonoBehaviour
{
    public UILabel descLabel;
    public UICheckbox checkbox;
    public GameObject separateLine;

    APNS_TYPE apnsType;
    bool checkboxInited = false;

    public void Init(TAPN apn, bool isOn)
    {
        HNLocalizationUtils.SetUILabelText(descLabel, apn.Title);
        checkbox.isChecked = isOn;
        apnsType = apn.Type;
    }

    public void RemoveLine()
    {
        GameObject.Destroy(separateLine);
        separateLine = null;
    }

    public void OnCheckboxActivate( bool active )
    {
        // The first call is swallowed whatever its value, and only later toggles broadcast.
        if( !checkboxInited )
        {
            // first time initing... don't do anything
            checkboxInited = true;
            return;
        }

        Messenger.Broadcast( "NotificationSwitchEvent", apnsType, active );
    }
}
