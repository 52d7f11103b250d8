// Stand-in for UnityEngine.Touch: one finger on the touch screen, as Input reports it.
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; set; }

		// Movement since the last frame.
		public Vector2 deltaPosition { get; set; }

		public TouchPhase phase { get; set; }

		// Taps in a quick series at this spot (2 for a double tap).
		public int tapCount { get; set; }
	}
}
