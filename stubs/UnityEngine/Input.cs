// Stand-in for UnityEngine.Input: a device lying still with nobody touching it: no touches, no keys, mouse not
// pressed, zero acceleration; the location service and gyroscope keep their state.
namespace UnityEngine
{
	public static class Input
	{
		public static int touchCount { get { return 0; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static AccelerationEvent[] accelerationEvents { get { return new AccelerationEvent[0]; } }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static LocationService location { get; } = new LocationService();
		public static Gyroscope gyro { get; } = new Gyroscope();

		public static Touch GetTouch(int index) { throw new System.IndexOutOfRangeException("Index out of bounds."); }
		public static float GetAxis(string axisName) { return 0f; }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
	}
}
