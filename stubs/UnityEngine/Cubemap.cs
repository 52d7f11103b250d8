// Stand-in for UnityEngine.Cubemap: a cube texture asset (a blank placeholder here).
namespace UnityEngine
{
	public class Cubemap : Texture
	{
	}
}
