/*
 * One page of the store (gun-shop, western-wear ...): a child element of items/store_items named
 * after the page. A page with male and female child elements differs by gender; any other page
 * is the same for both.
 */
using System.Collections.Generic;
using System.Xml;

public class StorePageInfo
{
	private StoreGenderFreePageInfo malePage;
	private StoreGenderFreePageInfo femalePage;

	public StorePageInfo(XmlNode pageNode, Dictionary<string, string> itemStrings, Dictionary<string, string> slugToTitleDict, Dictionary<string, StoreClothesGang> clothesGangs)
	{
		XmlNode maleNode = pageNode.SelectSingleNode("male");
		XmlNode femaleNode = pageNode.SelectSingleNode("female");
		if (maleNode == null && femaleNode == null)
		{
			malePage = femalePage = new StoreGenderFreePageInfo(pageNode.Name, string.Empty, pageNode, itemStrings, slugToTitleDict, clothesGangs);
			return;
		}
		if (maleNode != null)
		{
			malePage = new StoreGenderFreePageInfo(pageNode.Name, "male", maleNode, itemStrings, slugToTitleDict, clothesGangs);
		}
		if (femaleNode != null)
		{
			femalePage = new StoreGenderFreePageInfo(pageNode.Name, "female", femaleNode, itemStrings, slugToTitleDict, clothesGangs);
		}
	}

	public StoreGenderFreePageInfo GetGenderFreePageInfo(bool isFemale)
	{
		return isFemale ? femalePage : malePage;
	}
}
