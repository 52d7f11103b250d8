/*
 * View for the misc debug panel: LoadData fills the recorder popup, selects its entry and sets the
 * GPS plugin checkbox.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DebugGuiMiscViewController : HNViewController
{
    public UIPopupList eventRecorderOptions;
    public UICheckbox  androidShouldUsePluginForGPSCheckbox;

    public override void LoadData(Hashtable data)
    {
        var options = data["recorderOptions"] as List<string>;
        // Emptied before refilling, so reloading never leaves stale or doubled options.
        eventRecorderOptions.items.Clear();
        foreach (string item in options)
        {
            eventRecorderOptions.items.Add(item);
        }

        eventRecorderOptions.selection = data["recorderSelection"] as string;
        // The unboxing cast needs a bool under this key; DebugGuiMisc.currentData supplies one.
        bool androidShouldUsePluginForGPS = (bool)data["androidShouldUsePluginForGPS"];
        androidShouldUsePluginForGPSCheckbox.isChecked = androidShouldUsePluginForGPS;
    }
}
