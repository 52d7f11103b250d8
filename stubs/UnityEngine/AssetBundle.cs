// Stand-in for UnityEngine.AssetBundle: a downloaded bundle of assets; its assets are blank placeholders as Resources gives.
using System;

namespace UnityEngine
{
	public class AssetBundle : Object
	{

		public Object Load(string name) { return Load(name, typeof(GameObject)); }

		public Object Load(string name, Type type) { return Resources.Placeholder(name, type); }

		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest(Load(name, type)); }

		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}
}
