// Stand-in for UnityEngine.MeshFilter: holds the mesh of an object; mesh gives the object its own copy, as in Unity.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
		bool instanced;

		public Mesh mesh
		{
			get
			{
				if (!instanced && sharedMesh != null)
					sharedMesh = (Mesh)Instantiate(sharedMesh);
				instanced = true;
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}
}
