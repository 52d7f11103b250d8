/*
 * At start, shows the raw text and its ArabicFixer result, without tashkeel or Hindu digits, in
 * the GUIText.
 */
using UnityEngine;
using ArabicSupport;
public class SetArabicTextExample : MonoBehaviour
{
	
	public string text; // Enter your Arabic text here
	
	void Start(){
		
		gameObject.guiText.text =  "This sentence (wrong display):\n"+ text +"\n\n" +
			"Will appear correctly as:\n" + ArabicFixer.Fix(text,false,false);
	}
	
	void Update(){
		
	}
}
