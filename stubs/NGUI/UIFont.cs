/*
 * Stands in for NGUI's UIFont. There is no glyph art, so text is measured as if every glyph were
 * half an em wide: CalculatePrintedSize gives the size of a text in units of the font size, as
 * NGUI's does, with the font's spacing added and NGUI's colour codes ([rrggbb], [-]) skipped when
 * encoding is on.
 */
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle
	{
		None,
		Uncolored,
		Colored,
	}

	public int horizontalSpacing = 0;
	public int verticalSpacing = 0;

	/// <summary>
	/// Pixel height of a line.
	/// </summary>
	public int size = 16;

	public Font dynamicFont;
	public int dynamicFontSize = 16;
	public FontStyle dynamicFontStyle = FontStyle.Normal;

	public bool isDynamic
	{
		get { return dynamicFont != null; }
	}

	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		int lines = 1;
		int column = 0;
		int longest = 0;

		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];

			if (c == '\n')
			{
				++lines;
				column = 0;
				continue;
			}
			if (encoding && c == '[')
			{
				int code = ColorCodeLength(text, i);

				if (code > 0)
				{
					i += code - 1;
					continue;
				}
			}
			if (++column > longest)
			{
				longest = column;
			}
		}
		float width = longest * (size * 0.5f + horizontalSpacing);
		float height = lines * (size + verticalSpacing) - verticalSpacing;
		return new Vector2(width / size, height / size);
	}

	/// <summary>
	/// Length of the colour code starting at text[i], or 0 when none starts there.
	/// </summary>
	static int ColorCodeLength(string text, int i)
	{
		if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']')
		{
			return 3;
		}
		if (i + 7 < text.Length && text[i + 7] == ']')
		{
			return 8;
		}
		return 0;
	}
}
