/*
 * Turns the Hashtable from BlockMask into widget states. "loading" switches between the wheel and
 * the loading sprite, "textToShow" fills the label, and "activateOkayBtn" shows the OK button. A
 * missing key reads as false or as an empty string. Hide stops the wheel and hides the button.
 */
using UnityEngine;
using System.Collections;

public class BlockMaskViewController : HNViewController
{
	public BlockWheelRotation wheel;
	public UISprite loading;

	public UILabel text;
	
	public UIButton okBtn;
	
	public override void LoadData(Hashtable data)
	{
		if( data == null )
			data = new Hashtable();

		const bool TRUE = true;

		// An absent key gives false. A key that is present must hold a bool, or the cast throws.
		bool loading = data.ContainsKey("loading") && (bool)data["loading"] == TRUE;
		string textToShow = data.ContainsKey("textToShow") && data["textToShow"] != null ? (string)data["textToShow"] : string.Empty;
		bool activateOkayBtn = data.ContainsKey("activateOkayBtn") && (bool)data["activateOkayBtn"] == TRUE;

		// The wheel object is active only when loading is false, and the loading sprite is enabled
		// only when it is true.
		this.wheel.gameObject.active = !loading;
		this.loading.enabled = loading;
		
		//text
		//Note: When both textToShow and activateOkayBtn are true, Okay button's function will be invoked when pressed.
		HNLocalizationUtils.SetUILabelText( text, textToShow );

		HNDebug.Log("activateOkayBtn: " + activateOkayBtn );

		NGUITools.SetActive( okBtn.gameObject, activateOkayBtn );
	}

	public void Hide()
	{
		if( wheel != null && wheel.gameObject.active == true )
			wheel.StopRotate();

		if( okBtn != null )
		{
			NGUITools.SetActive( okBtn.gameObject, false );
		}
	}
}
