// Stand-in for UnityEngine.LocationService: the device's location service, on when the host gives the device a position
// (EngineHost.Location), which it then has at once; otherwise switched off by the user, so starting it fails.
namespace UnityEngine
{
	public sealed class LocationService
	{
		public bool isEnabledByUser { get { return EngineHost.Location != null; } }
		public LocationServiceStatus status { get; private set; } = LocationServiceStatus.Stopped;
		public LocationInfo lastData { get { return EngineHost.Location ?? new LocationInfo(); } }

		public void Start() { Start(10f); }

		public void Start(float desiredAccuracyInMeters) { status = isEnabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Failed; }

		public void Stop() { status = LocationServiceStatus.Stopped; }
	}
}
