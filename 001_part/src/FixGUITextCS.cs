/*
 * At start, writes the inspector text, shaped by ArabicFixer, into this object's GUIText once.
 */
using UnityEngine;
using ArabicSupport;
public class FixGUITextCS : MonoBehaviour
{
	public string text;
	public bool tashkeel = true;
	public bool hinduNumbers = true;
	
	void Start()
	{
		gameObject.guiText.text = ArabicFixer.Fix(text ,tashkeel ,hinduNumbers);
	}
	
	void Update(){}
}
