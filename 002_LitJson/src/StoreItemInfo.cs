/*
 * One item of the store catalogue: an item element of items.xml (its slug attribute, and an
 * optional popup_model child for the 3D popup). The texts come from the item strings of the
 * player's language under "<slug>_title", "<slug>_desc", "<slug>_desc2", "<slug>_desc_right",
 * "<slug>_effect_desc" and "<slug>_gun_class" (only weapons have a gun class); the gang comes
 * from clothesgangs.xml.
 */
using System.Collections.Generic;
using System.Xml;

public class StoreItemInfo
{
	public StoreItemInfo(XmlNode itemNode, Dictionary<string, string> itemStrings, Dictionary<string, StoreClothesGang> clothesGangs)
	{
		slug = itemNode.Attributes["slug"] == null ? string.Empty : itemNode.Attributes["slug"].Value;
		title = GetString(itemStrings, "_title");
		desc = GetString(itemStrings, "_desc");
		desc2 = GetString(itemStrings, "_desc2");
		descRight = GetString(itemStrings, "_desc_right");
		effectDesc = GetString(itemStrings, "_effect_desc");
		gunClass = GetString(itemStrings, "_gun_class");

		StoreClothesGang gang;
		dressGang = clothesGangs.TryGetValue(slug, out gang) ? gang : StoreClothesGang.NONE;

		XmlNode modelNode = itemNode.SelectSingleNode("popup_model");
		popupModelAttrs = modelNode == null ? null : new StorePopupModelAttrs(modelNode);
	}

	private string GetString(Dictionary<string, string> itemStrings, string suffix)
	{
		string text;
		return itemStrings.TryGetValue(slug + suffix, out text) ? text : null;
	}

	public string slug { get; private set; }
	public string title { get; private set; }
	public string desc { get; private set; }
	public string desc2 { get; private set; }
	public string descRight { get; private set; }
	public string effectDesc { get; private set; }
	public string gunClass { get; private set; }
	public StoreClothesGang dressGang { get; private set; }
	public StorePopupModelAttrs popupModelAttrs { get; private set; }
}
