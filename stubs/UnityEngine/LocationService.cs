// Stand-in for UnityEngine.LocationService: the device's location service, switched off by the user here, so
// starting it fails and no location comes.
namespace UnityEngine
{
	public sealed class LocationService
	{
		public bool isEnabledByUser { get { return false; } }
		public LocationServiceStatus status { get; private set; } = LocationServiceStatus.Stopped;
		public LocationInfo lastData { get { return new LocationInfo(); } }

		public void Start() { Start(10f); }

		public void Start(float desiredAccuracyInMeters) { status = isEnabledByUser ? LocationServiceStatus.Initializing : LocationServiceStatus.Failed; }

		public void Stop() { status = LocationServiceStatus.Stopped; }
	}
}
