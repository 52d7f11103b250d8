// Stand-in for UnityEngine.Screen: a fixed landscape phone screen of 960x640 pixels at 326 dpi.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static float dpi { get { return 326f; } }

		public static Resolution currentResolution
		{
			get { return new Resolution { width = width, height = height }; }
		}
	}
}
