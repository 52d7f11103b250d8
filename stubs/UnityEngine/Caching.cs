// Stand-in for UnityEngine.Caching: the asset bundle cache; downloads are not cached here, so it is always empty.
namespace UnityEngine
{
	public static class Caching
	{
		public static bool ready { get { return true; } }
		public static bool enabled { get; set; } = true;
		public static long spaceOccupied { get { return 0; } }

		public static bool CleanCache() { return true; }
	}
}
