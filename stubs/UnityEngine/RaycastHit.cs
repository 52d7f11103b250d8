// Stand-in for UnityEngine.RaycastHit: what a ray hit (see Physics): a collider, or an object without one.
namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Transform body;

		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : body; } }
	}
}
