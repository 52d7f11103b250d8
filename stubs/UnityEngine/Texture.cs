// Stand-in for UnityEngine.Texture: base of the image assets; a size and its settings, nothing drawn.
namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
}
