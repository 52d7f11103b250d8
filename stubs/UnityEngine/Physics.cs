// Stand-in for UnityEngine.Physics: there is no physics world; the device points at one object or at nothing, as the
// host's play sets it (target: the object the player aims at, or touches while the finger is down), and every ray cast
// hits that object's enabled colliders not scaled to nothing (the object itself where it has none) or misses.
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		// The host's part: what the rays hit (null: they miss).
		public static GameObject target;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			RaycastHit[] hits = RaycastAll(ray);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(ray, out hitInfo, distance); }

		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray); }

		// The target's colliders, its own first; the object itself where it has none.
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			if (target == null || !target.activeInHierarchy)
				return new RaycastHit[0];
			Collider[] colliders = target.GetComponentsInChildren<Collider>();
			if (colliders.Length == 0)
				return new[] { Hit(ray, null, target.transform.position, target.transform) };
			return colliders.Where(c => c.enabled && c.transform.lossyScale != Vector3.zero).Select(c => Hit(ray, c, c.bounds.center, null)).ToArray();
		}

		static RaycastHit Hit(Ray ray, Collider collider, Vector3 point, Transform body)
		{
			return new RaycastHit { collider = collider, body = body, point = point, normal = -ray.direction, distance = (point - ray.origin).magnitude };
		}
	}
}
