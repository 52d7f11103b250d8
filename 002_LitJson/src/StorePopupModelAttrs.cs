/*
 * How the store popup shows an item as a 3D model, read from the item's popup_model element in
 * items.xml. Missing attributes keep the defaults of Store3DItemDisplayer.
 */
using System;
using System.Globalization;
using System.Xml;

/// <summary>
/// Turns the attributes of one XML element into popup-model display values. Each float comes from
/// ReadFloat, which falls back to a default when the attribute is missing; both flags are false
/// when missing.
/// </summary>
public class StorePopupModelAttrs
{
	public StorePopupModelAttrs(XmlNode node)
	{
		modelScaleFactor = ReadFloat(node, "scale", 1.0f);
		modelYOffset = ReadFloat(node, "y_offset", 0.0f);
		modelXRotate = ReadFloat(node, "x_rotate", 0.0f);
		modelYRotate = ReadFloat(node, "y_rotate", 0.0f);
		modelZRotate = ReadFloat(node, "z_rotate", 0.0f);
		placeHolderHeight = ReadFloat(node, "placeholder_height", 0.0f);
		// Convert.ToBoolean accepts only true or false text, in any case; a value such as 1 throws
		// FormatException.
		needHairStand = node.Attributes["hair_stand"] != null && Convert.ToBoolean(node.Attributes["hair_stand"].Value);
		needDoubleSidedShader = node.Attributes["double_sided"] != null && Convert.ToBoolean(node.Attributes["double_sided"].Value);
	}

	private static float ReadFloat(XmlNode node, string name, float defaultValue)
	{
		// InvariantCulture makes 0.75 parse with a dot on every device locale; text that is not a
		// number throws FormatException.
		return node.Attributes[name] == null ? defaultValue : float.Parse(node.Attributes[name].Value, CultureInfo.InvariantCulture);
	}

	public float modelScaleFactor { get; private set; }
	public float modelYOffset { get; private set; }
	public float modelXRotate { get; private set; }
	public float modelYRotate { get; private set; }
	public float modelZRotate { get; private set; }
	public float placeHolderHeight { get; private set; }
	public bool needHairStand { get; private set; }
	public bool needDoubleSidedShader { get; private set; }
}
