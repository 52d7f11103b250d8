/*
 * Shared base for location providers. Subclasses feed each reading into OnLocationUpdated, which
 * counts attempts and decides whether to send the longitude and latitude to the server through
 * SocketsManager. Until one send has succeeded, every reading is sent. After that, a reading must
 * show both movement and better accuracy.
 */
using UnityEngine;

public abstract class HNLocationManagerBase : MonoBehaviour, ILocationManager
{
    protected const float EXPECTED_ACCURACY = 50;
    protected const float REQUIRED_ACCURACY = 200;
    protected const float ACCURACY_STEP = 10;
    /// <summary>
    /// Seconds, compared against Time.time by the generic provider while the service initialises.
    /// </summary>
    protected const float INIT_TIME_OUT = 600;
    protected const float DISTANCE_DELTA = 1.0f;
    protected const int MIN_ATTEMPT_TIMES = 2;

    protected int attemptCount = 0;
    /// <summary>
    /// Set only after a send on a connected socket, so while disconnected each reading is treated
    /// as the first.
    /// </summary>
    protected bool hasSentToServer = false;

    protected LocationData lastLocation = new LocationData();
    public LocationData LastLocation
    {
        get
        {
            return lastLocation;
        }
    }

    public abstract void StartUpdatingLocation();
    public abstract void StopUpdatingLocation();
    public abstract bool IsServiceEnabled();


    public void OnLocationUpdated(LocationData oldLocationData, LocationData newLocationData)
    {
        ++attemptCount;
        HNDebug.Log("[HNLocationManagerBase OnLocationUpdated] Lon: " + newLocationData.longitude + ", Lat: " + newLocationData.latitude
            + ", vert accuracy: " + newLocationData.verticalAccuracy + ", hor accuracy: " + newLocationData.horizontalAccuracy
            + ", timestamp: " + newLocationData.timestamp.EpochToUniversalTime() + ", attempCount: " + attemptCount);

        bool shouldSend = false;

        if(!hasSentToServer)
        {
            shouldSend = true;
        }
        else
        {
            // Movement means a change greater than 1.0 in latitude or longitude.
            bool isMoved = Mathf.Abs(newLocationData.latitude - oldLocationData.latitude) > DISTANCE_DELTA ||
                Mathf.Abs(newLocationData.longitude - oldLocationData.longitude) > DISTANCE_DELTA;

            // Example: old accuracy 120 and new 105 pass, since 105 < 110; new 45 passes since it
            // is under 50; from the second attempt on, any value up to 200 passes.
            bool isMoreAccurate = newLocationData.horizontalAccuracy < oldLocationData.horizontalAccuracy - ACCURACY_STEP ||
                newLocationData.horizontalAccuracy < EXPECTED_ACCURACY ||
                (attemptCount >= MIN_ATTEMPT_TIMES && newLocationData.horizontalAccuracy <= REQUIRED_ACCURACY);

            shouldSend = isMoved && isMoreAccurate;
        }

        if(!shouldSend)
        {
            return;
        }

        // send to back end
        SendLocationMessage(newLocationData);
    }

    private void SendLocationMessage(LocationData locationData)
    {
        LocationMessage locationMsg = new LocationMessage();
        locationMsg.Lon = locationData.longitude;
        locationMsg.Lat = locationData.latitude;
        HNDebug.Log("[HNLocationManagerBase SendLocationMessage] Lon: " + locationMsg.Lon + ", Lat: " + locationMsg.Lat);
        // A disconnected socket drops the message without marking it sent.
        if(!SocketsManager.instance.IsConnected())
        {
            return;
        }
        SocketsManager.instance.Send(locationMsg);
        hasSentToServer = true;
    }
}
