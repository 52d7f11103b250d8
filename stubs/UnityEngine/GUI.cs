// Stand-in for UnityEngine.GUI: the immediate-mode GUI. Nothing is drawn and no click comes, so buttons answer
// false and controls give back the value they were given.
namespace UnityEngine
{
	public static class GUI
	{
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);

		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text) { }
		public static bool Toggle(Rect position, bool value, string text) { return value; }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
	}
}
