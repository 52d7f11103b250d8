// Stand-in for the plain UnityEngine enums the game names (only the values it uses, with the engine's numbers).
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		IPhonePlayer = 8,
		Android = 11,
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		ClampForever = 8,
	}

	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1,
	}

	public enum Space
	{
		World = 0,
		Self = 1,
	}

	public enum TextureFormat
	{
		ARGB32 = 5,
		PVRTC_RGBA4 = 33,
	}

	public enum CameraClearFlags
	{
		SolidColor = 2,
		Depth = 3,
		Nothing = 4,
	}

	public enum KeyCode
	{
		Escape = 27,
		LeftAlt = 308,
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4,
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
	}

	public enum ThreadPriority
	{
		High = 4,
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Ended = 3,
	}

	public enum LogType
	{
		Exception = 4,
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2,
	}

	public enum PrimitiveType
	{
		Plane = 4,
	}

	/// <summary>
	/// Unity's RequireReceiver, whose value is 0, is not declared here, so
	/// default(SendMessageOptions) stands for it.
	/// </summary>
	public enum SendMessageOptions
	{
		DontRequireReceiver = 1,
	}

	[System.Flags]
	public enum HideFlags
	{
		DontSave = 4,
	}

	public enum DeviceType
	{
		Desktop = 3,
	}

	public enum LocationServiceStatus
	{
		Stopped = 0,
		Initializing = 1,
		Running = 2,
		Failed = 3,
	}
}
