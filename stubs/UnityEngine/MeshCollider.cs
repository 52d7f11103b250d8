// Stand-in for UnityEngine.MeshCollider: a collider shaped by a mesh.
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		internal override Bounds LocalBounds { get { return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds; } }
	}
}
