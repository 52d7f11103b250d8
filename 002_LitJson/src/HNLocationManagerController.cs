/*
 * Static entry point that picks the location provider on first use, from
 * Settings.androidShouldUsePluginForGPS, and forwards every call to it. The choice is cached, so
 * changing the setting later does not switch providers.
 */
using UnityEngine;

public class HNLocationManagerController
{
    private static HNLocationManagerBase locationManager = null;
    private static HNLocationManagerBase LocationManager
    {
        get
        {
            if(locationManager == null)
            {
                if(Settings.androidShouldUsePluginForGPS)
                {
                    locationManager = HNLocationManagerAndroid.Instance;
                }
                else
                {
                    locationManager = HNLocationManagerGeneric.Instance;
                }
            }
            return locationManager;
        }
    }

    public static LocationData LastLocation
    {
        get
        {
            return LocationManager.LastLocation;
        }
    }

    public static void StartUpdatingLocation()
    {
        HNDebug.Log("[HNLocationManagerController StartUpdatingLocation]");
        LocationManager.StartUpdatingLocation();
    }

    public static void StopUpdatingLocation()
    {
        HNDebug.Log("[HNLocationManagerController StopUpdatingLocation]");
        LocationManager.StopUpdatingLocation();
    }

    public static bool IsServiceEnabled()
    {
        return LocationManager.IsServiceEnabled();
    }
}
