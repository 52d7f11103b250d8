/*
 * Base behaviour for a character that wraps an AvatarComponents bundle holding the animation,
 * misc, dressing controllers and the avatar object. Init parents the avatar under this character
 * and resets its local transform. The longer overload also resets weapon, shadow, dressing and
 * animation clips. While the behaviour phase is RUNNING, Update runs a small state machine.
 * INITING configures clips once, then waits for dressing to finish before moving to NORMAL.
 * OnAvatarDestroyed drops the components and sets AVATAR_FREED, after which the accessors return
 * null and most wrapper methods return early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterBaseController : HNBaseBehaviour
{

    /// <summary>
    /// Every name after AVATAR_FREED is an alias with the same value as NORMAL, so a check against
    /// any of them is a check for NORMAL. A switch can hold only one case for that value.
    /// </summary>
    public enum Status
    {
        INITING,
        NORMAL,
        AVATAR_FREED,
        // "Ready" as the scenes and characters name it.
        Normal = NORMAL,
        S_LOADED = NORMAL,
        AVATAR_NODE_SET = NORMAL,
        Running = NORMAL,
        ALIVE = NORMAL,
        Idle = NORMAL
    }

    public long id { get; protected set; }

    public Status status { get; protected set; }

    protected bool animConfiged { get; set; }

    public bool ReadyToShow
    {
        get { return status == Status.NORMAL; }
    }

    protected const float AVATAR_MAX_SCALE = 6.1f;

    protected const float AVATAR_MIN_SCALE = 5.55f;

    protected const float FEMALE_AVATAR_SCALE_RATIO = 1.045f;

    /// <summary>
    /// A player id that UserContext cannot resolve gives a null player and so a scale of
    /// Vector3.one.
    /// </summary>
    public static Vector3 CalculateScale(long id)
    {
        HNPlayer player = UserContext.instance.GetPlayer(id);
        return CalculateScale(player);
    }

    public static Vector3 CalculateScale(HNPlayer player)
    {
        if (player == null)
            return Vector3.one;
        // Worked example: a male avatar gets 6.1 on each axis, and a female avatar gets 6.1 ×
        // 1.045 = 6.3745.
        return Vector3.one * AVATAR_MAX_SCALE * AvatarScaleRatioForGender(player.Is_female);
    }

    public static float AvatarScaleRatioForGender(bool isFemale)
    {
        return isFemale ? FEMALE_AVATAR_SCALE_RATIO : 1f;
    }

    #region avatar control

    protected AvatarComponents avatarComponents;

    protected bool highlighted;

    /// <summary>
    /// This and the three accessors below return null before Init and after OnAvatarDestroyed.
    /// Callers must check for null.
    /// </summary>
    public AvatarAnimController avatarAnim
    {
        get
        {
            if (avatarComponents != null)
                return avatarComponents.anim;
            return null;
        }
    }

    public AvatarMiscController avatarMisc
    {
        get
        {
            if (avatarComponents != null)
                return avatarComponents.misc;
            return null;
        }
    }

    public AvatarDressingController avatarDressing
    {
        get
        {
            if (avatarComponents != null)
                return avatarComponents.dressing;
            return null;
        }
    }

    public GameObject avatarObject
    {
        get
        {
            if (avatarComponents != null)
                return avatarComponents.AvatarObject;
            return null;
        }
    }

    protected Vector3 FAR_POSITION = new Vector3(2000, 2000, 2000);

    protected Vector3 OPPONENT_DEFAULT_POSITION = new Vector3(5.5f, 0f, 10f);


    #endregion avatar control

    /// <summary>
    /// _avatarComponents must not be null, since its transform is re-parented at once. The avatar
    /// then sits at local zero with no rotation and unit scale unless a subclass overrides
    /// SetAvatarTransform.
    /// </summary>
    public void Init(long _id, AvatarComponents _avatarComponents)
    {
        this.id = _id;
        this.avatarComponents = _avatarComponents;

        //Assign the root trans of avatar to the character trans
        avatarComponents.AvatarTransform.parent = TransformRef;
        SetAvatarTransform();
    }

    public void Init(long _id, AvatarComponents _avatarComponents, string weaponSlug, Hashtable dressing, Vector3 shadowParams, Color mainColor, params string[] animClipPkgNames)
    {
        // This must run first, so the accessors below read from the new component bundle.
        this.Init(_id, _avatarComponents);
        //Update misc
        this.avatarMisc.Reset(weaponSlug, shadowParams);
        //Update anim
        this.avatarAnim.Reset(weaponSlug, animClipPkgNames);
        //Update dressing
        this.avatarDressing.Reset(dressing, mainColor);
    }

    protected virtual void SetAvatarTransform()
    {
        avatarComponents.AvatarTransform.localPosition = Vector3.zero;
        avatarComponents.AvatarTransform.localRotation = Quaternion.identity;
        avatarComponents.AvatarTransform.localScale = Vector3.one;
    }

    public virtual void Start()
    {
        CacheReferences();
        Begin();
    }

    /// <summary>
    /// Nothing happens unless the phase is RUNNING. AVATAR_FREED falls to the default branch and so
    /// stops all per-frame work.
    /// </summary>
    public void Update()
    {
        if (phase == BehaviourPhase.RUNNING)
        {
            switch (status)
            {
                case Status.INITING:
                    InitStateUpdate();
                    break;
                case Status.NORMAL:
                    NormalStateUpdate();
                    break;
                default:
                    break;
            }
        }
    }

    protected virtual void ConfigAnimClips()
    {
    }

    /// <summary>
    /// ConfigAnimClips runs at most once, on the first frame the animator can play. Status reaches
    /// NORMAL only after that, and only once dressing is no longer generating, so ReadyToShow stays
    /// false until both hold.
    /// </summary>
    protected virtual void InitStateUpdate()
    {
        if (avatarAnim.CanPlay && animConfiged == false)
        {
            ConfigAnimClips();
            animConfiged = true;
        }
        if (animConfiged && !avatarDressing.IsGenerating)
            status = Status.NORMAL;
    }

    protected virtual void NormalStateUpdate()
    {
    }

    #region avatar pub

    public void OnAvatarDestroyed()
    {
        avatarComponents = null;
        status = Status.AVATAR_FREED;
    }

    /// <summary>
    /// Returns 0 when there is no animation controller or the key has no clip, so callers can use
    /// the result directly as a delay.
    /// </summary>
    public float AvatarAnimationLength(string animClipNameKey)
    {
        if (avatarAnim == null || avatarAnim[animClipNameKey] == null)
            return 0f;
        return avatarAnim[animClipNameKey].length;
    }

    public void ToggleDressingElement(string elementName)
    {
        if (avatarDressing == null)
            return;
        avatarDressing.ToggleElement(elementName);
    }

    public void TakeOffDressingElement(string categoryName)
    {
        if (avatarDressing == null)
            return;
        avatarDressing.DestroyCategory(categoryName, true);
    }

    public virtual void ToggleWeapon(string newWeaponSlug)
    {
        if (avatarMisc == null || avatarAnim == null)
            return;

        avatarMisc.ToggleWeapon(newWeaponSlug);
        avatarAnim.ToggleWeapon(newWeaponSlug);
    }

    public bool AnimateShadow(float targetAlpha, float targetOffsetX, float targetOffsetY, float targetOffsetZ, float delay, float duration)
    {
        if (avatarMisc == null)
            return false;
        return avatarMisc.AnimateShadow(targetAlpha, targetOffsetX, targetOffsetY, targetOffsetZ, delay, duration);
    }

    /// <summary>
    /// The true argument includes inactive children, so hidden dressing parts also move to the new
    /// layer.
    /// </summary>
    public void SetAvatarLayer(int layer)
    {
        if (avatarDressing == null)
            return;

        transform.gameObject.layer = layer;
        foreach (var child in avatarDressing.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = layer;
        }
    }

    /// <summary>
    /// Hat outlines get their own offset range and are reset with it, while beard outlines are
    /// reverted. Head outlines are reverted only in the Wildcat tutorial. If the manager returns no
    /// map, the method exits after setting highlighted.
    /// </summary>
    public void Highlight(List<Transform> excludedTransform)
    {
        highlighted = true;
        Dictionary<string, HighlightUtils> outlineMap = HighlightManager.HighlightObject(this.avatarObject, excludedTransform);
        if (outlineMap == null)
            return;
        foreach (var key in outlineMap.Keys)
        {
            var val = outlineMap[key];
            if (key.Contains("_hat_"))
            {
                val.maxOffset = 0.042f;
                val.minOffset = 0.024f;
                val.deltaOffset = 0.00036f;
                val.ResetOutline();
            }
            else if (key.Contains("_beard_"))
            {
                val.RevertOutline();
            }
            else if (key.Contains("_head_") && TutorialUtils.IsWildcat)
            {
                val.RevertOutline();
            }
        }
    }

    public void Unhighlight()
    {
        HighlightManager.UnhighlightObject(this.avatarObject);
        highlighted = false;
    }

    /// <summary>
    /// The avatar is returned to AppController only while it still exists and has not been freed.
    /// This GameObject is destroyed in every case.
    /// </summary>
    public void DestroyCharacter()
    {
        if (status != Status.AVATAR_FREED && avatarObject != null)
        {
            AppController.instance.UnspawnAvatar(avatarObject);
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// The dynamite is attached to the head bone that matches the avatar transform's name, with a
    /// fixed local pose, and is registered under "Dynamite". Returns null if the prefab cannot be
    /// loaded.
    /// </summary>
    public GameObject AddDynamite()
    {
        UnityEngine.Object dynamitePrefab = Resources.Load("AvatarItem/Dynamite_1_Prefab");
        if (dynamitePrefab != null)
        {
            GameObject dynamiteObj = Instantiate(dynamitePrefab) as GameObject;
            dynamiteObj.transform.parent = this.avatarDressing.bones[AvatarDressingController.HEAD_BONE_NAMES[this.avatarComponents.AvatarTransform.name].ToString()];
            dynamiteObj.transform.localPosition = new Vector3(-0.001568627f, 0.006112018f, 0.0001666778f);
            dynamiteObj.transform.localRotation = Quaternion.Euler(new Vector3(80.675110f, 357.9021f, 275.8071f));
            dynamiteObj.transform.localScale = Vector3.one;
            this.avatarMisc.itemOnBodyDict.Add("Dynamite", dynamiteObj);
            return dynamiteObj;
        }
        return null;
    }

    /// <summary>
    /// Same pattern as AddDynamite, but on the left scapula bone, with a flattened scale,
    /// registered under "Lasso".
    /// </summary>
    public GameObject AddLasso()
    {
        UnityEngine.Object lassoPrefab = Resources.Load("AvatarItem/LassoOnShoulder_Prefab");
        if (lassoPrefab != null)
        {
            GameObject lassoObj = Instantiate(lassoPrefab) as GameObject;
            lassoObj.transform.parent = this.avatarDressing.bones["g_Scapula_L"];
            lassoObj.transform.localPosition = new Vector3(0.01130421f, 0.005428331f, -0.003288025f);
            lassoObj.transform.localRotation = Quaternion.Euler(new Vector3(14.58089f, 87.69499f, 70.53347f));
            lassoObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.3f);
            this.avatarMisc.itemOnBodyDict.Add("Lasso", lassoObj);
            return lassoObj;
        }
        return null;
    }

    public void MoveToFar()
    {
        transform.position = FAR_POSITION;
    }

    public void MoveToOpponentDefault()
    {
        transform.position = OPPONENT_DEFAULT_POSITION;
    }
    #endregion avatar pub

}
