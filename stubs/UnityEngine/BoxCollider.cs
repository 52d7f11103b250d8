// Stand-in for UnityEngine.BoxCollider: a box collider, its centre and size in local space.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
	}
}
