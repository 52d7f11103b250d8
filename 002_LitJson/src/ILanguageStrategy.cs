/// <summary>
/// Per-language text behaviour: reading direction, base font, label text processing, ordinals and
/// shrink-to-fit.
/// </summary>
public interface ILanguageStrategy
{
	EReadDirection ReadDirection { get; }

	bool IsDefaultLanguage();

	string GetBaseFontName();

	string Processtext(UILabel label, string orginaltexts);

	string NumberToOrdinal(ulong num);

	bool NeedAutomaticallyShrinkToFit();
}
