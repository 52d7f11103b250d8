/*
 * Stands in for NGUI's UIInput: a text field. Its label shows the text, or defaultText while the
 * text is empty and the field is not selected. Typed text arrives as UICamera sends it, by OnInput:
 * characters are added (up to maxChars), '\b' removes the last one, and Enter submits: onSubmit
 * and then functionName on eventReceiver (or on this object) get the text, and the field loses
 * the selection.
 */
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>
	/// The on-screen keyboard to open, numbered as the server sends it.
	/// </summary>
	public enum KeyboardType
	{
		Default = 0,
		ASCIICapable = 1,
		NumbersAndPunctuation = 2,
		URL = 3,
		NumberPad = 4,
		PhonePad = 5,
		NamePhonePad = 6,
		EmailAddress = 7,
	}

	public delegate void OnSubmit(string inputString);

	public UILabel label;
	public int maxChars = 0;
	public KeyboardType type = KeyboardType.Default;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	public OnSubmit onSubmit;

	[SerializeField] string mText = "";
	string mDefaultText = "";

	void Awake()
	{
		if (label != null)
		{
			mDefaultText = label.text;
		}
	}

	public string defaultText
	{
		get
		{
			return mDefaultText;
		}
		set
		{
			mDefaultText = value;
			ShowText(selected);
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
			mText = value ?? "";
			ShowText(selected);
		}
	}

	public bool selected
	{
		get
		{
			return UICamera.selectedObject == gameObject;
		}
		set
		{
			if (value)
			{
				UICamera.selectedObject = gameObject;
			}
			else if (UICamera.selectedObject == gameObject)
			{
				UICamera.selectedObject = null;
			}
		}
	}

	void OnSelect(bool isSelected)
	{
		ShowText(isSelected);
	}

	void OnInput(string input)
	{
		foreach (char c in input)
		{
			if (c == '\b')
			{
				if (mText.Length > 0)
				{
					mText = mText.Substring(0, mText.Length - 1);
				}
			}
			else if (c == '\n' || c == '\r')
			{
				Submit();
				return;
			}
			else if (maxChars <= 0 || mText.Length < maxChars)
			{
				mText += c;
			}
		}
		ShowText(selected);
	}

	void Submit()
	{
		if (onSubmit != null)
		{
			onSubmit(mText);
		}
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		receiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
		selected = false;
		ShowText(false);
	}

	void ShowText(bool isSelected)
	{
		if (label != null)
		{
			label.text = (mText.Length == 0 && !isSelected) ? mDefaultText : mText;
		}
	}
}
