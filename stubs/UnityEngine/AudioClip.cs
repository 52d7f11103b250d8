// Stand-in for UnityEngine.AudioClip: a sound asset; a placeholder clip is silent and lasts 0 s.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; set; }
	}
}
