/*
 * Static lookup tables keyed by page name or page list supply everything the comic scene and view
 * need: the page names a page type or animated list shows, the localized title and description
 * keys, and an optional text position, line width and background texture name. ComicScene reads
 * names, titles and descriptions when it opens a page. ComicViewController reads the layout tables
 * to choose between placing text over a shared background texture and loading a per-page prefab.
 * Most getters return empty, zero or an empty list on a miss instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComicPages
{	
	public static Dictionary<PAGE_TYPE, List<string>> PAGES = new Dictionary<PAGE_TYPE, List<string>>()
	{
		{ PAGE_TYPE.SHITLIST, new List<string>() { "shitlist" } },
		{ PAGE_TYPE.STEAL, new List<string>() { "steal" } },
		{ PAGE_TYPE.TELEGRAPH, new List<string>() { "telegraph" } },
		{ PAGE_TYPE.REVIEW, new List<string>() { "review" } },
		{ PAGE_TYPE.EXHAUSTED, new List<string>() { "exhausted" } }
	};
	
	private static Dictionary<string, HNString> PAGE_TEXT = new Dictionary<string, HNString>()
	{
		{ "shitlist", HNString.COMIC_SHITLIST_DESC	},
		{ "steal", HNString.COMIC_STEAL_DESC },
		{ "telegraph", HNString.COMIC_TELEGRAPH_DESC },
		{ "review", HNString.COMIC_REVIEW_DESC },
		{ "exhausted", HNString.COMIC_EXHAUSTED_DESC }
	};
	
	private static Dictionary<string, HNString> PAGE_TITLES = new Dictionary<string, HNString>()
	{
		{ "shitlist", HNString.COMIC_SHITLIST_TITLE	},
		{ "steal", HNString.COMIC_STEAL_TITLE },
		{ "telegraph", HNString.COMIC_TELEGRAPH_TITLE },
		{ "review", HNString.COMIC_REVIEW_TITLE },
		{ "exhausted", HNString.COMIC_EXHAUSTED_TITLE }
	};

	/// <summary>
	/// Only four pages have entries here and in the width and texture tables; "review" has none, so
	/// the view loads its prefab by name instead.
	/// </summary>
	private static Dictionary<string, Vector2> PAGE_TEXT_POS = new Dictionary<string, Vector2>()
	{
		{ "shitlist", new Vector2(0, -120)	},
		{ "steal", new Vector2(-150, -118) },
		{ "telegraph", new Vector2(-128, -740) },
		{ "exhausted", new Vector2(-180, -455) }
	};

	private static Dictionary<string, int> PAGE_TEXT_WIDTH = new Dictionary<string, int>()
	{
		{ "shitlist", 550 },
		{ "steal", 300 },
		{ "telegraph", 330 },
		{ "exhausted", 260 }
	};

	private static Dictionary<string, string> PAGE_TEXTURE_NAME = new Dictionary<string, string>()
	{
		{ "shitlist", "Hitlist"	},
		{ "steal", "PickPocketing" },
		{ "telegraph", "Messaging" },
		{ "exhausted", "GetENERGIZED" }
	};
	
	/// <summary>
	/// Repeated names hold a frame: ComicScene skips reloading when the next name equals the
	/// current one, so the five trailing "holster_5" entries keep that page up for five animation
	/// ticks.
	/// </summary>
	private static Dictionary<PAGE_LIST, List<string>> PAGE_LISTS = new Dictionary<PAGE_LIST, List<string>>()
	{
		{
			PAGE_LIST.AIMING,
			new List<string>() {
				"aiming_1",
				"aiming_2",
				"aiming_3",
				"aiming_4",
				"aiming_5"
			}
		},
		{
			PAGE_LIST.HOLSTER,
			new List<string>() {
				"holster_1",
				"holster_2",
				"holster_3",
				"holster_4",
				"holster_5",
				"holster_5",
				"holster_5",
				"holster_5",
				"holster_5"
			}
		},
		{
			PAGE_LIST.RELOAD,
			new List<string>() { 
				"reload_1",
				"reload_1",
				"reload_2",
				"reload_3",
				"reload_4",
				"reload_5",
				"reload_6",
				"reload_7",
				"reload_7",
				"reload_7",
				"reload_7"
			}
		}
	};

	private static Dictionary<PAGE_LIST, HNString> PAGE_LIST_TITLES = new Dictionary<PAGE_LIST, HNString>()
	{
		{ PAGE_LIST.AIMING, HNString.COMIC_AIMING_TITLE },
		{ PAGE_LIST.HOLSTER, HNString.COMIC_HOLSTER_TITLE },
		{ PAGE_LIST.RELOAD, HNString.COMIC_RELOAD_TITLE }
	};
	
	private static Dictionary<PAGE_LIST, HNString> PAGE_LIST_DESCS = new Dictionary<PAGE_LIST, HNString>()
	{
		{ PAGE_LIST.AIMING, HNString.COMIC_AIMING_DESC },
		{ PAGE_LIST.HOLSTER, HNString.COMIC_HOLSTER_DESC },
		{ PAGE_LIST.RELOAD, HNString.COMIC_RELOAD_DESC }
	};

	public static string GetPageText(string pageName)
	{
		HNString hnstrKey;
		
		// On a miss the key keeps the default HNString value, which is still passed to
		// HNStrings.Get.
		PAGE_TEXT.TryGetValue(pageName, out hnstrKey);
		
		return HNStrings.Get(hnstrKey);
	}
	
	public static string GetPageListText(PAGE_LIST pageList)
	{
		if (!PAGE_LIST_DESCS.ContainsKey(pageList))
		{
			return string.Empty;
		}
		
		return HNStrings.Get(PAGE_LIST_DESCS[pageList]);
	}

	public static string GetPageTitle(string pageName)
	{
		HNString hnstrKey;
		
		PAGE_TITLES.TryGetValue(pageName, out hnstrKey);
		
		return HNStrings.Get(hnstrKey);
	}
	
	public static string GetPageListTitle(PAGE_LIST pageList)
	{
		if (!PAGE_LIST_TITLES.ContainsKey(pageList))
		{
			return string.Empty;
		}
		
		return HNStrings.Get(PAGE_LIST_TITLES[pageList]);
	}
	
	public static List<string> GetPageList(PAGE_LIST pageList)
	{	
		if (!PAGE_LISTS.ContainsKey(pageList))
		{
			return new List<string>();
		}
		
		// Returns the stored list itself, not a copy; ComicScene copies it before extending it.
		return PAGE_LISTS[pageList];
	}

	public static Vector2 GetPageTextPos(string pageName)
	{
		if (!PAGE_TEXT_POS.ContainsKey(pageName))
		{
			// Zero doubles as "no entry", and the view tests for it, so a table entry of (0,0)
			// would count as missing.
			return Vector2.zero;
		}
		
		return PAGE_TEXT_POS[pageName];
	}

	public static int GetPageTextWidth(string pageName)
	{
		if (!PAGE_TEXT_WIDTH.ContainsKey(pageName))
		{
			return 0;
		}
		
		return PAGE_TEXT_WIDTH[pageName];
	}

	public static string GetPageTextureName(string pageName)
	{
		if (!PAGE_TEXTURE_NAME.ContainsKey(pageName))
		{
			return string.Empty;
		}
		
		return PAGE_TEXTURE_NAME[pageName];
	}
}
