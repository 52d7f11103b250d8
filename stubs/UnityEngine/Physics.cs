// Stand-in for UnityEngine.Physics: there is no physics world here, so every ray misses.
namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(ray, out hitInfo, distance); }

		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }

		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return new RaycastHit[0]; }
	}
}
