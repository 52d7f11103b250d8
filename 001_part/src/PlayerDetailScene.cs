/*
 * Base for detail screens that show a player's 3D avatar. It finds or creates an avatar camera and
 * creates the saloon character under it. Update polls the character each frame until its status
 * reaches AVATAR_NODE_SET, then moves it to the OppDetail layer. fromSaloon changes the lifecycle:
 * a saloon launch hands the character back to rootTransform on back or close, while other launches
 * destroy it on close. The scene callbacks hide and show the character and camera. For saloon
 * launches they also force the player busy in the saloon unless the scene is going back there.
 * willClose and willBackToSaloon must be set before SceneWillDisappear runs.
 */
using UnityEngine;

public class PlayerDetailScene : HNNGUIScene
{
	public SaloonCharacter character;
    public Transform rootTransform;
	/// <summary>
	/// Exposed through the fromSaloon property.
	/// </summary>
	bool mFromSaloon = false;						// whether OpponentDetailScene is launched from saloon scene or anywhere else 
	
	public HNPlayer playerInfo = null;
	
	public bool willClose = false;
	
	public SafeBoxController safeBoxController;



	public Camera avatarCamera = null;

	public bool willBackToSaloon = false;

    bool characterAnimStarted;
    /// <summary>
    /// Lets SceneDidAppear tell the first appearance from a return to this scene.
    /// </summary>
    protected bool sceneDidAppearEverInvoked;


    public bool fromSaloon {
		get {
			return mFromSaloon;
		}
		set {
			mFromSaloon = value;
		}
	}
	// Use this for initialization
	protected virtual void Start ()
	{
		// fill in player information
		UpdatePlayerInfo();
		
		// The camera starts enabled only for saloon launches; SceneDidAppear enables it in every
		// case.
		Camera newAvatarCamera = GetAvatarCamera();
		newAvatarCamera.enabled = fromSaloon;
		
		// The character is created after the camera lookup, because it is placed under the
		// camera's transform.
		CreateCharacter();
        character.isInDetail = true;
	}

	protected virtual void UpdatePlayerInfo()
	{
	}

	void CreateCharacter()
	{
		// An already assigned character is kept rather than replaced.
		if (character)
			return;
		
		character = SaloonCharacterManager.CreateCharacter(playerInfo, 0, GetAvatarCamera().transform, -1, CharacterPhysicalCondition.NORMAL);
		// Only non-opponent detail scenes apply the store's selected dressing, and only when it
		// has changed.
		if(!(this is OpponentDetailScene)) {
			if (StoreCommon.HasSelectedDressingChanged()) {
				character.avatarDressing.Reset(StoreCommon.selectedDressing, Color.gray);
			}
		}
		
		character.transform.localPosition = GameUtils.GetAvatarLocalPositionToAvatarCamera(playerInfo.Is_female);
		character.transform.rotation = Quaternion.identity;
	}
	
	public override void Update()
	{
		// Runs the layer setup before the opening animation each frame, before the base update.
		InitCharacter();

		StartCharacterAnim();

		base.Update();
	}


	
	void InitCharacter()
	{
		// Waits until the avatar node is set, then marks the scene ready to show.
		if (character.status != CharacterBaseController.Status.AVATAR_NODE_SET)
			return;
        
        isReadyToShow = true;
        
			
		int detailLayer = LayerMask.NameToLayer("OppDetail");
		// The layer check makes the layer switch happen once; later frames return here.
		if (this.character.gameObject.layer == detailLayer)
			return;

		
		character.SetAvatarLayer(detailLayer);
        character.shouldUpdateStateBoard = false;
	}

    void StartCharacterAnim()
    {
		// The opening animation plays at most once, and never for saloon launches.
		if (fromSaloon || characterAnimStarted)
			return;

		if (character.status != CharacterBaseController.Status.AVATAR_NODE_SET)
			return;

		character.OnOpenDetail();

		characterAnimStarted = true;
    }

	
	public void OnBack(GameObject go)
	{
		Enable = false;

		// Set before the pop so that SceneWillDisappear sees a return to the saloon and does not
		// force the player busy.
		willBackToSaloon = true;
		HNSceneManager.instance.PopScene(this);
		
		if (fromSaloon) {
            // The character goes back under the saloon root before its close animation plays.
            if (rootTransform) {
                character.transform.parent = rootTransform;
            }		
			character.OnCloseDetail(true);
		}
	}

