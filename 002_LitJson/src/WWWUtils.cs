/*
 * Loads a URL as a plain request or through Unity's version-keyed cache, depending on a global
 * setting.
 */
using UnityEngine;

public static class WWWUtils
{
    public static WWW LoadFromCacheOrDownload(string urlStr, int version)
    {
        if (Settings.skipAssetBundleCaching)
        {
            return new WWW(urlStr);
        }
        else
        {
            return WWW.LoadFromCacheOrDownload(urlStr, version);
        }
    }
}
