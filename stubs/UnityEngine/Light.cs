// Stand-in for UnityEngine.Light: a light in the scene; its colour and intensity are kept, nothing is lit.
namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 0.5f;
	}
}
