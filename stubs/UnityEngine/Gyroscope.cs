// Stand-in for UnityEngine.Gyroscope: a gyroscope at rest; it can be switched on and off.
namespace UnityEngine
{
	public sealed class Gyroscope
	{
		public bool enabled { get; set; }
		public float updateInterval { get; set; } = 0.0167f;
		public Quaternion attitude { get { return Quaternion.identity; } }
		public Vector3 rotationRateUnbiased { get { return Vector3.zero; } }
	}
}
