/*
 * Stands in for NGUI's Localization, of which only the current language is read: the one NGUI
 * keeps in the player preferences under "Language", or null when none was chosen.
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
	}
}
