/*
 * Builds an in-memory shop catalogue from four XML documents and tracks which unlocked items the
 * player has not yet viewed. The constructor parses item strings, clothing colour masks and the
 * slug-to-gang map first, then hands those shared dictionaries to a StorePageInfo for every child
 * of items/store_items. slugToTitleDict is never written here, only passed to each page. Seen
 * state lives in PlayerPrefs under "Seen"+slug and "SeenLevel", and the unseen counters walk each
 * page's gender-filtered categories using the level data in UserContext.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

public class StoreInfo
{
    private Dictionary<string, string> itemStrings;                     // Strings of weapons/cosmetics in specific language, Slugs: Title

    private Dictionary<string, StorePageInfo> pages = new Dictionary<string, StorePageInfo>();      // Store categories, gun-shop,general-store ...
    private Dictionary<string, string> slugToTitleDict = new Dictionary<string, string>();          // Store items title for specific slug, <slug,Title>
	private Dictionary<string, StoreClothsColor> clothColors = new Dictionary<string, StoreClothsColor> (); // this stores the data about color masking for all the clothes
	private Dictionary<string, StoreClothesGang> storeClothesGangs = new Dictionary<string, StoreClothesGang> (); // this store the data about the clothes that has Male/Female gang specific
	// we want to know that a Male cloth has a Female counter part and if yes we want to know what cloth has these corrsponding

	public StoreInfo(XmlDocument itemsXml, XmlDocument stringsXml, XmlDocument clothsXml, XmlDocument clothesGangs)
 	{
		if (null == itemsXml)
		{
			throw new Exception("items.xml isn't available");
		}
		
		// Strings must exist before the page loop because every StorePageInfo receives this
		// dictionary.
		itemStrings = ParseItemStringsXml(stringsXml);

		// Parse items.xml into StorePageInfo instances
		XmlNode itemsNode = itemsXml.SelectSingleNode("items/store_items");
		if ( null == itemsNode )
		{
			throw new Exception("The store root node doesn't exist");
		}

		XmlNodeList storeItemPagesNodeList = itemsNode.SelectNodes("*");

		// Colour and gang data load before the page loop because storeClothesGangs is passed to
		// each page constructor.
		loadClothsColorInfo(clothsXml.DocumentElement); // loading the color information for the clothes

        LoadClothesGangInfo(clothesGangs);

		foreach (XmlNode storeItemPageNode in storeItemPagesNodeList)
		{
			// Pages are keyed by element name, and the indexer means a repeated element name
			// replaces the earlier page.
			pages[storeItemPageNode.Name] = new StorePageInfo(storeItemPageNode, itemStrings, slugToTitleDict, storeClothesGangs);
		}
	}

    private static string ALREADY_SEEN = "Seen";//player pref key for check if store item was seen
    private static string ALREADY_SEEN_LEVEL = "SeenLevel";

    private void loadClothsColorInfo(XmlNode node)
	{

        // Selects every element in the whole document that has a child carrying an R attribute.
        // Each such parent appears once, even with several coloured children.
        foreach (XmlNode n in node.SelectNodes("//*[@R]/.."))//Select nodes that have R attribute and get them's parent
        {
            StoreClothsColor colors = new StoreClothsColor();
            // Child names other than the four below are ignored, and a missing mask keeps its
            // default Color32.
            foreach (XmlNode child in n.ChildNodes)
            {
                if ("MainColor" == child.Name)
                {
                    this.storeColor(ref colors.mainColor, child);
                }
                else if ("MaskR" == child.Name)
                {
                    this.storeColor(ref colors.MaskR, child);
                }
                else if ("MaskG" == child.Name)
                {
                    this.storeColor(ref colors.MaskG, child);
                }
                else if ("MaskB" == child.Name)
                {
                    this.storeColor(ref colors.MaskB, child);
                }
			}
			// The key is grandparent name, underscore, parent name, so a cowboy element under hats
			// gives "hats_cowboy". Add throws on a duplicate key.
			clothColors.Add (n.ParentNode.Name + '_' + n.Name, colors);
		}
	}

    private void LoadClothesGangInfo(XmlNode node)
    {
        // Entries lacking key or value are skipped. Unlike the item strings, Add throws if a slug
        // repeats.
        XmlNodeList strings = node.SelectSingleNode("clothes_gangs").SelectNodes("string");

        foreach (XmlNode child in strings)
        {
            if (child.Attributes["key"] == null || child.Attributes["value"] == null)
            {
                continue;
            }

            this.storeClothesGangs.Add(child.Attributes["key"].Value, StoreClothesGangGetter.GetClothesGangFromString(child.Attributes["value"].Value));
        }
    }

	private void storeColor(ref Color32 color , XmlNode child)
	{
        // Convert.ToByte parses a decimal string, so 0 to 255 is accepted and anything else
        // throws. Alpha is never set here.
        color.r = Convert.ToByte(child.Attributes["R"].Value);

        color.g = Convert.ToByte(child.Attributes["G"].Value);

        color.b = Convert.ToByte(child.Attributes["B"].Value);
	}

	public StoreClothsColor getClothColor(string key)
	{
		// A null key returns null early, because ContainsKey would throw on null.
		if (null == key)
			return null;

		if (clothColors.ContainsKey (key))
			return clothColors [key];

		return null;
	}
	
    public StorePageInfo GetPageInfo(string pageName)
    {
        // Unknown pages give null, and the callers below use the result directly, so they need
        // these page names to exist in items.xml.
        if (pages.ContainsKey(pageName))
        {
            return pages[pageName];
        }
        return null;
    }
	
	private static Dictionary<string, string> ParseItemStringsXml( XmlDocument stringsXml )
	{
		Dictionary<string, string> itemStrings = new Dictionary<string, string>();
		
		if(null == stringsXml)
		{
			throw new Exception("item strings not available");
		}

		XmlNodeList stringNodeList = stringsXml.SelectSingleNode("item_strings").SelectNodes("string");
		foreach (XmlNode childNode in stringNodeList)
		{
			if (childNode.Attributes["key"] == null || childNode.Attributes["value"] == null)
			{
				continue;
			}
			
			// The indexer lets a later duplicate key overwrite an earlier value.
			itemStrings[childNode.Attributes["key"].Value] = childNode.Attributes["value"].Value;
		}
		
		return itemStrings;
	}

    public string GetItemTitleBySlug(string slug)
    {
        if (false == slugToTitleDict.ContainsKey(slug))
        {
            return string.Empty;
        }

        return slugToTitleDict[slug];
    }

    public StoreClothesGang GetGangBySlug(string slug)
    {
        if (false == this.storeClothesGangs.ContainsKey(slug))
        {
            return StoreClothesGang.NONE;
        }

        return this.storeClothesGangs[slug];
    }

    /// <summary>
    /// Rules apply in order. With player level 10 and SeenLevel 7, an item needing 12 counts as
    /// seen, one needing 5 counts as seen, and one needing 7 or 8 depends on its own "Seen" pref.
    /// Calling this may write SeenLevel on a first visit.
    /// </summary>
    public bool GetStoreItemSeen(string slug,int requiredLevel )
    {
        //if item is to high level return true -> no show notification
        if( requiredLevel > UserContext.instance.me.Level)
        {
            return true;
        }

        //if item is higher level as player level when player last opened shop all new items under level will be Seen
        if (requiredLevel < GetStoreSeenAllInLevel())
        {
            return true;
        }

        //if item has "Seen" key return true if false return false
        if (PlayerPrefs.GetInt(ALREADY_SEEN + slug, 0) > 0)
        {
            return true;
        }

        return false;
    }

    public void SetStoreItemSeen(string slug)
    {
        // no item dict -> return
        if (null == UserContext.instance.itemDict)
        {
            return;
        }

        // item is from this game
        if (UserContext.instance.itemDict.ContainsKey(slug))
        {
            // Mathf.Abs treats a negative Required_level by its magnitude, matching the counter
            // below.
            int requiredLevel = Mathf.Abs(UserContext.instance.itemDict[slug].Required_level);

            // player already has required level
            if (requiredLevel <= UserContext.instance.me.Level)
            {
                PlayerPrefs.SetInt(ALREADY_SEEN + slug, 1);
                PlayerPrefs.Save();
            }
        }
    }

    public int GetStorePageNotSeen(string page)
    {
        if (null == UserContext.instance.itemDict)
        {
            return 0;
        }

        int count =0;
        // Uses the page variant for the player's gender, so items of the other gender are not
        // counted.
        foreach (StoreCategoryInfo category in GetPageInfo(page).GetGenderFreePageInfo(UserContext.instance.me.Is_female).categories)
        {
            foreach (List<StoreItemInfo> itemList in category.items)
            {
                foreach (StoreItemInfo g in itemList)
                {
                    // Slugs missing from itemDict keep 1000, which normally exceeds the player
                    // level, so they count as seen.
                    int requiredLevel = 1000;
                    string slug = g.slug;

                    if (UserContext.instance.itemDict.ContainsKey(slug))
                    {
                        requiredLevel = Mathf.Abs(UserContext.instance.itemDict[slug].Required_level);
                    }

                    if (!GetStoreItemSeen(slug, requiredLevel))
                    {
                        count++;
                    }
                }

            }
        }

        return count;
    }

    public int GetStoreNotSeen()
    {
        //no item dict return 
        if (null == UserContext.instance.itemDict)
        {
            //request item dict
            ListItemMessage message = new ListItemMessage();
            SocketsManager.instance.Send(message);

            return 0;
        }

        // Only these five page names contribute to the total.
        return GetStorePageNotSeen("gun-shop") + GetStorePageNotSeen("general-store") + GetStorePageNotSeen("western-wear") + GetStorePageNotSeen("indian-trading-post") + GetStorePageNotSeen("barber-shop");
    }

    public int GetStoreSeenAllInLevel()
    {
        // -1 marks "never set". The first call stores the current level, so every item below it
        // counts as seen from then on. This class never raises the value later.
        int levelInt = PlayerPrefs.GetInt(ALREADY_SEEN_LEVEL,-1);
        if (levelInt == -1) //-1 is default for ALREADY_SEEN_LEVEL
        {
            //player visits shop for first time
            levelInt = UserContext.instance.me.Level;
            PlayerPrefs.SetInt(ALREADY_SEEN_LEVEL, levelInt);
            PlayerPrefs.Save();
        }

        return levelInt;
    }

    public List<string> GetGunSlugs()
    {
        // Takes the first category of the male (false) variant of gun-shop and flattens its list
        // of item lists in order.
        List<List<StoreItemInfo>> guns = GetPageInfo("gun-shop").GetGenderFreePageInfo(false).categories[0].items;

        List<string> rVal = new List<string>();
        for (int i = 0; i < guns.Count; i++)
        {
            for (int j = 0; j < guns[i].Count; j++)
            {
                rVal.Add(guns[i][j].slug);
            }
        }

        return rVal;

    }

    public List<string> GetDuelItemSlugs()
    {
        // Same flattening as above, but for the category named "duel" on general-store.
        List<List<StoreItemInfo>> duelItems = GetPageInfo("general-store").GetGenderFreePageInfo(false).GetCategoryInfo("duel").items;

        List<string> rVal = new List<string>();
        for (int i = 0; i < duelItems.Count; i++)
        {
            for (int j = 0; j < duelItems[i].Count; j++)
            {
                rVal.Add(duelItems[i][j].slug);
            }
        }

        return rVal;
    }
}
