// Stand-in for UnityEngine.AssetBundle: a downloaded bundle of assets; its assets are blank placeholders as Resources gives.
using System;

namespace UnityEngine
{
	public class AssetBundle : Object
	{

		public Object Load(string name) { return Load(name, typeof(GameObject)); }

		// A prefab holds what it saves, given as EngineHost.RegisterPrefab("<bundle>/<name>").
		public Object Load(string name, Type type)
		{
			Object asset = Resources.Placeholder(name, type);
			if (asset is GameObject prefab && EngineHost.savedPrefabs.TryGetValue(this.name + "/" + name, out Action<GameObject> saved))
				saved(prefab);
			return asset;
		}

		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest(Load(name, type)); }

		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}
}
