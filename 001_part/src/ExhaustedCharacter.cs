/*
 * Creates the local player's avatar in a looping exhausted pose and renders it through a dedicated
 * camera drawn above the NGUI scene camera. Start calls InitCharacter, which reads the player's
 * dressing, falls back to a gender default with "rusty-revolver", creates the avatar, then builds
 * the camera and places the avatar. InitStateUpdate configures the clip once playback is possible
 * and cross-fades to it once dressing finishes. NormalStateUpdate then turns on the camera, which
 * was created disabled. ShowAvatar and HideAvatar switch visibility through the culling mask while
 * the camera stays enabled.
 */
using UnityEngine;
using System;
using System.Collections;

public class ExhaustedCharacter : CharacterBaseController
{
	private readonly Vector3 AVATAR_INIT_POSITION =  new Vector3(-0.48f, -1.04f, 2.1f);
	private readonly Vector3 RELATIVE_ROTATION = new Vector3(0f, 180f, 0f);

	private string animClipNameKey;
	private Camera avatarCamera;
    
    public override void Start()
    {
        base.Start();
        InitCharacter();
    }

    public void OnDestroy()
    {
        // Layer 0 is Unity's Default layer, so the avatar leaves the overlay layer when this
        // component goes away.
        avatarComponents.SetAvatarLayer(0);
    }
    
    public void ShowAvatar() {
        avatarCamera.cullingMask = 1 << LayerMask.NameToLayer("OverlayNGUI2d");
    }

    public void HideAvatar() {
        // A zero mask draws nothing but keeps the camera enabled, so NormalStateUpdate does not
        // switch it back on.
        avatarCamera.cullingMask = 0;
    }
    
    private void InitCharacter() {
		string avatarPrefab = null;
		string weaponKey = null;
		Hashtable attachments;
		if (!GameUtils.RetrieveAvatarInfo(UserContext.instance.me.Dressing, out avatarPrefab, out weaponKey, out attachments)) {
			avatarPrefab = UserContext.instance.me.Is_female ? "female" : "male";
			weaponKey = "rusty-revolver";
			attachments = GameUtils.GetDefaultDressing(avatarPrefab == "female");
		}
        Init(UserContext.instance.me.Id, AvatarAssetManager.Instance.CreateAvatar(avatarPrefab, weaponKey, attachments, GameUtils.SALOON_AVATAR_SHADOW_PARAMS, Color.gray, new string[] { "Shared" }));
		PrepareCamera();
		PrepareAvatarLayerAndTransform();
    }
    
	private void PrepareAvatarLayerAndTransform()
	{
		avatarComponents.SetAvatarLayer("OverlayNGUI2d");
		avatarComponents.AvatarTransform.localPosition = AVATAR_INIT_POSITION;
		avatarComponents.AvatarTransform.localRotation = Quaternion.Euler(RELATIVE_ROTATION);
	}

	private GameObject PrepareCamera() {
		// Two above the NGUI camera's depth, so the avatar draws over the interface.
		int avatarCameraDepth = (int)HNSceneManager.instance.nguiSceneCamera.depth + 2;
		
		GameObject avatarCameraObj = new GameObject("ExhaustedCamera");
		// The camera object takes this object's parent, and this object then moves under the
		// camera. A parent must already be set, as ExhaustedScene does before adding this
		// component.
		avatarCameraObj.transform.parent = transform.parent.transform;
        avatarCameraObj.transform.position = new Vector3(-500, -10000, 100);
        transform.parent = avatarCameraObj.transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.identity;
		
		avatarCamera = avatarCameraObj.AddComponent<Camera>();
		// Only depth is cleared, so the interface image stays and the avatar is drawn over it.
		avatarCamera.clearFlags = CameraClearFlags.Depth;
		avatarCamera.cullingMask = 1 << LayerMask.NameToLayer("OverlayNGUI2d");
		avatarCamera.depth = avatarCameraDepth;
		avatarCamera.enabled = false;
        Misc.StandarizeCameraWithConstantHorFOV(avatarCamera);
		return avatarCameraObj;
	}

	protected override void ConfigAnimClips()
    {
        animClipNameKey = "Shared_PoseExhausted";
        AnimClipConfig clipConfig = new AnimClipConfig(animClipNameKey, WrapMode.Loop, AnimationBlendMode.Blend, 1f, Convert.ToInt32(AvatarAnimationClips.Layer.ATTACHEMENT));
        avatarAnim.Config(new AnimClipConfig[] { clipConfig });
    }
    
    protected override void InitStateUpdate()
    {
        // The clip is configured once; animConfiged blocks repeats on later frames.
        if (avatarAnim.CanPlay && !animConfiged)
        {
            ConfigAnimClips();
            animConfiged = true;
        }
        if (animConfiged && !avatarDressing.IsGenerating)
        {
            status = Status.Normal;
            avatarAnim.CrossFade(animClipNameKey);
        }
    }

    protected override void NormalStateUpdate() {
        if (avatarCamera && !avatarCamera.enabled) {
            avatarCamera.enabled = true;
        }
    }
}
