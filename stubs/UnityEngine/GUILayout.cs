// Stand-in for UnityEngine.GUILayout: the automatic-layout GUI. Nothing is drawn and no click comes, so buttons
// answer false and controls give back the value they were given.
namespace UnityEngine
{
	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static bool Button(string text, string style, params GUILayoutOption[] options) { return false; }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, string style, params GUILayoutOption[] options) { }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { return selected; }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(string style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(string style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void FlexibleSpace() { }
		/// <summary>
		/// Unlike Unity's option, the one returned here keeps no width. Height does the same, so no
		/// size ever reaches a control.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
}
