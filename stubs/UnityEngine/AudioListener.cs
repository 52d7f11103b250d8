// Stand-in for UnityEngine.AudioListener: the ears of the scene; nothing is heard here.
namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
	}
}
