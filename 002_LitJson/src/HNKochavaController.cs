/*
 * Starts Kochava tracking through the Android plugin when enableKochava is set. The first Init
 * adds this component, and its Awake initializes the plugin with the configured app id and USD and
 * then opens a session. Later Init calls only open another session.
 */
using UnityEngine;

public class HNKochavaController : HNAdsBaseController
{
    public static HNKochavaController instance;

    public void Awake()
    {
		instance = this;
		HNKochavaAndroid.init(AppController.instance.GetStringConfig("kochavaAppId"), "USD");
		OnStart();
    }

	public void OnStart()
    {
        HNKochavaAndroid.startSession();
    }
	
	public void OnStop()
    {
        HNKochavaAndroid.endSession();
    }
	
	public void OnQuit()
    {
        HNKochavaAndroid.quit();
    }

    public static void Init(GameObject go)
    {
		if (!Enabled ("enableKochava"))
			return;
        if (instance == null)
        {
            go.AddComponent<HNKochavaController>();
        }
        else
        {
            instance.OnStart();
        }
    }
}
