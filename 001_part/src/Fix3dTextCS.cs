/*
 * At start, writes the inspector text, shaped by ArabicFixer, into this object's TextMesh once.
 */
using UnityEngine;
using ArabicSupport;
public class Fix3dTextCS : MonoBehaviour
{
	public string text;
	public bool tashkeel = true;
	public bool hinduNumbers = true;
	void Start()
	{
		GetComponent<TextMesh>().text = ArabicFixer.Fix(text ,tashkeel ,hinduNumbers);
	}
	void Update(){}
}
