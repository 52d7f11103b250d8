// Stand-in for UnityEngine.AssetBundleRequest: the load of an asset from a bundle; done at once.
namespace UnityEngine
{
	public sealed class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; private set; }

		internal AssetBundleRequest(Object asset)
		{
			this.asset = asset;
			Complete();
		}
	}
}
