/*
 * An asset bundle the game loads by name (an avatar mesh, texture, animation package or avatar
 * base), with a reference count. Update steps its load: WWW_WAITING starts the download of
 * <name>.assetbundle from the app's bundle folder, at the version ResourceManager last cached;
 * WWW_LOADING waits for it and ends in WWW_SUCCEED (the bundle is there) or WWW_FAILED (the name
 * is remembered and fails at once until ResourceManager updates the bundle); subclasses go on from
 * WWW_SUCCEED to BUNDLE_LOADED. Registered assets are kept by name, and one that is released
 * (BUNLDE_RELEASED) leaves the register.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseAsset
{
	public enum Type
	{
		Mesh,
		AVATAR_MODEL = Mesh,
		Element,
		AVATAR_TEXTURE = Element,
		AnimClip,
		AvatarBase
	}

	public enum Status
	{
		WWW_WAITING,
		WWW_LOADING,
		WWW_SUCCEED,
		WWW_FAILED,
		BUNDLE_LOADING,
		BUNDLE_LOADED,
		BUNLDE_RELEASED
	}

	public const string AssetBundleFolder = "AssetBundles";

	static Dictionary<string, BaseAsset> registered = new Dictionary<string, BaseAsset>();
	static HashSet<string> failedNames = new HashSet<string>();
	static HashSet<string> releaseWhenUnused = new HashSet<string>();

	public string name;
	public Type type;
	public bool async;
	public Status status;
	public AssetBundle assetBundle;
	public int refCount;
	WWW www;

	public BaseAsset(string _name, Type _type, bool _async)
	{
		name = _name;
		type = _type;
		async = _async;
		Reset();
	}

	public static BaseAsset Find(Type type, string name)
	{
		BaseAsset asset;
		return registered.TryGetValue(name, out asset) && asset.type == type ? asset : null;
	}

	public static bool IsRegistered(BaseAsset asset)
	{
		return asset != null && Find(asset.type, asset.name) == asset;
	}

	public static void Register(BaseAsset asset)
	{
		registered[asset.name] = asset;
	}

	public static IEnumerable<BaseAsset> All
	{
		get { return new List<BaseAsset>(registered.Values); }
	}

	public static void ReleaseUnusedAssets()
	{
		foreach (BaseAsset asset in All)
		{
			if (asset.refCount <= 0)
			{
				asset.Release(true);
			}
		}
	}

	public static void RemoveDownloadFailedAssetName(string name)
	{
		failedNames.Remove(name);
	}

	// The bundle was updated while loaded: it is released once no one uses it, to load anew.
	public static void ReleaseAssetWhenRefCountBecomesZero(string name)
	{
		BaseAsset asset;
		if (registered.TryGetValue(name, out asset) && asset.refCount <= 0)
		{
			asset.Release(true);
		}
		else
		{
			releaseWhenUnused.Add(name);
		}
	}

	public void AddReference()
	{
		refCount++;
	}

	public void ReduceReference()
	{
		refCount--;
		if (refCount <= 0 && releaseWhenUnused.Remove(name))
		{
			Release(true);
		}
	}

	public virtual void Reset()
	{
		status = Status.WWW_WAITING;
		www = null;
	}

	public virtual void Update()
	{
		switch (status)
		{
		case Status.WWW_WAITING:
			if (failedNames.Contains(name))
			{
				status = Status.WWW_FAILED;
			}
			else
			{
				string fileName = name + HNResource.AssetBundleSuffix;
				www = WWWUtils.LoadFromCacheOrDownload(Settings.AssetBundleBaseURL + fileName, UserContext.GetAssetBundleCachedVersionByName(fileName));
				status = Status.WWW_LOADING;
			}
			break;
		case Status.WWW_LOADING:
			if (www.isDone)
			{
				if (www.error != null)
				{
					HNDebug.LogError("Asset bundle " + name + " failed to load: " + www.error);
					failedNames.Add(name);
					status = Status.WWW_FAILED;
				}
				else
				{
					assetBundle = www.assetBundle;
					status = Status.WWW_SUCCEED;
				}
				www = null;
			}
			break;
		default:
			break;
		}
	}

	public virtual void Release(bool releaseGameObjects)
	{
		if (assetBundle != null)
		{
			assetBundle.Unload(releaseGameObjects);
			assetBundle = null;
		}
		status = Status.BUNLDE_RELEASED;
		if (IsRegistered(this))
		{
			registered.Remove(name);
		}
	}
}
