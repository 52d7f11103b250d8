/*
 * Manages which animation clip packages an avatar holds and keeps its Animation component filled
 * with their clips. Reset swaps in a new set of package names, keeps packages it already holds,
 * registers new ones, and removes the clips and references of dropped ones. Update then polls the
 * packages each frame until none is loading, adds each package's "Default" clips and its clips for
 * the current weapon key, and switches to NORMAL. Public play and stop calls resolve a key through
 * GetClipName, where a key ending in "_" gets loadKey appended, and check that the clip exists
 * before forwarding. Configs passed to Config are remembered so they can be reapplied whenever
 * clips are added again.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarAnimController : HNBaseBehaviour
{
    /// <summary>
    /// Either "Revolver", "Shotgun" or null. It is the group loaded from each package for weapon
    /// clips and the suffix GetClipName appends. Null means no weapon clips are loaded.
    /// </summary>
    public string loadKey { get; private set; }

    enum State
    {
        WAITING_PACKAGES,
        NORMAL
    }
    /// <summary>
    /// Stays WAITING_PACKAGES from Reset until every package has finished loading or failed.
    /// CanPlay reports it, and ToggleWeapon only reloads clips in NORMAL.
    /// </summary>
    private State state = State.WAITING_PACKAGES;
    /// <summary>
    /// Packages keyed by the package name given to Reset. Each package held here has had
    /// AddReference called once, and that is balanced by ReduceReference when it is dropped, fails
    /// or the component is destroyed.
    /// </summary>
    private Dictionary<string, AvatarAnimClipPackage> clipPackages = new Dictionary<string,AvatarAnimClipPackage>();
    /// <summary>
    /// Names of clips this controller added to the Animation for each package, so they can be
    /// removed again when the weapon changes or the package is dropped. weaponClips and
    /// defaultClips carry the same keys as clipPackages.
    /// </summary>
    private Dictionary<string, List<string>> weaponClips = new Dictionary<string, List<string>>();
    private Dictionary<string, List<string>> defaultClips = new Dictionary<string, List<string>>();

    /// <summary>
    /// Configs keyed by the key given to Config, which is either a weapon prefix ending in "_" or a
    /// full default clip name. AddWeaponRelatedClips and AddDefaultClips look them up to restyle
    /// clips they add again.
    /// </summary>
    private Dictionary<string, AnimClipConfig> currentConfigs = new Dictionary<string, AnimClipConfig>();

    #region Public Methods

    /// <summary>
    /// 重置状态
    /// </summary>
    /// <param name="newWeaponSlug">新的武器类型</param>
    /// <param name="packageNames">要加载的包的名字</param>
    public void Reset(string newWeaponSlug, params string[] packageNames)
    {
        // Turns the legacy Animation back on in case it was disabled.
        if (gameObject.animation != null)
        {
            gameObject.animation.enabled = true;
        }

        //根据资源名，设置加载资源的主键为Shotgun或者Revolver
        if (string.IsNullOrEmpty(newWeaponSlug))
        {
            loadKey = null;
        }
        else
        {
            // The check is case-sensitive. For example, "weapon_revolver_gold" gives "Revolver",
            // while "rifle" and anything else give "Shotgun".
            loadKey = newWeaponSlug.Contains("revolver") ? "Revolver" : "Shotgun";
        }

        // Packages that are kept move from clipPackages into this new map. After the loop,
        // clipPackages therefore holds only packages that are no longer wanted.
        Dictionary<string, AvatarAnimClipPackage> newClipPackages = new Dictionary<string, AvatarAnimClipPackage>();
        foreach (string packageName in packageNames)
        {
            if(string.IsNullOrEmpty(packageName))
            {
                continue;
            }
            // A reused package keeps its clip-name lists. Update later removes those clips and
            // adds them again in AddDefaultClips and AddWeaponRelatedClips.
            if (clipPackages.ContainsKey(packageName))
            {
                //老数据如果在新包中有，继续用
                newClipPackages.Add(packageName, clipPackages[packageName]);
                clipPackages.Remove(packageName);
            }
            else
            {
                //老数据中如果没有，就去register个新的包
                AvatarAnimClipPackage package = AvatarAssetManager.Instance.RegisterAnimClipPackage(name + "_" + packageName);
                // A package that cannot be registered is skipped, so it gets no entry in any of
                // the three maps.
                if (package == null)
                    continue;
                package.AddReference();
                newClipPackages.Add(packageName, package);
                weaponClips.Add(packageName, new List<string>());
                defaultClips.Add(packageName, new List<string>());
            }
        }
        //老数据中没在新数据里才删除
        foreach (KeyValuePair<string, AvatarAnimClipPackage> kv in clipPackages)
        {
            foreach (string clipName in weaponClips[kv.Key])
            {
                AnimationRef.RemoveClip(clipName);
            }
            weaponClips.Remove(kv.Key);

            foreach (string clipName in defaultClips[kv.Key])
            {
                AnimationRef.RemoveClip(clipName);
            }
            defaultClips.Remove(kv.Key);

            kv.Value.ReduceReference();
        }

        clipPackages = newClipPackages;
        // Switching back to waiting makes Update reload clips, even when every package was reused.
        state = State.WAITING_PACKAGES;
    }

    public void Start()
    {
        CacheReferences();
    }

    public void Update()
    {
        // Once loaded, Update does nothing until the next Reset.
        if (state == State.NORMAL)
            return;
        // Clips are only added once all packages report ready. Failed packages have already been
        // removed by this point.
        if (UpdatePackages())
        {
            foreach (KeyValuePair<string, AvatarAnimClipPackage> kv in clipPackages)
            {
                AddDefaultClips(kv.Key, kv.Value);
                AddWeaponRelatedClips(kv.Key, kv.Value);
            }
            state = State.NORMAL;
        }
    }

    /// <summary>
    /// 更新包状态，全部加载完毕之后返回true
    /// </summary>
    private bool UpdatePackages()
    {
        // The keys are copied because a failed package is removed from clipPackages inside the
        // loop, and changing a dictionary while enumerating it throws.
        string[] keys = new string[clipPackages.Count];
        clipPackages.Keys.CopyTo(keys, 0);
        foreach (string key in keys)
        {
            // Each package is advanced by its own Update call before its status is read.
            AvatarAnimClipPackage package = clipPackages[key];
            package.Update();
            switch (package.status)
            {
                case BaseAsset.Status.WWW_LOADING:
                case BaseAsset.Status.WWW_WAITING:
                case BaseAsset.Status.BUNDLE_LOADING:
                case BaseAsset.Status.BUNLDE_RELEASED:
                    // Returns at the first package still loading. Packages after it in the key
                    // order are not updated this frame.
                    return false;
                case BaseAsset.Status.WWW_FAILED:
                    // A failed download releases its reference and loses all bookkeeping, so it is
                    // not waited on again.
                    clipPackages[key].ReduceReference();
                    clipPackages.Remove(key);
                    weaponClips.Remove(key);
                    defaultClips.Remove(key);
                    break;
                default:
                    break;
            }
        }
        // Also reached when there are no packages, which moves the controller straight to NORMAL.
        return true;
    }

    /// <summary>
    /// Releases the reference each held package was given in Reset.
    /// </summary>
    public void OnDestroy()
    {
        foreach (AvatarAnimClipPackage package in clipPackages.Values)
        {
            package.ReduceReference();
        }
    }

    /// <summary>
    /// (re)填入animationRef，添加武器相关动作
    /// </summary>
    private void AddWeaponRelatedClips(string pkgName, AvatarAnimClipPackage pkg)
    {
        // First removes the weapon clips added last time, so a weapon change never leaves clips of
        // the old key behind.
        foreach (string clipName in weaponClips[pkgName])
        {
            animationRef.RemoveClip(clipName);
        }
        weaponClips[pkgName].Clear();

        // With no weapon key, nothing is added, which leaves the package without weapon clips.
        if (loadKey == null) 
            return;

        foreach (AnimationClip clip in pkg.Load(loadKey))
        {
            animationRef.AddClip(clip, clip.name);
            weaponClips[pkgName].Add(clip.name);

            // Strips the title-cased loadKey from the clip name to get the prefix used as a config
            // key. For example, if that form is "Revolver", clip "Duel_Shoot_Revolver" gives
            // "Duel_Shoot_", which matches a config stored under that prefix.
            string nameTrail = clip.name.Replace(Misc.ToTitleCase(loadKey), string.Empty);
            if (currentConfigs.ContainsKey(nameTrail))
            {
                ConfigAnimClip(clip.name, currentConfigs[nameTrail]);
            }
        }
    }

    /// <summary>
    /// (re)填入animationRef，添加通用动作
    /// </summary>
    private void AddDefaultClips(string pkgName, AvatarAnimClipPackage pkg)
    {
        // Removes the previous default clips first, so a package is never added twice.
        foreach (string clipName in defaultClips[pkgName])
        {
            animationRef.RemoveClip(clipName);
        }
        defaultClips[pkgName].Clear();

        // Default clips need no weapon suffix, so their configs are looked up by full clip name.
        foreach (AnimationClip clip in pkg.Load("Default"))
        {
            animationRef.AddClip(clip, clip.name);
            defaultClips[pkgName].Add(clip.name);
            if (currentConfigs.ContainsKey(clip.name))
            {
                ConfigAnimClip(clip.name, currentConfigs[clip.name]);
            }
        }
    }

    /// <summary>
    /// Returns false when the clip is not in the Animation. Config relies on this to decide whether
    /// to remember a config.
    /// </summary>
    private bool ConfigAnimClip(string clipName, AnimClipConfig config)
    {
        if (clipName == null) 
            return false;
        var state = animationRef[clipName];
        if (state == null) 
            return false;
        // Wrap and blend mode are always applied. A negative weight, layer or speed leaves the
        // state's current value unchanged.
        state.wrapMode = config.wrapMode;
        state.blendMode = config.blendMode;
        if (config.weight >= 0) state.weight = config.weight;
        if (config.layer >= 0) state.layer = config.layer;
        if (config.speed >= 0) state.speed = config.speed;
        // Uses Unity's object test, so an unset or destroyed bone is skipped. Each call adds the
        // bone as a mixing transform again.
        if (config.bone)
        {
            state.AddMixingTransform(config.bone);
        }
        return true;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// 根据全名和加载主键（Shotgun, Revolver）获得实际剪辑名
    /// </summary>
    public string GetClipName(string key)
    {
        // Null or empty keys give null, and the play and stop methods then look up a null name.
        if (string.IsNullOrEmpty(key))
            return null;
        string realName = string.Empty;
        // For example, with loadKey "Revolver", "Duel_Shoot_" becomes "Duel_Shoot_Revolver". With
        // a null loadKey, the concatenation leaves the key unchanged.
        if (key.EndsWith("_"))
        {
            realName = key + loadKey;
        }
        else
        {
            realName = key;
        }
        return realName;
    }

    /// <summary>
    /// 切换武器
    /// </summary>
    /// <param name="newWeaponSlug">新的武器代码，如果是null或empty，卸载现有武器相关动作</param>
    public void ToggleWeapon(string newWeaponSlug)
    {
        //根据资源名，设置加载资源的主键为Shotgun或者Revolver
        string newKey = string.Empty;
        // Uses the same mapping from slug to key as Reset.
        if (string.IsNullOrEmpty(newWeaponSlug))
        {
            newKey = null;
        }
        else
        {
            newKey = newWeaponSlug.Contains("revolver") ? "Revolver" : "Shotgun";
        }

        // Returns early when the key is unchanged, so the clips are not reloaded needlessly.
        if (newKey == loadKey)
            return;
        loadKey = newKey;
        // While packages are still loading, only the key is stored. Update will later add weapon
        // clips for it.
        if (state != State.NORMAL)
            return;
        foreach (KeyValuePair<string, AvatarAnimClipPackage> kv in clipPackages)
        {
            AddWeaponRelatedClips(kv.Key, kv.Value);
        }
    }

    /// <summary>
    /// 当前是否可以播放动画片段（没有正在加载的资源包）
    /// </summary>
    public bool CanPlay
    {
        // True only after Update has added all clips.
        get { return state == State.NORMAL; }
    }

    /// <summary>
    /// 播放动画的参数
    /// </summary>
    public void Config(params AnimClipConfig[] configs)
    {
        foreach (var config in configs)
        {
            // The clip name is resolved with the current loadKey. The config itself is stored
            // under its unresolved key, so it still matches after a weapon change.
            var clipName = GetClipName(config.key);
            // A config is remembered only if its clip exists now. A config for a clip that is not
            // loaded yet is applied nowhere and forgotten.
            if (ConfigAnimClip(clipName, config))
            {
                if (currentConfigs.ContainsKey(config.key))
                {
                    currentConfigs[config.key] = config;
                }else
                {
                    currentConfigs.Add(config.key, config);
                }
            }
        }
    }

    /// <summary>
    /// 是否正在播放动画，带自动命名补充
    /// </summary>
    public bool IsPlaying(string clipNameKey)
    {
        // Resolves the key the same way as Play.
        return animationRef.IsPlaying(GetClipName(clipNameKey));
    }

    /// <summary>
    /// 准备播放动画，带自动命名补充
    /// </summary>
    /// <param name="clipNameKeys">动画名字或前缀</param>
    public void Play(params string[] clipNameKeys)
    {
        // Each key is played in turn. In Unity, Play stops other clips on the same layer, so later
        // keys can stop earlier ones.
        if (clipNameKeys == null)
            return;
        foreach (string clipNameKey in clipNameKeys)
        {
            string clipName = GetClipName(clipNameKey);
            var state = animationRef[clipName];
            if (state == null)
            {
                HNDebug.LogWarning("[AvatarAnimController.Play] Could not find animation clip \"" + clipName + "\", Skip.");
                continue;
            }
            animationRef.Play(clipName);
        }
    }
    
    /// <summary>
    /// 准备播放动画，带自动命名补充
    /// </summary>
    /// <param name="clipNameKey">动画名字或前缀</param>
    public void PlayQueued(string clipNameKey, QueueMode queue)
    {
        if (clipNameKey == null)
            return;
        string clipName = GetClipName(clipNameKey);
        var state = animationRef[clipName];
        if (state == null)
        {
            // A missing clip here is logged as plain info, not as a warning.
            HNDebug.Log("[AvatarAnimController.Play] Could not find animation clip \"" + clipName + "\", Skip.");
            return;
        }
        animationRef.PlayQueued(clipName, queue);
    }

    /// <summary>
    /// 准备播放动画，带自动命名补充
    /// </summary>
    public void CrossFade(string clipNameKey)
    {
        // Defaults to a 0.3 second fade.
        CrossFade(clipNameKey, .3f);
    }
    /// <summary>
    /// 准备播放动画，带自动命名补充
    /// </summary>
    public void CrossFade(string clipNameKey, float fadeLength)
    {
        // The default mode only fades out clips on the same layer.
        CrossFade(clipNameKey, fadeLength, PlayMode.StopSameLayer);
    }
    /// <summary>
    /// 准备播放动画，带自动命名补充
    /// </summary>
    public void CrossFade(string clipNameKey, float fadeLength, PlayMode mode)
    {
        string clipName = GetClipName(clipNameKey);
        if (animationRef[clipName] == null)
        {
            HNDebug.LogWarning("[AvatarAnimController.CrossFade] Could not find animation clip \"" + clipName + "\", Skip.");
            return;
        }
        animationRef.CrossFade(clipName, fadeLength, mode);
    }

    /// <summary>
    /// 准备播放动画，带自动命名补充
    /// </summary>
    public void CrossFadeQueued(string clipNameKey)
    {
        // Defaults to a 0.3 second fade.
        CrossFadeQueued(clipNameKey, .3f);
    }
    /// <summary>
    /// 准备播放动画，带自动命名补充
    /// </summary>
    public void CrossFadeQueued(string clipNameKey, float fadeLength)
    {
        // By default, the queued fade starts after the other clips have finished.
        CrossFadeQueued(clipNameKey, fadeLength, QueueMode.CompleteOthers);
    }
    /// <summary>
    /// 准备播放动画，带自动命名补充
    /// </summary>
    public void CrossFadeQueued(string clipNameKey, float fadeLength, QueueMode queue)
    {
        CrossFadeQueued(clipNameKey, fadeLength, queue, PlayMode.StopSameLayer);
    }
    /// <summary>
    /// 准备播放动画，带自动命名补充
    /// </summary>
    public void CrossFadeQueued(string clipNameKey, float fadeLength, QueueMode queue, PlayMode mode)
    {
        string clipName = GetClipName(clipNameKey);
        // Unlike CrossFade, a missing clip is skipped without any log.
        if (animationRef[clipName] == null)
        {
            return;
        }
        animationRef.CrossFadeQueued(clipName, fadeLength, queue, mode);
    }

    /// <summary>
    /// 停止播放动画
    /// </summary>
    public void Stop(params string[] clipNameKeys)
    {
        if (animationRef == null)
            return;
        // With no keys, every clip on the Animation is stopped. Otherwise only the named clips
        // that exist are stopped.
        if (clipNameKeys == null || clipNameKeys.Length == 0)
        {
            animationRef.Stop();
        }
        else
        {
            foreach (string clipNameKey in clipNameKeys)
            {
                string clipName = GetClipName(clipNameKey);
                var state = animationRef[clipName];
                if (state == null)
                {
                    continue;
                }
                animationRef.Stop(clipName);
            }
        }
    }

    /// <summary>
    /// 动画采样
    /// </summary>
    public void Sample()
    {
        animationRef.Sample();
    }

    public AnimationState this[string clipNameKey]
    {
        // Returns null when the resolved clip is not present.
        get { return animationRef[GetClipName(clipNameKey)]; }
    }
    public bool isPlaying
    {
        get
        {
            return animationRef.isPlaying;
        }
    }
    #endregion
}
