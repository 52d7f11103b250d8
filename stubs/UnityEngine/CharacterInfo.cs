// Stand-in for UnityEngine.CharacterInfo: a font glyph's metrics.
namespace UnityEngine
{
	public struct CharacterInfo
	{
		// Advance to the next glyph, in pixels.
		public float width;
	}
}
