// Stand-in for UnityEngine.Resolution: a screen mode's size in pixels.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width;
		public int height;
	}
}
