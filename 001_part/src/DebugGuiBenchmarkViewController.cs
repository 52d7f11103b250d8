/*
 * View for the benchmark panel: LoadData rebuilds the camera option list, selects the given entry
 * and prints run time and speed. It reads the keys filled by DebugGuiBenchmark.currentData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DebugGuiBenchmarkViewController : HNViewController
{
    public UIPopupList cameraOptions;
    public UILabel cameraSpeed;
    public UILabel cameraRunTime;

    public override void LoadData(Hashtable data)
    {
        var options = data["camOptions"] as List<string>;
        // Cleared first so repeated loads don't duplicate entries.
        cameraOptions.items.Clear();
        foreach (string item in options)
        {
            cameraOptions.items.Add(item);
        }

        cameraOptions.selection = data["camType"] as string;
        cameraRunTime.text = "Run Time : " + data["runTime"];
        cameraSpeed.text = "Camera Speed : " + data["runSpeed"];
    }
}
