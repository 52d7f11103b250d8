// Stand-in for UnityEngine.Collider: the shape physics would hit; here it gives world bounds only (Physics never hits).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		public Bounds bounds { get { return WorldBounds(transform, LocalBounds); } }

		internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }

		// The world axis-aligned box around a box given in a transform's local space.
		internal static Bounds WorldBounds(Transform t, Bounds local)
		{
			Vector3 min = Vector3.zero, max = Vector3.zero;
			for (int i = 0; i < 8; i++)
			{
				Vector3 e = local.extents;
				Vector3 p = t.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
				min = i == 0 ? p : Extreme(min, p, Math.Min);
				max = i == 0 ? p : Extreme(max, p, Math.Max);
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}

		internal static Vector3 Extreme(Vector3 a, Vector3 b, Func<float, float, float> pick) { return new Vector3(pick(a.x, b.x), pick(a.y, b.y), pick(a.z, b.z)); }
	}
}
