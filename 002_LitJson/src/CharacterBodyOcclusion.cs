/*
 * Estimates, by random raycasting, which other meshes of the same avatar cover each triangle of a
 * body mesh. For every triangle, random points are sampled, and each is hit by a ray cast back
 * toward it from 10 units away. That ray runs along the triangle normal tilted by up to 60
 * degrees. Each mesh under the avatar's root that is hit more than 80 times counts as covering
 * that triangle. Covered triangles' vertex indices are grouped by mesh name and encoded as JSON.
 * Only Physics raycasts are used, so the avatar's meshes need colliders before the calculation
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CharacterBodyOcclusion
{
	private Transform root;

	/// <summary>
	/// Bounds, in degrees, of the random tilt applied to a triangle normal.
	/// </summary>
	private float minAngle = -60;//Min rotation angle
	private float maxAngle = 60;//Max rotation angle
	/// <summary>
	/// Base ray count per triangle; triangles whose Square() exceeds 1 get proportionally more.
	/// </summary>
	private int minEvaluateTimes = 100;
	/// <summary>
	/// A mesh must be hit strictly more than this many times. With 100 rays that means at least 81.
	/// </summary>
	private int threshold = 80;
	/// <summary>
	/// Used both as the offset of the ray origin and as the ray's length, so each ray ends exactly
	/// at its sample point.
	/// </summary>
	private float distance = 10;
	
	public CharacterBodyOcclusion(GameObject avatar)
	{
		root = avatar.transform;
	}
	
	public OcclusionData CalculateOnBodyMesh(Mesh mesh)
	{
		OcclusionData result = new OcclusionData();
		Dictionary<string, List<int>> verticeInfo = new Dictionary<string, List<int>>();
		// Steps three indices at a time. Each covered triangle appends all three of its vertex
		// indices to every covering mesh's list, so indices shared by neighbouring triangles
		// repeat.
		for (int i = 0; i < mesh.triangles.Length; i += 3)
		{
			int [] triangles = new int[3];
			triangles[0] = mesh.triangles[i];
			triangles[1] = mesh.triangles[i + 1];
			triangles[2] = mesh.triangles[i + 2];
			Triangle triangle = new Triangle(mesh.vertices[triangles[0]], mesh.vertices[triangles[1]], mesh.vertices[triangles[2]]);
			// The body's own name is passed so that hits on the body itself are not counted.
			List<string> occludedMeshNames = EvaluateOnTriangle(mesh.name, triangle);
			foreach (string occlusedMeshName in occludedMeshNames)
			{
				if (verticeInfo.ContainsKey(occlusedMeshName))
				{
					verticeInfo[occlusedMeshName].AddRange(triangles);
				}
				else
				{
					List<int> vertices = new List<int>();
					vertices.AddRange(triangles);
					verticeInfo.Add(occlusedMeshName, vertices);
				}
			}
		}
		//Build json data
		Hashtable rootTable = new Hashtable();
		foreach (KeyValuePair<string, List<int>> kv in verticeInfo)
		{
			// Each value becomes an int array, so the JSON is an object of mesh name → index
			// array.
			rootTable.Add(kv.Key, kv.Value.ToArray());
		}
		result.jsonData = MiniJSON.JsonEncode(rootTable);
		return result;
	}

	private List<string> EvaluateOnTriangle(string meshName, Triangle triangle)
	{
		Dictionary<string, int> meshNameDict = new Dictionary<string, int>();
		float size = triangle.Square();
		// The count is scaled by size only when size is above 1: Square() 0.5 gives 100 rays and
		// 2.5 gives 250. With 250 rays the threshold stays 80, so 81 hits, about a third, are
		// enough.
		int times = (int)(size > 1 ? (minEvaluateTimes * size) : minEvaluateTimes);
		for (int i = 0; i < times; i++)
		{
			Vector3 direction = CalculateRandomDirection(triangle.Normal);
			// The origin is the sample point moved out along the tilted direction. The ray points
			// back at it, and RaycastAll returns every collider crossed on the way.
			Vector3 center = triangle.RandomPoint + direction.normalized * distance;
			Ray ray = new Ray(center, -direction);
			RaycastHit [] hits = Physics.RaycastAll(ray, distance);
			if (hits != null && hits.Length > 0)
			{
				foreach (RaycastHit hit in hits)
				{
					string hitMeshName = hit.collider.gameObject.name;
					// Only colliders whose root transform is the avatar's root, and whose name
					// differs from the body mesh's name, are counted. Each such hit adds one.
					if (hit.collider.transform.root == root && hitMeshName != meshName)
					{
						if (meshNameDict.ContainsKey(hitMeshName))
						{
							meshNameDict[hitMeshName] += 1;
						}
						else
						{
							meshNameDict.Add(hitMeshName, 1);
						}
					}
				}
			}
		}
		List<string> meshNameList = new List<string>();
		foreach (string name in meshNameDict.Keys)
		{
			if (meshNameDict[name] > threshold)
			{
				meshNameList.Add(name);
			}
		}
		return meshNameList;
	}
	
	/// <summary>
	/// Rotates the normal about one randomly chosen world axis. If the normal lies along that axis
	/// it comes back unchanged; for example, (1,0,0) with axis 0 stays (1,0,0).
	/// </summary>
	private Vector3 CalculateRandomDirection(Vector3 normal)
	{
		Vector3 randomNormal = new Vector3(normal.x, normal.y, normal.z);
		// The integer overload excludes its maximum, so the index is 0, 1 or 2 and the default
		// case is never taken.
		int axisIndex = UnityEngine.Random.Range(0, 3);//Random axis
		float randomAngle = UnityEngine.Random.Range(minAngle, maxAngle);
		
		randomAngle = Mathf.Deg2Rad * randomAngle;
		float cosAngle = Mathf.Cos(randomAngle);
		float sinAngle = Mathf.Sin(randomAngle);
		switch (axisIndex)
		{
		case 0:
			randomNormal.x = normal.x;
			randomNormal.y = normal.y * cosAngle - normal.z * sinAngle;
			randomNormal.z = normal.y * sinAngle + normal.z * cosAngle;
			break;
		case 1:
			randomNormal.x = normal.x * cosAngle + normal.z * sinAngle;
			randomNormal.y = normal.y;
			randomNormal.z = -normal.x * sinAngle + normal.z * cosAngle;
			break;
		case 2:
			randomNormal.x = normal.x * cosAngle - normal.y * sinAngle;
			randomNormal.y = normal.x * sinAngle + normal.y * cosAngle;
			randomNormal.z = normal.z;
			break;
		default:
			break;
		}
		return randomNormal;
	}
	
	private class Triangle
	{
		private Vector3[] vertices;

		private Vector3 normal;
		private bool dirtyNormal = true;

		public Triangle(Vector3 vertex1, Vector3 vertex2, Vector3 vertex3)
		{
			vertices = new Vector3[3];
			vertices[0] = vertex1;
			vertices[1] = vertex2;
			vertices[2] = vertex3;
			CalculateNormal();
		}
		
		public Vector3 RandomPoint
		{
			get
			{
				// Barycentric sampling: when u+v exceeds 1, both are reflected so the point stays
				// inside the triangle. For example, u=0.7 and v=0.6 become 0.3 and 0.4, giving
				// w=0.3.
				float u = UnityEngine.Random.Range(0f, 1f);
				float v = UnityEngine.Random.Range(0f, 1f);
				if (u + v > 1)
				{
					u = 1 - u;
					v = 1 - v;
				}
				float w = 1 - u - v; 
				Vector3 result = u * vertices[0] + v * vertices[1] + w * vertices[2];
				return result;
			}
		}
		
		/// <summary>
		/// Half the product of the two edge lengths from vertex 0. This equals the area only when
		/// those edges are perpendicular, and is larger otherwise.
		/// </summary>
		public float Square()
		{
			float s1 = (vertices[1] - vertices[0]).magnitude;
			float s2 = (vertices[2] - vertices[0]).magnitude;
			return s1 * s2 / 2;
		}
		
		private void CalculateNormal()
		{
			Vector3 s1 = vertices[1] - vertices[0];
			Vector3 s2 = vertices[2] - vertices[0];
			// The cross product is not normalised: its length is twice the area, and its direction
			// follows the vertex winding.
			normal = Vector3.Cross(s1, s2);
		}

		public Vector3 Normal
		{
			get
			{
				// The constructor already computed the normal, but dirtyNormal starts true, so the
				// first read computes it again once. The vertices never change, so the value is
				// the same.
				if (dirtyNormal)
				{
					CalculateNormal();
					dirtyNormal = false;
				}
				return normal;
			}
		}
		
		public override string ToString()
		{
			string result = vertices[0].ToString() + ", " + vertices[1].ToString() + ", " + vertices[2].ToString();
			return result;
		}
	}
}
