// Stand-in for UnityEngine.Font: a dynamic font. There is no glyph art, so every glyph is
// measured half an em wide, as the NGUI stand-in's UIFont measures text.
namespace UnityEngine
{
	public enum FontStyle
	{
		Normal
	}

	public sealed class Font : Object
	{
		public void RequestCharactersInTexture(string characters, int size, FontStyle style)
		{
		}

		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
		{
			info = new CharacterInfo();
			info.width = size * 0.5f;
			return ch != '\n';
		}
	}
}
