/*
 * Reads locations through Unity's Input.location, driven each frame by Update.
 * StartUpdatingLocation and StopUpdatingLocation only flip a flag. Update then starts or stops the
 * service and gives up on failure or a slow start. While the service is running, Update forwards
 * each reading with a new timestamp to the base class. Pause and Resume deactivate and reactivate
 * the GameObject, which suspends or resumes Update.
 */
using UnityEngine;

public class HNLocationManagerGeneric : HNLocationManagerBase
{
    /// <summary>
    /// Desired accuracy in meters passed to Input.location.Start.
    /// </summary>
    private const float INIT_ACCURACY = 3000;

    private static HNLocationManagerGeneric instance;

    private bool shouldUpdateLocation = false;
    private LocationServiceStatus lastStatus = LocationServiceStatus.Stopped;

    private float serviceStartTime = 0;

    /// <summary>
    /// Get the singleton instance
    /// </summary>
    public static HNLocationManagerGeneric Instance
    {
        get
        {
            if (instance == null)
            {
                HNDebug.Log("[HNLocationManagerGeneric get_Instance] Create instance");
                GameObject singletonObj = new GameObject();
                DontDestroyOnLoad(singletonObj);
                instance = singletonObj.AddComponent<HNLocationManagerGeneric>();
                singletonObj.name = instance.GetType().ToString();
            }
            return instance;
        }
    }


    public static void Pause()
    {
        // Does nothing if the singleton was never created; it does not create one.
        if(instance != null)
        {
            instance.gameObject.SetActive(false);
        }
    }

    public static void Resume()
    {
        if(instance != null)
        {
            instance.gameObject.SetActive(true);
        }
    }

    public override void StartUpdatingLocation()
    {
        if(!shouldUpdateLocation)
        {
            HNDebug.Log("[HNLocationManagerGeneric StartUpdatingLocation]");
        }
        shouldUpdateLocation = true;
    }

    public override void StopUpdatingLocation()
    {
        if(shouldUpdateLocation)
        {
            HNDebug.Log("[HNLocationManagerGeneric StopUpdatingLocation]");
         }
        shouldUpdateLocation = false;
    }


    void Update()
    {
        if(Input.location.status != lastStatus)
        {
            HNDebug.Log("[HNLocationManagerGeneric Update] Input.location.status: from " + lastStatus + " to " + Input.location.status);
            lastStatus = Input.location.status;
        }

        // With the flag off, the service is stopped each frame; StopLocationService returns early
        // once the status is Stopped.
        if(!shouldUpdateLocation)
        {
            StopLocationService();
            return;
        }

        // When the user has location turned off the service is left as is and nothing is started.
        if(!Input.location.isEnabledByUser)
        {
            return;
        }

        switch (Input.location.status)
        {
            case LocationServiceStatus.Initializing:
                if(Time.time > serviceStartTime + INIT_TIME_OUT)
                {
                    HNDebug.Log("[HNLocationManagerGeneric Update] Initialization time out");
                    // Clears the flag only; the service itself is stopped on the next frame by the
                    // check above.
                    StopUpdatingLocation();
                }
                break;
            case LocationServiceStatus.Running:
                CheckLocationUpdate();
                break;
            case LocationServiceStatus.Failed:
                HNDebug.Log("[HNLocationManagerGeneric Update] Location service failed");
                // Failure stops updating entirely; the service restarts only after
                // StartUpdatingLocation is called again.
                StopUpdatingLocation();
                break;
            default:
                // Covers Stopped, so the service starts on the first frame with the flag set.
                StartLocationService();
                break;
        }

    }

    private void StartLocationService()
    {
        Input.location.Start(INIT_ACCURACY);
        serviceStartTime = Time.time;
        // Each new service session resets the attempt count and the sent state, so its first fix
        // is sent again.
        attemptCount = 0;
        hasSentToServer = false;
    }

    private void StopLocationService()
    {
        if(Input.location.status == LocationServiceStatus.Stopped)
        {
            return;
        }
        Input.location.Stop();
    }

    private void CheckLocationUpdate()
    {
        // The same fix is reported on every frame; an unchanged timestamp means nothing new to
        // process.
        if(Input.location.lastData.timestamp == lastLocation.timestamp)
        {
            return;
        }

        LocationData newLocationData = GetLocationDataFromLocationInfo(Input.location.lastData);

        OnLocationUpdated(lastLocation, newLocationData);

        lastLocation = newLocationData;
    }

    public override bool IsServiceEnabled()
    {
        return Input.location.isEnabledByUser;
    }

    public static LocationData GetLocationDataFromLocationInfo(LocationInfo input)
    {
        LocationData outData = new LocationData();
        outData.latitude = input.latitude;
        outData.longitude = input.longitude;
        outData.altitude = input.altitude;
        outData.horizontalAccuracy = input.horizontalAccuracy;
        outData.verticalAccuracy = input.verticalAccuracy;
        outData.timestamp = input.timestamp;

        return outData;
    }
}
