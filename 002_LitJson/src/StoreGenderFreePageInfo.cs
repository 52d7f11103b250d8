/*
 * A store page as one gender sees it: the page's categories, from its male or female child
 * element (genderName says which) or, for a page that is the same for both, from the page element
 * itself (genderName empty). Its categories are named, so the category bar shows them (the bar's first
 * one is the one selected: StoreCategoriesViewController.LoadDataCo).
 */
using System.Collections.Generic;
using System.Xml;

public class StoreGenderFreePageInfo
{
	public StoreGenderFreePageInfo(string pageName, string genderName, XmlNode node, Dictionary<string, string> itemStrings, Dictionary<string, string> slugToTitleDict, Dictionary<string, StoreClothesGang> clothesGangs)
	{
		name = pageName;
		this.genderName = genderName;
		categories = new List<StoreCategoryInfo>();
		foreach (XmlNode child in node.ChildNodes)
		{
			if (child.NodeType == XmlNodeType.Element)
			{
				categories.Add(new StoreCategoryInfo(child, itemStrings, slugToTitleDict, clothesGangs));
			}
		}
	}

	public StoreCategoryInfo GetCategoryInfo(string categoryName)
	{
		return categories.Find(category => category.name == categoryName);
	}

	public string name { get; private set; }
	public string genderName { get; private set; }
	public List<StoreCategoryInfo> categories { get; private set; }
	public bool needCategories { get { return categories.Count > 0; } }
	public bool needColors { get { return categories.Exists(category => category.needColors); } }
}
