/*
 * English, the default language: read left to right, text shown as it is, ordinals 1st, 2nd, 3rd,
 * 4th... (11th, 12th, 13th).
 */
public class EnglishLanguageStrategy : ILanguageStrategy
{
	public EReadDirection ReadDirection
	{
		get { return EReadDirection.ELeftToRight; }
	}

	public bool IsDefaultLanguage()
	{
		return true;
	}

	// Labels keep the font they were made with.
	public string GetBaseFontName()
	{
		return null;
	}

	public string Processtext(UILabel label, string orginaltexts)
	{
		return orginaltexts;
	}

	public string NumberToOrdinal(ulong num)
	{
		string suffix = "th";
		if (num % 100 < 11 || num % 100 > 13)
		{
			switch (num % 10)
			{
			case 1: suffix = "st"; break;
			case 2: suffix = "nd"; break;
			case 3: suffix = "rd"; break;
			}
		}
		return num + suffix;
	}

	public bool NeedAutomaticallyShrinkToFit()
	{
		return false;
	}
}
