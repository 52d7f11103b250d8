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
				MeshCollider collider = smr.gameObject.GetComponent<MeshCollider>();
				if (collider == null)
				{
					collider = smr.gameObject.AddComponent<MeshCollider>();
				}
				collider.sharedMesh = smr.sharedMesh;
				// A renderer name without '_' has no category. If no mesh is named as body, bodyMesh
				// stays null and the avatar is skipped.
				string[] nameParts = smr.name.Split(new char[] {'_'});
				string category = nameParts.Length > 1 ? nameParts[1] : null;
				if (category == "body")
				{
					bodyMesh = smr.sharedMesh;
				}
			}
			if (bodyMesh == null)
			{
				continue;
			}
			CharacterBodyOcclusion occlusion = new CharacterBodyOcclusion(avatar);
			OcclusionData data = occlusion.CalculateOnBodyMesh(bodyMesh);
			OcclusionData.StoreToFile(avatar.name, data);
		}
	}
}
