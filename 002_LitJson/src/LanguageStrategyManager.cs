/*
 * Keeps the language strategies (ILanguageStrategy) by language name, as HNLocalizationUtils
 * names the languages, and answers for a language or for the current one. Only English has a
 * strategy (the string table is English): another language reads in no known direction and is
 * written as English is.
 */
using System.Collections.Generic;

public class LanguageStrategyManager
{
	public static readonly LanguageStrategyManager instance = new LanguageStrategyManager();

	readonly ILanguageStrategy defaultStrategy = new EnglishLanguageStrategy();
	readonly Dictionary<string, ILanguageStrategy> strategies = new Dictionary<string, ILanguageStrategy>();

	LanguageStrategyManager()
	{
		strategies["English"] = defaultStrategy;
	}

	// The strategy of the current language, or the default one for a language without one.
	public ILanguageStrategy Current
	{
		get
		{
			ILanguageStrategy strategy;
			return strategies.TryGetValue(HNLocalizationUtils.GetCurrentLanguage(), out strategy) ? strategy : defaultStrategy;
		}
	}

	public EReadDirection GetReadDirection(string language)
	{
		ILanguageStrategy strategy;
		return strategies.TryGetValue(language, out strategy) ? strategy.ReadDirection : EReadDirection.ENone;
	}

	public string NumberToOrdinal(ulong num)
	{
		return Current.NumberToOrdinal(num);
	}
}
