// Stand-in for UnityEngine.RaycastHit: what a ray hit (Physics never hits here, so only its default is seen).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}
