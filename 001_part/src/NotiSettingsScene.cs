/*
 * Opens the notification settings screen from the server's settings response. It hands the
 * notification groups and the switched-off types to NotiSettingsViewController. Whenever
 * "NotificationSwitchEvent" fires, it edits the offApns list and sends it back to the server.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class NotiSettingsScene : HNNGUIScene
{
    static readonly string PREFAB_PATH = "NGUI/Settings/NotiSettings";

    List<TAPNsList> apnsInfo;
    List<APNS_TYPE> offApns;


    /// <summary>
    /// The fields are set right after instantiation, before Start runs, so Start can pass them on.
    /// </summary>
    public static void Open(GetAPNSettingsInfoResponseMessage msg)
    {
        GameObject prefab = (GameObject)Instantiate(Resources.Load(PREFAB_PATH));
        NotiSettingsScene script = prefab.GetComponent<NotiSettingsScene>();
        script.apnsInfo = msg.Apns_info;
        script.offApns = msg.Off_apns;
        
        HNSceneManager.instance.PushScene(script, HNSceneManager.SCENE_TRANSITION.HORIZONTAL);
    }

    public void Start()
    {
        Hashtable data = new Hashtable();
        data.Add("apnsInfo", apnsInfo);
        data.Add("offApns", offApns);

        viewController.LoadData(data);
    }

    public void OnBack()
    {
        Enable = false;
        HNSceneManager.instance.PopScene(this);
    }

    public override void AddEventListener()
    {
        Messenger.MarkAsPermanent("NotificationSwitchEvent");
        Messenger.AddListener<APNS_TYPE, bool>("NotificationSwitchEvent", HandleNotificationSwitch);

        Messenger.MarkAsPermanent("UIEvent");
        Messenger.AddListener<string>("UIEvent", HandleUIEvent);
    }

    public override void RemoveEventListener()
    {
        Messenger.RemoveListener<APNS_TYPE, bool>("NotificationSwitchEvent", HandleNotificationSwitch);
        Messenger.RemoveListener<string>("UIEvent", HandleUIEvent);
    }

    public void HandleNotificationSwitch(APNS_TYPE apnsType, bool active)
    {
        // Keeps the list free of duplicates: turning a type on removes it if present, and turning
        // it off adds it only if missing. Example: with off list [A], switching A on gives [], and
        // then switching B off gives [B].
        int index = offApns.IndexOf(apnsType);

        if(active)
        {
            if(index >= 0)
            {
                offApns.RemoveAt(index);
            }
        }
        else
        {
            if(index < 0)
            {
                offApns.Add(apnsType);
            }
        }

        // The whole current off list is sent on each switch, not just the changed type.
        ChangeAPNSettingsMessage msg = new ChangeAPNSettingsMessage();
        msg.Off_apns = offApns;
        SocketsManager.instance.Send(msg);
    }
}
