/*
 * Supplies the resource updater with file paths, app-version state and asset bundle version
 * bookkeeping by delegating to UserContext, BaseAsset, FileLoader and HNToolsController. Bundle
 * version numbers live in UserContext's static table, so they reach PlayerPrefs only when a
 * UserContext instance runs Save.
 */
using System;
using System.IO;
using UnityEngine;

public class HNResourceDelegate:IResourceManager {
    public static readonly string LABEL_BEFORE_STORE_TUTORIAL = "before_store_tutorial";
    public static readonly string LABEL_BEFORE_SALOON_TUTORIAL = "before_saloon_tutorial";

    public static readonly string LABEL_BEFORE_STORE = "before_store";
    public static readonly string LABEL_BEFORE_SALOON = "before_saloon";
    public static readonly string LABEL_IN_SALOON = "in_saloon";

    public bool IsAppUpdated {
        get {
            // True whenever the stored version differs from the running one. When nothing is
            // stored, the stored value reads as "0".
            return (UserContext.StoredAppVersion != Settings.AppVersion);
        }
    }

    public void AppUpdateDone() {
        UserContext.StoredAppVersion = Settings.AppVersion;
    }

    public void BundleUpdated(string name) {
        // A missing entry (-1) becomes 0 after the first update. The failure mark is keyed by the
        // file name without extension, e.g. "a/b.assetbundle" gives "b".
        UserContext.IncrementAssetBundleCachedVersionByName(name);
        BaseAsset.RemoveDownloadFailedAssetName(Path.GetFileNameWithoutExtension(name));
    }

    public void BundleAlreadyLoaded(string name ) {
        BaseAsset.ReleaseAssetWhenRefCountBecomesZero(Path.GetFileNameWithoutExtension(name));
    }

    public int CurrentBundleVersion(string name) {
        return UserContext.GetAssetBundleCachedVersionByName(name);
    }

    public string RemotePath(string name) {
        string format;
        // Asset bundles and the hash and database files use the platform-specific URL format;
        // everything else uses the generic one. The name fills placeholder {0}.
        if (name.EndsWith(HNResource.AssetBundleSuffix) || name.EndsWith("hashes.json") || name.EndsWith("GameAssetDatabase") || name.EndsWith("hashes.json.md5"))
        {
            format = HNToolsController.ResourceUpdaterUrlFormatPlatform;
        }
        else
        {
            format = HNToolsController.ResourceUpdaterUrlFormatGeneric;
        }

        return String.Format(format,name);
    }

    public string PersistentPath(string name) {
        return Path.Combine( HNToolsController.PersistentDataPath , name);
    }

	public string AppPath(string relativePath, string name) 
    {
        return FileLoader.AppResourceUrl (relativePath, name);
    }
	
	private static string[] filesExemptFromUpdate = new string[] { 
		"male_Shared.assetbundle", "female_Shared.assetbundle", "male_avatarbase.assetbundle", "female_avatarbase.assetbundle" 
	};
	
	public string[] FilesExemptFromUpdate
	{
		get
		{
			// Returns the shared array itself, so a caller that changes its elements changes the
			// list for every user.
			return filesExemptFromUpdate;
		}
	}

	public void LogString(string toLog)
	{
		HNDebug.Log(toLog);
	}
}
