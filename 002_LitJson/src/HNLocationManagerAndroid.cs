/*
 * Supplies Android locations from a native Java plugin class, calling its static methods through
 * AndroidJavaClass to start and stop listeners and to query providers. Readings reach
 * OnLocationUpdated(string) as comma-separated key=value text. They are parsed into LocationData,
 * checked against the previous reading by the base class and then stored as lastLocation. One
 * instance lives on a GameObject that survives scene loads.
 */
using UnityEngine;
using System;

public class HNLocationManagerAndroid : HNLocationManagerBase
{
    /// <summary>
    /// 默认验证误差
    /// </summary>
    private const float DEFAULT_ACCURACY = 3000;

    private const string PLUGIN_CLASS_FULL_NAME = "com.elletro.daysofcrime.HNLocationPlugin";

    private static HNLocationManagerAndroid instance;

    /// <summary>
    /// Get the singleton instance
    /// </summary>
    public static HNLocationManagerAndroid Instance
    {
        // On first access it creates a GameObject kept across scene loads, attaches this component
        // and names the object after the type.
        get
        {
            if (instance == null)
            {
                HNDebug.Log("[HNLocationManagerAndroid get_Instance] Create instance");
                GameObject singletonObj = new GameObject();
                DontDestroyOnLoad(singletonObj);
                instance = singletonObj.AddComponent<HNLocationManagerAndroid>();
                singletonObj.name = instance.GetType().ToString();
            }
            return instance;
        }
    }

    public override void StartUpdatingLocation()
    {
        AndroidJavaClass locationUtilsClass = new AndroidJavaClass(PLUGIN_CLASS_FULL_NAME);
        locationUtilsClass.CallStatic("startLocationListeners");
    }

    public override void StopUpdatingLocation()
    {
        AndroidJavaClass locationUtilsClass = new AndroidJavaClass(PLUGIN_CLASS_FULL_NAME);
        locationUtilsClass.CallStatic("stopLocationListeners");
    }

    public void OnLocationUpdated(string paramStr)
    {
        LocationData newLocationData = ParseLocation(paramStr);
        // The base class must receive the old lastLocation before it is overwritten, because its
        // movement and accuracy tests compare old with new.
        OnLocationUpdated(lastLocation, newLocationData);
        lastLocation = newLocationData;
    }

    public override bool IsServiceEnabled()
    {
        AndroidJavaClass locationUtilsClass = new AndroidJavaClass(PLUGIN_CLASS_FULL_NAME);
        bool isGPSEnabled = locationUtilsClass.CallStatic<bool>("isGpsLocationProviderEnabled");
        bool isNetworkEnabled = locationUtilsClass.CallStatic<bool>("isNetworkLocationProviderEnabled");
        // Enabled if either the GPS or the network provider is on.
        return isGPSEnabled || isNetworkEnabled;
    }

    private LocationData ParseLocation(string paramStr)
    {
        LocationData locationData = new LocationData();

        if (string.IsNullOrEmpty(paramStr))
        {
            // Null or empty text yields a fresh LocationData with no parsed fields.
            return locationData;
        }
        string[] sArray = paramStr.Split(',');
        foreach (string subStr in sArray)
        {
            // Entries without '=' are skipped; for "a=b=c" only "b" is taken as the value.
            if (!subStr.Contains("="))
            {
                continue;
            }
            string key = subStr.Trim().Split('=')[0];
            string val = subStr.Trim().Split('=')[1];
            try
            {
                switch (key)
                {
                    case "mTime":
                        // The raw value is in milliseconds, so "1500000000000" becomes 1500000000
                        // seconds.
                        locationData.timestamp = Convert.ToDouble(val) / 1000.0;
                        break;
                    case "mLatitude":
                        locationData.latitude = Convert.ToSingle(val);
                        break;
                    case "mLongitude":
                        locationData.longitude = Convert.ToSingle(val);
                        break;
                    case "mAltitude":
                        locationData.altitude = Convert.ToSingle(val);
                        break;
                    case "mAccuracy":
                        // A single reported accuracy fills both horizontal and vertical accuracy.
                        locationData.horizontalAccuracy = locationData.verticalAccuracy = Convert.ToSingle(val);
                        break;
                }
            }
            catch(Exception)
            {
                // A bad value leaves that field as it was and parsing moves on to the next entry.
                HNDebug.LogWarning("[HNLocationManagerAndroid ParseLocation] Conversion fails!!");
            }
        }

        if(locationData.horizontalAccuracy < 0.01f)
        {
            locationData.horizontalAccuracy = locationData.verticalAccuracy = DEFAULT_ACCURACY;
        }

        return locationData;
    }

}
