// Stand-in for UnityEngine.AnimationClip: an animation asset; its length and wrap mode (a placeholder clip lasts 0 s).
namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}
}
