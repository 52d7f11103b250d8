// Stand-in for UnityEngine.RenderTexture: a texture cameras render into; nothing is rendered here.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		/// <summary>
		/// The depth argument is dropped here, though Unity keeps it as depth.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		public static RenderTexture active { get; set; }

		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }

		public static void ReleaseTemporary(RenderTexture temp) { temp.destroyed = true; }
	}
}
