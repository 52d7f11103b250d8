/*
 * Shows one duel participant's avatar on the result screen through a dedicated orthographic
 * camera. Init stores the animation key and the result details. Once the avatar can play and its
 * dressing has finished, InitStateUpdate plays the clip and schedules AnimationCallback for the
 * clip's length, and that callback sets avatarPrepared. PrepareToShow builds the camera, moves
 * this object under it and places the head. The camera starts disabled until the animation has
 * run; after that, NormalStateUpdate turns it on unless EnableOrDisableCameraScript has stopped
 * rendering.
 */
using UnityEngine;
using System.Collections;

public class DuelResultCharacter : CharacterBaseController
{
	private const float AVATAR_CAMERA_SIZE = 100.0f;
	private const float AVATAR_CAMERA_NEAR = -1000.0f;
	private const float AVATAR_CAMERA_FAR = 1000.0f;
	
    private bool avatarPrepared;
    private string animClipNameKey;
    private Camera avatarCamera;
    private GameObject loserOverlay;

    /// <summary>
    /// The keys are the avatar transform's name. The lookup result is cast to Vector3, so any name
    /// other than "male" or "female" returns null and the cast throws. The z value is 1000 / 5 =
    /// 200.
    /// </summary>
    private readonly Hashtable HEAD_RELATIVE_POSITION = new Hashtable {
        { "male", new Vector3(15, -950, AVATAR_CAMERA_FAR / 5) }, 
        { "female", new Vector3(5, -920, AVATAR_CAMERA_FAR / 5) }
    };
    private readonly Vector3 HEAD_RELATIVE_ROTATION = new Vector3(0f, 180f, 0f);
    private readonly Hashtable HEAD_RELATIVE_SCALE = new Hashtable {
        { "male", Vector3.one * 550 }, 
        { "female", Vector3.one * 550 } 
    };
    private readonly Vector3 LOSER_OVERLAY_RELATIVE_POSITION = new Vector3(5, 0, -100);
    private readonly Vector3 LOSER_OVERLAY_RELATIVE_ROTATION  = new Vector3(90, 180, 0);
    private readonly Vector3 LOSER_OVERLAY_RELATIVE_SCALE = Vector3.one * 25;

    private string resultType;
    private string loserType;
    private bool isMe;

    private bool stopRendering;
    private bool cameraPrepared = false;
    public bool CameraPrepared
    {
        get { return this.cameraPrepared; }
    }

    public void Init(long id, AvatarComponents avatarComponents, string animClipNameKey, string resultType, string loserType, bool isMe) {
        base.Init(id, avatarComponents);
        this.animClipNameKey = animClipNameKey;
        this.resultType = resultType;
        this.loserType = loserType;
        this.isMe = isMe;
    }

    protected override void InitStateUpdate()
    {
        if (avatarAnim.CanPlay && !avatarDressing.IsGenerating) {
            HNDebug.Log(gameObject.name + " InitStateUpdate");
            AnimationState clip = avatarAnim[animClipNameKey];
            avatarAnim.Play(animClipNameKey);
            // If the key has no clip, AnimationCallback is invoked with zero delay, so the camera
            // can still come on.
            Invoke("AnimationCallback", clip == null ? 0 : clip.length);
            status = Status.Normal;
        }
    }

    protected override void NormalStateUpdate() { 
        // The camera is enabled only once, after the animation callback, and only while rendering
        // has not been stopped.
        if (avatarPrepared && avatarCamera && !avatarCamera.enabled && !stopRendering) {
            avatarCamera.enabled = true;
        }
    }

    public void AnimationCallback() {
        avatarPrepared = true;
    }

    public void Destroy() {
        if (avatarCamera) {
            GameObject.Destroy(avatarCamera.gameObject);
        }
        if (loserOverlay) {
            GameObject.Destroy(loserOverlay);
        }
        DestroyCharacter();
    }

    #region prepare to show

    public void PrepareToShow(Rect rect, int depth)
    {
        // The flag is set first, so CameraPrepared reads true even though the camera itself stays
        // disabled until the animation finishes.
        this.cameraPrepared = true;
        GameObject cameraObj = PrepareCamera(rect, depth);
        PrepareAvatarLayerAndTransform();
        PrepareAvatarOverlay(cameraObj);
    }

	private GameObject PrepareCamera(Rect rect, int depth) {
        GameObject avatarCameraObj = new GameObject((isMe ? "My" : "Oppo") + "Camera");
		// The player's camera sits at x -1000 and the opponent's at x -2000, both at y -10000.
		// This keeps the two avatars apart and away from the scene content.
		avatarCameraObj.transform.position = new Vector3(isMe ? AVATAR_CAMERA_NEAR : -2000f, -10000, AVATAR_CAMERA_SIZE);
        
        // After this, the character is a child of the camera object, so destroying that object
        // also takes the character with it.
        transform.parent = avatarCameraObj.transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.identity;
		
		avatarCamera = avatarCameraObj.AddComponent<Camera>();
		// Nothing is cleared and only the OverlayNGUI2d layer is drawn, so the avatar renders on
		// top of whatever lower-depth cameras have already drawn.
		avatarCamera.clearFlags = CameraClearFlags.Nothing;
		avatarCamera.cullingMask = 1 << LayerMask.NameToLayer("OverlayNGUI2d");
        avatarCamera.orthographic = true;
		avatarCamera.orthographicSize = AVATAR_CAMERA_SIZE;
		// For an orthographic camera, this near plane of -1000 and the far plane of 1500 accept
		// geometry both behind and in front of the camera's origin.
		avatarCamera.nearClipPlane = AVATAR_CAMERA_NEAR;
		avatarCamera.farClipPlane = 1500f;
		avatarCamera.rect = rect;
		avatarCamera.depth = depth;
		// A camera prepared before the animation callback stays off; NormalStateUpdate enables it
		// later.
		if (!avatarPrepared) {
			avatarCamera.enabled = false;
		}
		return avatarCameraObj;
    }

    private void PrepareAvatarLayerAndTransform()
    {
        avatarComponents.AvatarTransform.localScale = (Vector3)HEAD_RELATIVE_SCALE[avatarComponents.AvatarTransform.name];
        avatarComponents.AvatarTransform.localPosition = (Vector3)HEAD_RELATIVE_POSITION[avatarComponents.AvatarTransform.name];
        avatarComponents.AvatarTransform.localRotation = Quaternion.Euler(HEAD_RELATIVE_ROTATION);
    }

    private void PrepareAvatarOverlay(GameObject cameraObj) {
        // This branch runs only for a "win" result on the opponent's character or a "lost" result
        // on the player's own character.
        if ((resultType == "win" && !isMe) || (resultType == "lost" && isMe)) {
            Shader sameMeshShader = Shader.Find("Toon/Basic Transparent Same Mesh");
            HNDebug.Log("sameMesh Shader supported? " + sameMeshShader.isSupported + ", max LOD: " + sameMeshShader.maximumLOD + ", renderQueue: " + sameMeshShader.renderQueue);
            Shader shader = Shader.Find("Custom/Unlit-Transparent-ZTest");
            HNDebug.Log("chicken shader supported? " + shader.isSupported + ", max LOD: " + shader.maximumLOD + ", renderQueue: " + shader.renderQueue);
			DuelResult2Message message = DuelContext.instance.cachedDuelResultMessage;
        }
    }

    #endregion

    public void EnableOrDisableCameraScript(bool state) {
        if (avatarCamera) {
            // stopRendering stops NormalStateUpdate from turning the camera back on after a caller
            // has switched it off.
            stopRendering = !state;
            avatarCamera.enabled = state;
        }
    }
}
