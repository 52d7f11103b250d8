// Stand-in for UnityEngine.LocationInfo: one fix of the device's location service.
namespace UnityEngine
{
	public struct LocationInfo
	{
		public float latitude { get; set; }
		public float longitude { get; set; }
		public float altitude { get; set; }
		public float horizontalAccuracy { get; set; }
		public float verticalAccuracy { get; set; }

		// Seconds since 1970.
		public double timestamp { get; set; }
	}
}
