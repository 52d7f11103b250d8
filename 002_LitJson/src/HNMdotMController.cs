/*
 * Initializes the MdotM Android plugin when enableMdotm is set. Init attaches this controller and
 * its Android event listener once, and repeat calls do nothing.
 */
using UnityEngine;

public class HNMdotMController : HNAdsBaseController 
{
	const int REFRESH_INITERVAL = 30;
	const bool ENABLED_CACHING = true;

    public static HNMdotMController instance;

    public void Awake()
    {
        instance = this;
		MdotMAndroid.init(Settings.AppId, REFRESH_INITERVAL, false, ENABLED_CACHING);
    }

    public static void Init(GameObject go)
    {
		if (!Enabled ("enableMdotm"))
			return;
		if(instance == null) 
		{
			go.AddComponent<HNMdotMController>();
			go.AddComponent<HNMdotMAndroidEventListener>();
		}
    }
}
