using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Debug panel for the saloon benchmark. It keeps a pending on/off flag, camera algorithm, run time
/// and camera speed, edited through toggles, a popup list and the shared numeric popup.
/// FinalizeDebug copies them into SaloonBenchmark's static settings. Numeric edits are parsed on
/// confirm and clamped only at finalize, by dropping out-of-range values.
/// </summary>
public class DebugGuiBenchmark : HNNGUIiHud
{
    private DebugGuiBenchmarkViewController benchmarkController;
    public DebugGui debugGui;
    private bool benchmarkIsOn;
    private string benchmarkCameraType;
    
    
    [HideInInspector]
    public EDITED_FIELD currentlyEditedValue = EDITED_FIELD.NONE;
    /// <summary>
    /// Starts from SaloonBenchmark's current values, so unedited fields write back what was already
    /// there.
    /// </summary>
    private float benchmarkRunTime = SaloonBenchmark.benchmarkRunTime;
    private float benchmarkRunSpeed = SaloonBenchmark.cameraSpeed;
    

    public override void Awake()
    {
        viewController = gameObject.GetComponent<HNViewController>();
        benchmarkController = (viewController as DebugGuiBenchmarkViewController);
    }

    public void FinalizeDebug()
    {
        // While the toggle is off, only the feature flag is cleared and the other pending values
        // are dropped.
        if (!benchmarkIsOn)
        {
            SaloonBenchmark.featureEnabled = false;
            return;
        }
        
        SaloonBenchmark.featureEnabled = true;
        // benchmarkCameraType holds whatever OnSelectionChange last stored from the camera popup.
        SaloonBenchmark.fpsAlgorithm = (FpsAlgorithms)Enum.Parse(typeof(FpsAlgorithms), benchmarkCameraType);
        
        // Out-of-range values are skipped rather than clamped, e.g. a run time of 45 keeps the
        // earlier SaloonBenchmark value. Speed must be 3 to 80.
        if (benchmarkRunTime >= 3 && benchmarkRunTime <= 30) SaloonBenchmark.benchmarkRunTime = benchmarkRunTime;
        if (benchmarkRunSpeed >= 3 && benchmarkRunSpeed <= 80) SaloonBenchmark.cameraSpeed = benchmarkRunSpeed;
        
        
    }

    public void UpdateView()
    {
        viewController.LoadData(currentData);
    }

    public Hashtable currentData
    {
        get
        {
            Hashtable data = new Hashtable();
            data["runTime"] = benchmarkRunTime.ToString();
            data["runSpeed"] = benchmarkRunSpeed.ToString();

            var options = new List<string>();
            foreach (FpsAlgorithms eVal in Enum.GetValues(typeof(FpsAlgorithms)))
            {
                // Each enum value becomes its name, which is the same text Enum.Parse reads back
                // in FinalizeDebug.
                string optionToAdd = string.Empty + Enum.ToObject(typeof(FpsAlgorithms), eVal);
                options.Add(optionToAdd);
            }
            data["camOptions"] = options;
            
            // The popup always opens on the first enum value, whatever was picked before.
            data["camType"] = string.Empty +  Enum.GetValues(typeof(FpsAlgorithms)).GetValue(0); ;
            return data;
        }
    }

    #region Popup Dialog
    public void ShowPopup(string varName, string currentValue)
    {
        debugGui.debugGuiPopup.ShowPopup(varName, currentValue);
    }

    public void OnCancelPopup()
    {
        currentlyEditedValue = EDITED_FIELD.NONE;
    }

    public void OnConfirmPopup()
    {
        string latestValue = debugGui.debugGuiPopup.latestValue;
        float converted;
        // A failed parse leaves 0. The range check in FinalizeDebug later rejects that, so bad
        // text ends up keeping the prior setting.
        float.TryParse(latestValue, out converted);

        switch (currentlyEditedValue)
        {
            case EDITED_FIELD.BENCHMARK_RUNTIME: benchmarkRunTime = converted; break;
            case EDITED_FIELD.BENCHMARK_CAMERA_SPEED: benchmarkRunSpeed = converted; break;
        }

        currentlyEditedValue = EDITED_FIELD.NONE;
        UpdateView();
    }
    #endregion

    #region UI_BUTTONS
    public void OnBenchmarkIsOn() { benchmarkIsOn = !benchmarkIsOn; }
    public void OnRunTime() { currentlyEditedValue = EDITED_FIELD.BENCHMARK_RUNTIME; ShowPopup("Cam Run Time", benchmarkRunTime.ToString()); }
    public void OnCameraSpeed() { currentlyEditedValue = EDITED_FIELD.BENCHMARK_CAMERA_SPEED; ShowPopup("Cam Speed", benchmarkRunSpeed.ToString()); }
    public void OnSelectionChange(string item)
    {
        // UIPopupList.current tells this popup apart from others that fire the same callback.
        // Enable ignores changes while the panel is off.
        if (UIPopupList.current == benchmarkController.cameraOptions && Enable)
            benchmarkCameraType = item;
    }
    #endregion
}
