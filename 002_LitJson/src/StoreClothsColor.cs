/*
 * The colour-mask preset of one piece of clothing or weapon from cloths.xml: the main colour and
 * the tints the shader puts on the red, green and blue channels of the item's mask texture.
 */
using UnityEngine;

public class StoreClothsColor
{
	public Color32 mainColor;
	public Color32 MaskR;
	public Color32 MaskG;
	public Color32 MaskB;
}
