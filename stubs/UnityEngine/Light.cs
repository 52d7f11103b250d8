// Stand-in for UnityEngine.Light: a light in the scene; its colour is kept, nothing is lit.
namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		public Color color = Color.white;
	}
}
