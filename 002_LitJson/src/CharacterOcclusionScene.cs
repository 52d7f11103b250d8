/*
 * On a button press, finds every object tagged "Avatar" and adds a MeshCollider to each of its
 * skinned meshes so raycasts can hit them. It then takes the mesh whose second '_' name token is
 * "body", runs the occlusion estimate on it, and stores the result under the avatar's name.
 */
using System;
using UnityEngine;

public class CharacterOcclusionScene : MonoBehaviour
{
	void OnGUI()
	{
		if (GUI.Button(new Rect (Screen.width / 2 - 75, 10, 150, 100), "calculate occlusion"))
		{
			Calculate ();
		}
	}

	private void Calculate()
	{
		GameObject[] avatars = GameObject.FindGameObjectsWithTag("Avatar");
		foreach (GameObject avatar in avatars)
		{
			Mesh bodyMesh = null;
			foreach (SkinnedMeshRenderer smr in avatar.GetComponentsInChildren<SkinnedMeshRenderer>())
			{
				MeshCollider collider = smr.gameObject.AddComponent<MeshCollider>();
				collider.sharedMesh = smr.sharedMesh;
				// A renderer name without '_' throws here. If no mesh is named as body, bodyMesh
				// stays null.
				string category = smr.name.Split(new char[] {'_'})[1];
				if (category == "body")
				{
					bodyMesh = smr.sharedMesh;
				}
			}
			CharacterBodyOcclusion occlusion = new CharacterBodyOcclusion(avatar);
			OcclusionData data = occlusion.CalculateOnBodyMesh(bodyMesh);
			OcclusionData.StoreToFile(avatar.name, data);
		}
	}
}
