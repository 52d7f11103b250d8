// Stand-in for UnityEngine.GL: low-level drawing; nothing is drawn here.
namespace UnityEngine
{
	public static class GL
	{
		public const int TRIANGLES = 4, LINES = 1;

		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex3(float x, float y, float z) { }
		public static void Color(Color c) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
	}
}
