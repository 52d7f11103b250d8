// Stand-in for UnityEngine.Mesh: vertices and triangles, with their bounds.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		/// <summary>
		/// Unlike Unity's copying getter, editing this array changes the mesh.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];

		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0)
					return new Bounds(Vector3.zero, Vector3.zero);
				Vector3 min = vertices[0], max = vertices[0];
				foreach (Vector3 v in vertices)
				{
					min = Collider.Extreme(min, v, System.Math.Min);
					max = Collider.Extreme(max, v, System.Math.Max);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}
}
