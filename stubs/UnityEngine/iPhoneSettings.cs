// Stand-in for UnityEngine.iPhoneSettings: the device generation, Unknown since this is no iOS device.
namespace UnityEngine
{
	public static class iPhoneSettings
	{
		public static iPhoneGeneration generation { get { return iPhoneGeneration.Unknown; } }
	}
}
