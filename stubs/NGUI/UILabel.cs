/*
 * Stands in for NGUI's UILabel: keeps its text, font and layout settings, and measures its text
 * with its font (relativeSize), caching the size until MarkAsChanged. Text is not wrapped.
 */
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";

	public int lineWidth = 0;
	public bool shrinkToFit = false;
	public bool supportEncoding = true;
	public UIFont.SymbolStyle symbolStyle = UIFont.SymbolStyle.Uncolored;

	bool mShouldBeProcessed = true;
	Vector2 mSize = Vector2.one;

	public UIFont font
	{
		get
		{
			return mFont;
		}
		set
		{
			if (mFont != value)
			{
				mFont = value;
				MarkAsChanged();
			}
		}
	}

	public string text
	{
		get
		{
			return mText;
		}
		set
		{
			string t = value ?? "";

			if (mText != t)
			{
				mText = t;
				MarkAsChanged();
			}
		}
	}

	/// <summary>
	/// The text as it is printed.
	/// </summary>
	public string processedText
	{
		get { return mText; }
	}

	public override void MarkAsChanged()
	{
		mShouldBeProcessed = true;
		base.MarkAsChanged();
	}

	/// <summary>
	/// Flags the label for a redraw without measuring its text again.
	/// </summary>
	public void MarkAsChangedLite()
	{
		base.MarkAsChanged();
	}

	public override Vector2 relativeSize
	{
		get
		{
			if (mFont == null)
			{
				return Vector2.one;
			}
			if (mShouldBeProcessed)
			{
				mSize = mText.Length > 0 ? mFont.CalculatePrintedSize(processedText, supportEncoding, symbolStyle) : Vector2.one;
				mShouldBeProcessed = false;
			}
			return mSize;
		}
	}
}
