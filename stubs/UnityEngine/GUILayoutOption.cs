// Stand-in for UnityEngine.GUILayoutOption: a size option of a GUILayout control (no layout is done).
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
	}
}
