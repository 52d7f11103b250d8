/*
 * One category of a store page (hats, revolvers, duel items ...): a child element of the page
 * named after the category. Its color children are the colours the category's items come in;
 * each other child is one row of the store, holding item elements.
 */
using System.Collections.Generic;
using System.Xml;

public class StoreCategoryInfo
{
	public StoreCategoryInfo(XmlNode categoryNode, Dictionary<string, string> itemStrings, Dictionary<string, string> slugToTitleDict, Dictionary<string, StoreClothesGang> clothesGangs)
	{
		name = categoryNode.Name;
		items = new List<List<StoreItemInfo>>();
		colors = new List<StoreColorInfo>();

		foreach (XmlNode child in categoryNode.ChildNodes)
		{
			if (child.NodeType != XmlNodeType.Element)
			{
				continue;
			}
			if (child.Name == "color")
			{
				colors.Add(new StoreColorInfo(child));
				continue;
			}

			List<StoreItemInfo> row = new List<StoreItemInfo>();
			foreach (XmlNode itemNode in child.SelectNodes("item"))
			{
				StoreItemInfo item = new StoreItemInfo(itemNode, itemStrings, clothesGangs);
				if (item.title != null)
				{
					slugToTitleDict[item.slug] = item.title;
				}
				row.Add(item);
			}
			items.Add(row);
		}
	}

	public StoreItemInfo GetItemInfo(string slug)
	{
		foreach (List<StoreItemInfo> row in items)
		{
			foreach (StoreItemInfo item in row)
			{
				if (item.slug == slug)
				{
					return item;
				}
			}
		}
		return null;
	}

	public string name { get; private set; }
	public List<List<StoreItemInfo>> items { get; private set; }
	public List<StoreColorInfo> colors { get; private set; }
	public bool needColors { get { return colors.Count > 0; } }
}
