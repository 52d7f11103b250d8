// Stand-in for UnityEngine.iPhoneGeneration: the iOS device models the game tells apart.
namespace UnityEngine
{
	public enum iPhoneGeneration
	{
		Unknown = 0,
		iPhone = 1,
		iPhone3G = 2,
		iPhone3GS = 3,
		iPodTouch1Gen = 4,
		iPodTouch2Gen = 5,
		iPodTouch3Gen = 6,
		iPad1Gen = 7,
		iPhone4 = 8,
		iPodTouch4Gen = 9,
	}
}
