/*
 * Pools StateBoardControllers and runs the camera that renders them. Instance creates a GameObject
 * with this component when none exists, and Awake records the instance, creates the camera and
 * fills the pool. Request pops from the front of the pool and grows it when empty. Each frame
 * Update moves the camera to follow the main camera in saloon scenes, or the AvatarCamera-tagged
 * object elsewhere. It enables the camera once the scene allows it.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateBoardManager : MonoBehaviour
{
	private static StateBoardManager instance;
	public Material fightingMaterial;
	public Material awayMaterial;
	public GameObject boardPrefab;
	public GameObject stateBoardCameraObj;
	/// <summary>
	/// Number of boards added when Request finds the pool empty.
	/// </summary>
	public int increaseAmount = 2;
	public int initialAmount = 3;
	
	private List<StateBoardController> pool = new List<StateBoardController>();
	
	public static StateBoardManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject hnPlayerStateManagerObj = new GameObject("StateBoardManager");
				instance = hnPlayerStateManagerObj.AddComponent<StateBoardManager>();
			}
			return instance;
		}
	}
	
	public void Awake()
	{
		StateBoardManager.instance = this;
		awayMaterial = (Object.Instantiate(Resources.Load("StateBoard/Materials/StateBoard_busy")) as Material);
		GetStateBoardCameraObj();
		CreateBoards(initialAmount);
		// The camera stays off until Update finds it should be enabled.
		stateBoardCameraObj.camera.enabled = false;
	}
	
	public GameObject GetStateBoardCameraObj()
	{
		if (stateBoardCameraObj != null)
		{
			return stateBoardCameraObj;
		}
		stateBoardCameraObj = (Object.Instantiate(Resources.Load("Camera/StateBoardCamera")) as GameObject);
		stateBoardCameraObj.camera.enabled = false;
		Misc.StandarizeCameraWithConstantHorFOV(stateBoardCameraObj.camera);
		return stateBoardCameraObj;
	}
	
	public void Update()
	{
		if (HNSceneManager.instance.currentScene == null)
		{
			return;
		}
		Transform stateBoardCameraTransform = GetStateBoardCameraObj().transform;
		if (HNSceneManager.instance.currentScene.name.Contains("Saloon"))
		{
			if (Camera.main == null)
			{
				return;
			}
			// Parenting with a zero local offset makes the state board camera follow the main
			// camera exactly.
			stateBoardCameraTransform.parent = Camera.main.gameObject.transform;
			stateBoardCameraTransform.localPosition = Vector3.zero;
			stateBoardCameraTransform.localRotation = Quaternion.identity;
		}
		else
		{
			GameObject avatarCamera = GameObject.FindGameObjectWithTag("AvatarCamera");
			if (avatarCamera)
			{
				stateBoardCameraTransform.position = avatarCamera.transform.position;
				stateBoardCameraTransform.rotation = avatarCamera.transform.rotation;
			}
		}
		// Update only turns the camera on and never turns it off.
		if (!stateBoardCameraObj.camera.enabled && ShouldEnableStateBoardCamera())
		{
			stateBoardCameraObj.camera.enabled = true;
		}
	}
	
	private bool ShouldEnableStateBoardCamera()
	{
		// When the first listed scene is a saloon, the camera waits for an enabled main camera.
		// Otherwise it may be enabled at once.
		if (HNSceneManager.instance.sceneList != null && HNSceneManager.instance.sceneList.Count > 0 && HNSceneManager.instance.sceneList[0].name.Contains("Saloon"))
		{
			return Camera.main != null && Camera.main.enabled;
		}
		return true;
	}
	
	public StateBoardController Request()
	{
		if (pool.Count == 0)
		{
			// With an empty pool and increaseAmount 2, two boards are created and the first is
			// returned, leaving one.
			CreateBoards(increaseAmount);
		}
		return Pop();
	}
	
	private void CreateBoards(int amount)
	{
		for (int i = 0; i < amount; i++)
		{
			pool.Add(new StateBoardController());
		}
	}
	
	private StateBoardController Pop()
	{
		StateBoardController controller = pool[0];
		pool.RemoveAt(0);
		return controller;
	}
	
	public void OnDestroy()
	{
		boardPrefab = null;
		fightingMaterial = null;
		// awayMaterial is a copy instantiated in Awake, so it is destroyed here. The other fields
		// only have their references cleared.
		if (awayMaterial != null)
		{
			Object.Destroy(awayMaterial);
		}
		awayMaterial = null;
	}
}