	protected Camera GetAvatarCamera()
	{
		// The first camera found or made is cached and returned on every later call.
		if (this.avatarCamera != null)
			return avatarCamera;

		SaloonBaseScene saloonScene = SaloonSceneManager.GetSaloonSceneController();
		GameObject avatarCameraObject = null;
		// Outside the saloon, an object tagged CustomAvatarCamera is reused, or a wrapper with
		// that tag is built around a new camera.
		if (saloonScene == null) {
            GameObject wrapper = GameObject.FindWithTag("CustomAvatarCamera");
            if (wrapper != null) {
                this.avatarCamera = wrapper.GetComponentInChildren<Camera>();
                return this.avatarCamera;
            } else {
    			wrapper = new GameObject();
                wrapper.tag = "CustomAvatarCamera";
			    wrapper.transform.rotation = Quaternion.Euler(7.944107f, 180.0f, 0.0f);
			    wrapper.transform.position = Vector3.zero;
                
                avatarCameraObject = Instantiate(Resources.Load("Camera/AvatarCamera")) as GameObject;
				avatarCameraObject.transform.parent = wrapper.transform;
				avatarCameraObject.transform.localPosition = Vector3.zero;
				avatarCameraObject.transform.localRotation = Quaternion.identity;

				Misc.StandarizeCameraWithConstantHorFOV(avatarCameraObject.camera);
                this.avatarCamera = avatarCameraObject.camera;
                return avatarCamera;
			}
		} else {
			// In the saloon, with no tagged camera one is created under the saloon camera. With
			// several, one under the saloon camera is kept, or else the last; the rest are
			// destroyed. For example, with three unparented cameras the first two are destroyed
			// and the third is kept.
			GameObject[] avatarCameras = GameObject.FindGameObjectsWithTag("AvatarCamera");
			if (avatarCameras.Length == 0) {
				avatarCameraObject = Instantiate(Resources.Load("Camera/AvatarCamera")) as GameObject;
				avatarCameraObject.transform.parent = saloonScene.cameraTransform;
				avatarCameraObject.transform.localPosition = Vector3.zero;
				avatarCameraObject.transform.localRotation = Quaternion.identity;

				Misc.StandarizeCameraWithConstantHorFOV(avatarCameraObject.camera);
			} else if (avatarCameras.Length > 1) {
                foreach (GameObject go in avatarCameras) {
                    if (go.transform.parent == saloonScene.cameraTransform || (avatarCameraObject == null && go == avatarCameras[avatarCameras.Length - 1])) {
                    	avatarCameraObject = go;
                    } else {
                    	Destroy(go);
                    }
                }
			}
			else {
				avatarCameraObject = avatarCameras[0];
			}
		}
		
		this.avatarCamera = avatarCameraObject.camera;

		return avatarCamera;
	}
	
	/// <summary>
	/// After the fixed tutorial steps, a saloon launch with ForceBusy set delays the saloon's logic
	/// that frees the player.
	/// </summary>
	public override void SceneWillAppear()
	{
		//force busy if needed while switching from saloon scene 
		if (TutorialUtils.FixedStepsFinished && (this.fromSaloon && HNPlayerStateManager.ForceBusy)) {			
			//to avoid logic in the update function of saloon scene from is readd
			SaloonScene.instance.DelayPlayerFreeInSaloon();
		}
	}

	public override void SceneDidAppear()
	{
		base.SceneDidAppear();
		
		// Re-shows the character and camera hidden by SceneWillDisappear.
		if (!character.gameObject.activeSelf)
			character.gameObject.SetActive(true);
		GetAvatarCamera().enabled = true;
        character.shouldUpdateStateBoard = true;
        // The first appearance only records itself; later appearances, after returning from a
        // scene pushed on top, call OnBackDetail.
        if (!sceneDidAppearEverInvoked) {
            sceneDidAppearEverInvoked = true;
            return;
        }
        character.OnBackDetail ();
    }
	
	public override void SceneWillDisappear()
	{
		base.SceneWillDisappear();

		//deactivate the character and avatar camera while disappearing from saloon scene/avatar node scene
		if (!this.fromSaloon || !willClose) {
			if (character.gameObject.activeSelf)
				character.gameObject.SetActive(false);
			GetAvatarCamera().enabled = false;
		}
		
		//force character goes busy in saloon if necessary
		if (this.fromSaloon) {
			// Leaving a saloon launch for another scene, rather than going back, keeps the player
			// busy and cancels the pending free-player call.
			if (!this.willBackToSaloon) {
				SaloonScene.instance.SetPlayerForceBusyInSaloon();
				SaloonScene.instance.CancleInvokeFreePlayer();
			}
		}
	}

	public override void SceneWillClose()
	{
		// Read by SceneWillDisappear, so it must be set before that callback.
		this.willClose = true;
	}
	
	public override void SceneDidClose()
	{
		//destroy the instance of character if it is not launched from saloon scene
		if (!this.fromSaloon) {
			character.DestroyCharacter();
		} else {
			character.SetAvatarLayer(LayerMask.NameToLayer("Default"));
            character.isInDetail = false;
			character.ManuallyResetAvatarShadowPosition();
            if (rootTransform) {
                character.transform.parent = rootTransform;
            }
        }
		if (!character.gameObject.activeSelf)
			character.gameObject.SetActive(true);
		GetAvatarCamera().enabled = true;
        character.shouldUpdateStateBoard = true;
		base.SceneDidClose();
	}
}
