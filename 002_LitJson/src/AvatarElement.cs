/*
 * An element an avatar can wear, by its name: the texture it shows (the first four '_' parts of
 * the name) and, when the name has a fifth part, the colour preset the store tints it with.
 */
public class AvatarElement
{
	public string name;
	public AvatarTexture texture;
	public string colorPreset;

	public AvatarElement(string _name, AvatarTexture _texture, string _colorPreset)
	{
		name = _name;
		texture = _texture;
		colorPreset = _colorPreset;
	}
}
