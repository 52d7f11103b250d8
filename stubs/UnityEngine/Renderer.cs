// Stand-in for UnityEngine.Renderer: what draws an object: its materials (the shared ones, and instances made on first
// use of material/materials, as in Unity) and its world bounds. Nothing is drawn.
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material[] sharedMaterials = new Material[0];
		public bool enabled = true;
		bool instanced;

		public Material sharedMaterial
		{
			// A blank renderer holds a material, as a saved one does.
			get
			{
				if (sharedMaterials.Length == 0)
					sharedMaterials = new[] { new Material(Shader.Find("Diffuse")) };
				return sharedMaterials[0];
			}
			set { sharedMaterials = new[] { value }; }
		}

		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					sharedMaterials = sharedMaterials.Select(m => m != null ? (Material)Instantiate(m) : null).ToArray();
					instanced = true;
				}
				return (Material[])sharedMaterials.Clone();
			}
			set { sharedMaterials = (Material[])value.Clone(); }
		}

		public Material material
		{
			get
			{
				if (sharedMaterials.Length == 0)
					sharedMaterials = new[] { new Material(Shader.Find("Diffuse")) };
				return materials[0];
			}
			set { sharedMaterials = new[] { value }; }
		}

		public Bounds bounds
		{
			get
			{
				if (this is SkinnedMeshRenderer skinned)
					return Collider.WorldBounds(transform, skinned.localBounds);
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null ? filter.sharedMesh : null;
				return mesh != null ? Collider.WorldBounds(transform, mesh.bounds) : new Bounds(transform.position, Vector3.zero);
			}
		}
	}
}
