// Stand-in for UnityEngine.GUIText: a screen text; its text is kept, not drawn.
namespace UnityEngine
{
	public sealed class GUIText : Behaviour
	{
		public string text = "";
	}
}
