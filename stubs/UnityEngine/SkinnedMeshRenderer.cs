// Stand-in for UnityEngine.SkinnedMeshRenderer: the renderer of a mesh bent by bones; its bones, mesh and local bounds are kept.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public Mesh sharedMesh;
		public Bounds localBounds;
		public bool updateWhenOffscreen;
	}
}
