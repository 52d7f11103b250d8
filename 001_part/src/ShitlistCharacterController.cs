/*
 * Drives a 3D avatar shown over a shitlist entry. It waits for dressing to finish, then on the
 * first normal update strips "bodybase", moves the avatar to the "ShitlistAvatar" layer and
 * parents it under a separate avatar camera. On each later normal update it moves the avatar so it
 * stays over the bg transform of the 2D item.
 */
using UnityEngine;
using System.Collections;

public class ShitlistCharacterController : CharacterBaseController
{
    static readonly Vector3 HEAD_RELATIVE_ROTATION = new Vector3(0, 180, 0);

    /// <summary>
    /// Lookups use the avatar transform's name, and only "male" and "female" are keys here. Any
    /// other name returns null, and the Vector3 cast then fails.
    /// </summary>
    static readonly Hashtable HEAD_RELATIVE_POSITION = new Hashtable()
    {
        {"male", new Vector3(1.1f, -72.9f, 0)},
        {"female", new Vector3(0.48f, -65.7f, 0)}
    };

    static readonly Hashtable HEAD_RELATIVE_SCALE = new Hashtable()
    {
        {"male", Vector3.one * 40},
        {"female", Vector3.one * 40}
    };
    
    private Camera cameraForAvatars;

    private bool online;

    private bool repositioned = false;

    private Transform bg;

    public void Init(long id, AvatarComponents avatarComponents,
        Camera cameraForAvatars, PLAYER_STATE state, Transform bg)
    {
        base.Init(id, avatarComponents);

        this.cameraForAvatars = cameraForAvatars;

        this.bg = bg;

        this.online = state != PLAYER_STATE.OFFLINE;
    }

    protected override void InitStateUpdate()
    {
        if (!avatarDressing.IsGenerating)
        {
            status = Status.NORMAL;
        }
    }

    protected override void NormalStateUpdate()
    {
        if (repositioned)
        {
            UpdateAvatarTransform();
        }
        else
        {
            repositioned = true;

            TakeOffDressingElement("bodybase");
            
            PrepareAvatarLayer();

            PrepareAvatarOverlay();

            PrepareAvatarTransform();
        }
    }

    private void PrepareAvatarLayer()
    {
        avatarComponents.SetAvatarLayer("ShitlistAvatar");
    }

    private void PrepareAvatarTransform()
    {
        transformRef.parent = cameraForAvatars.transform;

        avatarComponents.AvatarTransform.localScale
            = (Vector3)HEAD_RELATIVE_SCALE[avatarComponents.AvatarTransform.name];
            
        avatarComponents.AvatarTransform.localRotation = Quaternion.Euler(HEAD_RELATIVE_ROTATION);

        UpdateAvatarTransform();
    }

    private void UpdateAvatarTransform()
    {
        // Maps bg from the NGUI camera into the avatar camera. The position goes world to screen
        // through the first camera, then screen back to world through the second, keeping the
        // first camera's screen depth.
        Vector3 trueParent = cameraForAvatars.ScreenToWorldPoint(
            HNSceneManager.instance.nguiSceneCamera.WorldToScreenPoint(bg.position));

        // The per-gender offset is applied in world space; a male avatar ends at the projected
        // point plus (1.1, -72.9, 0).
        avatarComponents.AvatarTransform.position =
            (Vector3)HEAD_RELATIVE_POSITION[avatarComponents.AvatarTransform.name];

        avatarComponents.AvatarTransform.position += trueParent;
    }

    private void PrepareAvatarOverlay()
    {
        //Not necessary
    }
}
