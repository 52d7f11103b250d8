// Stand-in for UnityEngine.Plane: the points p with Dot(normal, p) + distance == 0 (frustum planes).
namespace UnityEngine
{
	public struct Plane
	{
		public Vector3 normal;
		public float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}

		// Positive on the side the normal points to.
		public float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(normal, point) + distance; }
	}
}
