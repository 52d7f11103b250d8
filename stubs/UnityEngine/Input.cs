// Stand-in for UnityEngine.Input: the device's touch screen and keys as the host's play drives them (Play in the
// Player): at most one finger, its phase changing from frame to frame, and the back key (Escape); as on a touch device,
// mouse button 0 follows the finger. The device lies still (zero acceleration) until the host tilts it
// (EngineHost.Acceleration); the location service and gyroscope keep their state.
namespace UnityEngine
{
	public static class Input
	{
		static Touch[] fingers = new Touch[0];
		static Vector3 mouse;
		static KeyCode? pressed, released;

		public static int touchCount { get { return fingers.Length; } }
		public static Touch[] touches { get { return (Touch[])fingers.Clone(); } }
		public static Vector3 acceleration { get { return EngineHost.Acceleration; } }
		public static AccelerationEvent[] accelerationEvents { get { return new AccelerationEvent[0]; } }
		public static Vector3 mousePosition { get { return mouse; } }
		public static LocationService location { get; } = new LocationService();
		public static Gyroscope gyro { get; } = new Gyroscope();

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= fingers.Length)
				throw new System.IndexOutOfRangeException("Index out of bounds.");
			return fingers[index];
		}

		public static float GetAxis(string axisName) { return 0f; }
		public static bool GetKey(KeyCode key) { return pressed == key; }
		public static bool GetKeyDown(KeyCode key) { return pressed == key; }
		public static bool GetKeyUp(KeyCode key) { return released == key; }
		// TouchPhase 3 is Ended.
		public static bool GetMouseButton(int button) { return button == 0 && fingers.Length > 0 && (int)fingers[0].phase < 3; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && fingers.Length > 0 && (int)fingers[0].phase == 3; }

		// The host's part, set before a frame for that frame: the finger on the screen (null: none), and the key pressed
		// down or let go in it (null: none).
		public static void SetTouch(Touch? touch)
		{
			fingers = touch.HasValue ? new[] { touch.Value } : new Touch[0];
			if (touch.HasValue)
				mouse = touch.Value.position;
		}

		public static void SetKey(KeyCode? down, KeyCode? up)
		{
			pressed = down;
			released = up;
		}
	}
}
