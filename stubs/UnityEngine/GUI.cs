// Stand-in for UnityEngine.GUI: the immediate-mode GUI. Nothing is drawn: a button answers true once when the host's play
// taps its text (tapped, as the button is drawn in the next OnGUI pass), otherwise false; controls give back the value
// they were given.
namespace UnityEngine
{
	public static class GUI
	{
		// The host's part: the text of the button the player taps, until a button with it is drawn.
		public static string tapped;

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);

		public static bool Button(Rect position, string text)
		{
			if (tapped == null || text != tapped)
				return false;
			tapped = null;
			return true;
		}

		public static void Label(Rect position, string text) { }
		public static bool Toggle(Rect position, bool value, string text) { return value; }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
	}
}
