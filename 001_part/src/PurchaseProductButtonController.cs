/*
 * Fills one wampum purchase button from a product row. It names the game object, picks the icon
 * and sets the price and amount labels. When the row carries "extraFree", it also splits out the
 * bonus and shows a saving rate.
 */
using System.Collections;
using UnityEngine;

public class PurchaseProductButtonController : HNViewController {
	private	const	string	GAME_OBJECT_PREFIX	= "Product-";
	private	const	string	SPRITE_OBJECT_PREFIX	= "wampum-";
/*
|||||||||||||||||||||
#### Members
||
||*/
	// external reference
	public	UISlicedSprite	icon;
	public	UILabel			wampumNum;
	public	UILabel			dollarNum;
	public	UILabel			savingText;
/*
||
||||||||||||||||||||||
# HNViewController override
||
||*/
	public override void LoadData(Hashtable data) {
		gameObject.name	= GAME_OBJECT_PREFIX + data["wid"].ToString();
		// The icon index is capped at 8, so index 9 also gives "wampum-8".
		icon.spriteName	= SPRITE_OBJECT_PREFIX + Mathf.Min((int)data["index"], 8);
		Debug.Log(data["dollarNum"]);
		dollarNum.SetText(
			string.Format(HNStrings.Get(HNString._41_d), data["dollarNum"].ToString())
		);
		wampumNum.SetText(data["wampumNum"].ToString());
		
		if (data.ContainsKey("extraFree")) {
			int actualWampumNum	= (int)data["wampumNum"];
			int freeWampumNum	= (int)float.Parse(data["extraFree"].ToString());
			int finalWampumNum	= actualWampumNum - freeWampumNum;
			// Example: wampumNum 150 and extraFree 50 give 100 paid, shown as "100" plus a red
			// "+50", and a saving of 50*100/100 = 50.
			int	savingRate		= freeWampumNum * 100 / finalWampumNum;
			wampumNum.SetText(finalWampumNum.ToString() + "[ff0000]+" + freeWampumNum);
			savingText.SetText(string.Format(HNStrings.Get(HNString._42_d), savingRate));
		}
	}
}
