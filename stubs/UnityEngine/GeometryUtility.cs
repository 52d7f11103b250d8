// Stand-in for UnityEngine.GeometryUtility: a camera's view frustum as six planes, and whether a box lies in it.
namespace UnityEngine
{
	public static class GeometryUtility
	{
		// The planes face inwards: left, right, bottom, top, near, far.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Transform t = camera.transform;
			Vector3 pos = t.position, fwd = t.forward;
			Vector3 bl = camera.ViewportToWorldPoint(new Vector3(0f, 0f, 1f)), br = camera.ViewportToWorldPoint(new Vector3(1f, 0f, 1f));
			Vector3 tl = camera.ViewportToWorldPoint(new Vector3(0f, 1f, 1f)), tr = camera.ViewportToWorldPoint(new Vector3(1f, 1f, 1f));
			return new[]
			{
				Side(camera, bl, tl, t.right), Side(camera, tr, br, -t.right),
				Side(camera, br, bl, t.up), Side(camera, tl, tr, -t.up),
				new Plane(fwd, pos + fwd * camera.nearClipPlane), new Plane(-fwd, pos + fwd * camera.farClipPlane)
			};
		}

		// A side plane through two corners of the view at distance 1 (and the camera, for a perspective view).
		static Plane Side(Camera camera, Vector3 a, Vector3 b, Vector3 inward)
		{
			if (camera.orthographic)
				return new Plane(inward, a);
			Vector3 n = Vector3.Cross(a - camera.transform.position, b - camera.transform.position);
			return new Plane(Vector3.Dot(n, inward) >= 0f ? n : -n, a);
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane p in planes)
			{
				Vector3 e = bounds.extents, n = p.normal;
				float r = e.x * Mathf.Abs(n.x) + e.y * Mathf.Abs(n.y) + e.z * Mathf.Abs(n.z);
				if (p.GetDistanceToPoint(bounds.center) + r < 0f)
					return false;
			}
			return true;
		}
	}
}
