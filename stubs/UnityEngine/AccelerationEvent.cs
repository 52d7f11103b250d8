// Stand-in for UnityEngine.AccelerationEvent: one accelerometer reading (none come here).
namespace UnityEngine
{
	public struct AccelerationEvent
	{
		public Vector3 acceleration { get; set; }
		public float deltaTime { get; set; }
	}
}
