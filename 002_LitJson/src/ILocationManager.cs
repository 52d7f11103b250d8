/// <summary>
/// Starts and stops location updates, with each change reported as old and new LocationData.
/// </summary>
public interface ILocationManager
{
	void StartUpdatingLocation();

	void StopUpdatingLocation();

	void OnLocationUpdated(LocationData oldLocation, LocationData newLocation);

	bool IsServiceEnabled();
}
