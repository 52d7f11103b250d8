/*
 * Debug panel for the event recorder, comic book and Android GPS plugin options. Awake copies the
 * current Settings into local fields, and the toggles and popup change only those copies.
 * FinalizeDebug writes them back, so nothing takes effect before finalize.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DebugGuiMisc : HNNGUIiHud
{
    private DebugGuiMiscViewController miscController;

    public DebugGui debugGui;

    private enum EVENT_RECORDER_OPTIONS
    {
        DISABLED,
        RECORD,
        PLAY
    }

    private EVENT_RECORDER_OPTIONS eventRecorderSelection;
    private bool showComicsBook;
    private bool androidShouldUsePluginForGPS;

    public override void Awake()
    {
        viewController = gameObject.GetComponent<HNViewController>();
        miscController = viewController as DebugGuiMiscViewController;
        androidShouldUsePluginForGPS = Settings.androidShouldUsePluginForGPS;
        showComicsBook = Settings.showComicBook;
    }

    public void FinalizeDebug()
    {
        FinalizeEventRecorder();
        Settings.showComicBook = showComicsBook;
        Settings.androidShouldUsePluginForGPS = androidShouldUsePluginForGPS;
    }

    void FinalizeEventRecorder()
    {
        // Both RECORD and PLAY simply enable the recorder, since only DISABLED is told apart here.
        if (eventRecorderSelection == EVENT_RECORDER_OPTIONS.DISABLED)
        {
            Settings.enableRecorder = false;
        }
        else
        {
            Settings.enableRecorder = true;  
        }
    }

    public void UpdateView()
    {
        viewController.LoadData(currentData);
    }

    Hashtable currentData
    {
        get
        {
            List<string> recorderOptions = new List<string>();
            foreach (EVENT_RECORDER_OPTIONS eVal in Enum.GetValues(typeof(EVENT_RECORDER_OPTIONS)))
            {
                string optionToAdd = string.Empty + Enum.ToObject(typeof(EVENT_RECORDER_OPTIONS), eVal);
                recorderOptions.Add(optionToAdd);
            }

            Hashtable data = new Hashtable();
            data["recorderOptions"] = recorderOptions;
            // Always shows DISABLED, which matches the field's default, since DISABLED is the
            // enum's first value.
            data["recorderSelection"] = string.Empty + Enum.ToObject(typeof(EVENT_RECORDER_OPTIONS), EVENT_RECORDER_OPTIONS.DISABLED);
            // Stored as a boxed bool, which DebugGuiMiscViewController casts back directly.
            data["androidShouldUsePluginForGPS"] = androidShouldUsePluginForGPS;
            return data;
        }
    }

    #region UI_BUTTONS
    public void OnComicsBook() { showComicsBook = !showComicsBook; }
    public void OnAndroidShouldUsePluginForGPS() { androidShouldUsePluginForGPS = !androidShouldUsePluginForGPS; }

    public void OnSelectionChange(string item)
    {
        if (UIPopupList.current == miscController.eventRecorderOptions && Enable)
        {
            // Parses the popup text back into the enum. The list is built from these same enum
            // names.
            eventRecorderSelection = (EVENT_RECORDER_OPTIONS)Enum.Parse(typeof(EVENT_RECORDER_OPTIONS), item);
        }
    }
    #endregion
}
