/*
 * Stands in for NGUI's Localization, of which only the current language is used: the one NGUI
 * keeps in the player preferences under "Language", or null when none was chosen; setting it keeps it there.
 */
using UnityEngine;

public class Localization
{
	static Localization mInstance;

	string mLanguage;

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new Localization();
				mInstance.mLanguage = PlayerPrefs.HasKey("Language") ? PlayerPrefs.GetString("Language") : null;
			}
			return mInstance;
		}
	}

	public string currentLanguage
	{
		get { return mLanguage; }
		set { mLanguage = value; PlayerPrefs.SetString("Language", value); }
	}
}
