/*
 * The game's language and the helpers that put text and images on NGUI widgets. The language is
 * the one the player chose in the settings (a code UserContext keeps in the player preferences,
 * "en" when none was chosen), named as NGUI's Localization names it ("English", "Arabic").
 */
using System.Collections.Generic;
using UnityEngine;

public static class HNLocalizationUtils
{
	// UserContext.USER_LANGUAGE_KEY.
	const string USER_LANGUAGE_KEY = "SSO_USER_LANGUAGE";

	static readonly Dictionary<string, string> LANGUAGE_NAMES = new Dictionary<string, string>
	{
		{ "en", "English" },
		{ "ar", "Arabic" }
	};

	static string currentLanguage;

	// Reads the player's language; a change takes effect here, so the game restarts to change it.
	public static void InitLanguage()
	{
		if (!LANGUAGE_NAMES.TryGetValue(PlayerPrefs.GetString(USER_LANGUAGE_KEY, "en"), out currentLanguage))
		{
			currentLanguage = LANGUAGE_NAMES["en"];
		}
		Localization.instance.currentLanguage = currentLanguage;
	}

	public static string GetCurrentLanguage()
	{
		if (currentLanguage == null)
		{
			InitLanguage();
		}
		return currentLanguage;
	}

	// Shows the text on the label as the current language writes it.
	public static void SetUILabelText(UILabel label, string text)
	{
		if (label != null)
		{
			label.text = LanguageStrategyManager.instance.Current.Processtext(label, text);
		}
	}

	// The same, called on the label (the purchase screens' label.SetText(text)).
	public static void SetText(this UILabel label, string text)
	{
		SetUILabelText(label, text);
	}

	public static void SetUISpriteImage(UISprite sprite, string spriteName)
	{
		if (sprite != null)
		{
			sprite.spriteName = spriteName;
		}
	}
}
