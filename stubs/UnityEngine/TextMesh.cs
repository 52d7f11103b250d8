// Stand-in for UnityEngine.TextMesh: a text in the 3D scene; its text is kept, not drawn.
namespace UnityEngine
{
	public sealed class TextMesh : Component
	{
		public string text = "";
	}
}
