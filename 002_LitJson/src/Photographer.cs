/*
 * Renders avatar head snapshots to PNG files through a hidden, self-managing camera. TakePhoto
 * returns a cached file path if it exists; otherwise it creates an avatar and queues a
 * PhotoCandidate, returning null. Update picks a ready candidate and optionally plays its
 * animation for the clip's length, then Prepare poses it in front of the camera. OnRenderImage
 * captures the next frame, writes the file, calls the callback and unspawns the avatar. When the
 * queue is empty the Photographer destroys itself, and Instance builds a new one on demand.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PhotoCandidate
{
    public PhotoCandidate(long _characterId, Photographer.OnPhotoTaken _callback,
                          AvatarComponents _avatar, string _photoFilePath, string _animClipNameKey)
    {
        characterId  = _characterId;
        callback     = _callback;
        avatar       = _avatar;
        photoFilePath = _photoFilePath;
        animClipNameKey = _animClipNameKey;
        animMask     = false;
    }

    public long               characterId { get; private set; }
    public Photographer.OnPhotoTaken  callback { get; private set; }
    public AvatarComponents   avatar { get; private set; }
    public string             photoFilePath { get; private set; }
    public string animClipNameKey { get; private set; }
    public bool               animMask { get; set; }

    /// <summary>
    /// Always reports success, so OnRenderImage skips its restore branch.
    /// </summary>
    public bool UnspawnAvatar()
    {
        AppController.instance.UnspawnAvatar(avatar.AvatarObject);
        return true;
    }

    /// <summary>
    /// A candidate can be picked only once its avatar's dressing has finished generating.
    /// </summary>
    public bool IsAvailable
    {
        get
        {
            return !avatar.dressing.IsGenerating;
        }
    }
}

public class Photographer : HNBaseBehaviour
{
    private const float AVATAR_CAMERA_FOV = 35f;
    public const string PHOTO_FILE_EXTENSION = ".png";
    public const string HEAD_IMAGE_PREFIX    = "avatar_head_";
    public delegate void OnPhotoTaken(long id, string photoFilePath);
    private static Vector3 HEAD_TYPE_RELATIVE_POSITION = new Vector3(0.02500146f, -1.7f, 1.3f);
    private static Vector3 HEAD_TYPE_RELATIVE_ROTATION = new Vector3(0f, 180f, 0f);
    /// <summary>
    /// Photos go to a snapshots folder beside the data folder, except on iPhone, where they go to
    /// persistentDataPath.
    /// </summary>
    private static string PHOTO_FILE_ROOT_PATH = Application.platform != RuntimePlatform.IPhonePlayer ? Path.Combine(Application.dataPath, "../snapshots") : Application.persistentDataPath;
    private static Photographer instance;
    private List<PhotoCandidate> candidates = new List<PhotoCandidate>();
    private bool               takePhoto;
    private int                candidateOriginalLayer;
    private Vector3            candidateOriginalPosition;
    private Vector3            candidateOriginalRotation;
    private PhotoCandidate     currentHandling;
    private float animTimer;
    /// <summary>
    /// Lazily creates a GameObject carrying a Camera and this component; Update clears instance
    /// when it destroys itself, so the next access builds a new one.
    /// </summary>
    public static Photographer Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject photographerObject = new GameObject("Photographer");
                photographerObject.AddComponent<Camera>();
                instance = photographerObject.AddComponent<Photographer>();
            }
            return instance;
        }
    }
    
    /// <summary>
    /// Clones the dressing so the caller's table is untouched, and adds avatar type, weapon and
    /// animation when given. Hashtable.Add throws if the dressing already has one of those keys. It
    /// removes the ignored categories and names the file by the MD5 of the JSON, so equal inputs
    /// map to the same file.
    /// </summary>
    public static string CalculatePhotoFilePath(string avatarType, string weaponSlug,
                                                   string animClipName, Hashtable dressing)
    {
        Hashtable miniDressing = (Hashtable) dressing.Clone();
        if (!string.IsNullOrEmpty(avatarType))
            miniDressing.Add("avatarType", avatarType);
        if (!string.IsNullOrEmpty(weaponSlug))
            miniDressing.Add("weapon",     weaponSlug);
        if (!string.IsNullOrEmpty(animClipName))
            miniDressing.Add("animation",  animClipName);
        string photoFileName = HEAD_IMAGE_PREFIX;
        foreach(string category in GameUtils.DEFAULT_IGNORED_CATEGORIES)
            miniDressing.Remove(category);
        photoFileName += GameUtils.CalculateMd5Hash(MiniJSON.JsonEncode(miniDressing)) + PHOTO_FILE_EXTENSION;
        return Path.Combine(PHOTO_FILE_ROOT_PATH, photoFileName);
    }

    public static string TakePhoto(long characterId, string avatarType, string weaponSlug,
                                   string animClipName, Hashtable dressing, float shadowAlpha, OnPhotoTaken callback)
    {
        string photoPath  = CalculatePhotoFilePath(avatarType, weaponSlug,
                                                   animClipName, dressing);
        if (!File.Exists(photoPath))
        {
            // The animation slug is the text before the first underscore, so "Shared_idle" gives
            // "Shared"; an empty clip name gives null.
            string animSlug = string.IsNullOrEmpty(animClipName) ? null : animClipName.Split(new char[]{'_'})[0];
            AvatarComponents _avatar = null;
            if (animSlug == "Shared")
            {
                _avatar = AvatarAssetManager.Instance.CreateAvatar(avatarType, weaponSlug, dressing, new Vector3(0,shadowAlpha,0), Color.gray, new string[]{"Shared"});
            }
            else
            {
                _avatar = AvatarAssetManager.Instance.CreateAvatar(avatarType, weaponSlug, dressing, new Vector3(0,shadowAlpha,0), Color.gray, new string[]{animSlug});
            }
            PhotoCandidate candidate = new PhotoCandidate(characterId, callback, _avatar, photoPath, animClipName);
            Instance.Request(candidate);
            return null;
        }
        else
        {
            return photoPath;
        }
    }

    /// <summary>
    /// The camera renders only the RenderImage layer, with a transparent background, so the PNG
    /// holds just the avatar; the lowest depth makes it draw before other cameras.
    /// </summary>
    public void Start()
    {
        CacheReferences();
        cameraRef.backgroundColor = Color.clear;
        cameraRef.depth           = int.MinValue;
        cameraRef.cullingMask     = 1 << LayerMask.NameToLayer("RenderImage");
        cameraRef.fieldOfView     = AVATAR_CAMERA_FOV;
        if (!Directory.Exists(PHOTO_FILE_ROOT_PATH))
            Directory.CreateDirectory(PHOTO_FILE_ROOT_PATH);
    }

    public void Update()
    {
        if (currentHandling == null)
        {
            if (candidates.Count == 0)
            {
                // Nothing is in progress or queued, so the Photographer removes itself.
                Destroy(objectRef);
                if (instance == this)
                    instance = null;
            }
            else
                SelectAvaliableCandidate();
        }
        if (currentHandling != null && !currentHandling.avatar.dressing.IsGenerating)
        {
            if (string.IsNullOrEmpty(currentHandling.animClipNameKey))
                Prepare();
            else if (currentHandling.avatar.anim.CanPlay)
            {
                // animMask marks that the animation has started; the timer then counts down the
                // clip length before the photo is set up.
                if (currentHandling.animMask)
                {
                    animTimer -= Time.deltaTime;
                    HNDebug.Log(animTimer);
                    if (animTimer <= 0f)
                        Prepare();
                }
                else
                {
                    AnimationState state = currentHandling.avatar.anim[currentHandling.animClipNameKey];
                    // A missing clip state gives a timer of 0, so the photo is taken on the next
                    // pass.
                    animTimer = (state == null) ? 0f : state.length;
                    currentHandling.avatar.anim.Play(currentHandling.animClipNameKey);
                    currentHandling.animMask = true;
                }
            }
        }
    }

    /// <summary>
    /// Scans from newest to oldest and takes the first candidate whose avatar is ready. The
    /// candidate is removed from the queue, and its original position and rotation are saved.
    /// </summary>
    void SelectAvaliableCandidate()
    {
        for (int i = candidates.Count - 1; i >= 0; --i)
        {
            if (candidates[i].IsAvailable)
            {
                currentHandling = candidates[i];
                candidateOriginalPosition = currentHandling.avatar.AvatarTransform.position;
                candidateOriginalRotation = currentHandling.avatar.AvatarTransform.eulerAngles;
                candidates.RemoveAt(i);
                break;
            }
        }
    }
    /// <summary>
    /// Runs after this camera renders. Only when Prepare has set takePhoto does it copy the frame
    /// into a PNG, hand the path to the callback and free the slot for the next candidate.
    /// </summary>
    public void OnRenderImage(RenderTexture src, RenderTexture dst)
    { 
        if (takePhoto)
        {
            // ReadPixels reads from the active render texture, so src has to be made active first.
            RenderTexture.active = src;
            Texture2D headTexture  = new Texture2D(src.width, src.height, TextureFormat.ARGB32, false);
            headTexture.ReadPixels(new Rect(0,0,src.width, src.height),0,0,false);
            headTexture.Apply();
            byte[] pngBinary = headTexture.EncodeToPNG();
            Destroy(headTexture);
            File.WriteAllBytes(currentHandling.photoFilePath, pngBinary);
            currentHandling.callback(currentHandling.characterId, currentHandling.photoFilePath);
            if (!currentHandling.UnspawnAvatar())
            {
                currentHandling.avatar.SetAvatarLayer(candidateOriginalLayer);
                currentHandling.avatar.AvatarTransform.position = candidateOriginalPosition;
                currentHandling.avatar.AvatarTransform.eulerAngles = candidateOriginalRotation;
            }
            // Clearing these lets Update select the next candidate.
            currentHandling = null;
            takePhoto       = false;
        }
    }

    public void Request(PhotoCandidate candidate)
    {
        candidates.Add(candidate);
    }

    void Prepare()
    {
        takePhoto = true;
        // The layer is saved before it is switched, so it can be put back later.
        candidateOriginalLayer = currentHandling.avatar.AvatarObject.layer;
        currentHandling.avatar.SetAvatarLayer("RenderImage");
        currentHandling.avatar.AvatarTransform.localScale = Vector3.one;
        currentHandling.avatar.AvatarTransform.position = transformRef.position + HEAD_TYPE_RELATIVE_POSITION;
        currentHandling.avatar.AvatarTransform.rotation = Quaternion.Euler(transformRef.rotation.eulerAngles + HEAD_TYPE_RELATIVE_ROTATION);
    }
}
