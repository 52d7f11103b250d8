/*
 * Holds the full text for a sibling UILabel and shows a copy cut to fit the label's line width,
 * ending in "..." when characters were dropped. Setting Text stores the value, measures it in
 * ProcessText, then pushes the result to the label in ApplyToLabel; an unchanged value does
 * nothing. Only dynamic fonts are measured, otherwise the text passes through whole. The label is
 * looked up in OnEnable, so text set earlier is stored but not shown.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UILabel))]
public class UILabelTextProcessor : MonoBehaviour
{
	[HideInInspector]
	UILabel mUILabel;
	[SerializeField, HideInInspector]
	string mText;
	
	string mProcessedText;
	
	void OnEnable()
	{
		mUILabel = GetComponent<UILabel>();
	}
	
	public string Text
	{
		get
		{
			return mText;
		}
		
		set
		{
			if (mText != value)
			{
				mText = value;
				ProcessText();
				ApplyToLabel();
			}
		}
	}
	
	private void ProcessText()
	{
		if (mUILabel == null || mUILabel.font == null)
		{
			mProcessedText = Text;
			return;
		}
				
		mProcessedText = Text;
		
		if (!string.IsNullOrEmpty(mProcessedText) && mUILabel.font.isDynamic && mUILabel.lineWidth > 0)
		{
			int _strLength = mProcessedText.Length;
			
			string _testStr = mProcessedText + '.';
			// Loads the glyphs of the text and the dot so GetCharacterInfo below can return their
			// widths.
			mUILabel.font.dynamicFont.RequestCharactersInTexture(_testStr, mUILabel.font.dynamicFontSize, mUILabel.font.dynamicFontStyle);
			
			// Converts the label's line width into font units, dividing out the transform's x
			// scale.
			int _maxWidth = Mathf.RoundToInt(mUILabel.lineWidth / mUILabel.cachedTransform.localScale.x * mUILabel.font.size);
			
			int _dotsWidth = 0;
			if (mUILabel.font.dynamicFont.GetCharacterInfo('.', out mChar, mUILabel.font.dynamicFontSize, mUILabel.font.dynamicFontStyle))
			{
				_dotsWidth += (int)(mChar.width * 3);
			}
			
			// Reserves room for three dots and one spacing before counting characters.
			_maxWidth -= _dotsWidth + mUILabel.font.horizontalSpacing;
			
			int _strIndex = 0;
			// Consumes characters until the budget reaches zero or less; with budget 10, spacing 0
			// and widths 4, 4, 4 it ends at index 3 with -2.
			while (_maxWidth > 0 && _strIndex < _strLength)
			{
				int _charSpace = mUILabel.font.horizontalSpacing;
				char _c = mProcessedText[_strIndex];
				_strIndex++;
				
				if (mUILabel.font.dynamicFont.GetCharacterInfo(_c, out mChar, mUILabel.font.dynamicFontSize, mUILabel.font.dynamicFontStyle))
				{
					_charSpace += (int)mChar.width;
				}
				_maxWidth -= _charSpace;
			}
			// The character that drove the budget negative is dropped again; in that example 2
			// characters plus "..." remain, while a budget ending at exactly 0 keeps its last
			// character.
			if (_maxWidth < 0 && _strIndex > 0)
			{
				_strIndex--;
			}
			mProcessedText = mProcessedText.Substring(0, _strIndex);
			if (_strIndex < _strLength)
			{
				mProcessedText += "...";
			}
		}
	}
		
	private void ApplyToLabel()
	{
		if (mUILabel != null)
		{
			mUILabel.text = mProcessedText;
			mUILabel.MarkAsChanged();
		}
	}
	
	private static CharacterInfo mChar;
}
