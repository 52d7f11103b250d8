/*
 * Lays out the purchase screen: a title, the balance and a vertical column of product buttons,
 * followed by the optional free-wampum button and then the back button. LoadData sets the title
 * and balance, and LoadProductsData adds one button per row. Clicks on every collider under the
 * clipping object go to OnClickWithObject, and Update sets the clipping range once the scene
 * camera exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PurchaseSceneViewController : HNViewController {
	/// <summary>
	/// This is the vertical distance between consecutive buttons in the column.
	/// </summary>
	private	const	float	PRODUCT_BUTTON_SPACING	= 151F;
	private	const	float	MY_WAMPUM_X				= 335F;
	private	const	float	MY_WAMPUM_X_OFFSET_FOR_EACH_LETTER	= 15F;

/*
|||||||||||||||||||||
#### Members
||
||*/
	// external references
	public	UILabel		title;
	public	UILabel		wampumNum;
	public	GameObject	freeWampumBtn;
	public	GameObject	backBtn;
	public	GameObject	clippingGo;
/*
||
||||||||||||||||||||||
# HNViewController override
||
||*/
	List<PurchaseProductButtonController>	productsList	= new List<PurchaseProductButtonController>();
	private bool	needResetClippingRange	= true;
	
	public override void Awake() {
		// A hidden free button is skipped by LoadProductsData, which moves the back button up one
		// slot.
		if (!AppController.instance.GetBoolConfig("enableTapjoyOffers")) {
			NGUITools.SetActive(freeWampumBtn, false);
		}
	}
	
	public void Update() {
		// The clipping range is set once, on the first frame that finds a camera tagged
		// "NGUISceneCamera".
		if (needResetClippingRange && GameObject.FindGameObjectWithTag("NGUISceneCamera")) {
			ResetClippingPanelRange();
			needResetClippingRange = false;
		}
	}
	
	static Vector4	DRAGGABLE_CLIPPING_RANGE	= new Vector4(320, -402, 640, 567);
	static Vector4	DRAGGABLE_CLIPPING_RANGE_9_16	= new Vector4(320, -303, 640, 567);
	static Vector3	FIRST_PRODUCT_BUTTON_POS	= new Vector3(320F, -200F, 0F);
	static Vector3	FIRST_PRODUCT_BUTTON_POS_9_16	= new Vector3(320F, -120F, 0F);
	
	public override void LoadData(Hashtable data) {
		if(Convert.ToBoolean(data["outOfWampum"]))
		{
			title.SetText(HNStrings.Get(HNString._89_too_damn_low));
		}
		UpdateMyWampum(data["myWampum"].ToString());
		
		// enable collider
		ResetClickEventHandler();
	}
	
	public	void	LoadProductsData(List<Hashtable> productsData) {
		Vector3	tmpPosition;
		
		Vector3	positionOffset	= FIRST_PRODUCT_BUTTON_POS;
		if (IsScreenRatio_9_16()){
			positionOffset = FIRST_PRODUCT_BUTTON_POS_9_16;
		}
		
		int	i	= 0;
		for (; i < productsData.Count; ++i) {
			Hashtable	oneProduct	= productsData[i];
			
			GameObject	productGo	= NGUITools.AddChild(clippingGo, Resources.Load("NGUI/PurchaseProductButton") as GameObject);
			
			productGo.transform.localPosition	= positionOffset;
			tmpPosition	= productGo.transform.localPosition;
			// Buttons step down from the start position: with the default y of -200, the second
			// button sits at -351 and the seventh at -1106.
			tmpPosition.y	-= PRODUCT_BUTTON_SPACING * i;
			productGo.transform.localPosition	= tmpPosition;
			
			var product	= productGo.GetComponent<PurchaseProductButtonController>();
			product.LoadData(oneProduct);
			productsList.Add(product);
			// Each child's own panel is removed, so it is clipped by the parent panel instead.
			Destroy(productGo.GetComponent<UIPanel>());
		}
		
		if (freeWampumBtn.active) {
			tmpPosition	= freeWampumBtn.transform.localPosition;
			// The free button takes the next slot and the back button the one after. With seven
			// products these are -1257 and -1408.
			tmpPosition.y	= positionOffset.y - PRODUCT_BUTTON_SPACING * i;
			freeWampumBtn.transform.localPosition	= tmpPosition;
			++i;
		}
		
		tmpPosition	= backBtn.transform.localPosition;
		tmpPosition.y	= positionOffset.y - PRODUCT_BUTTON_SPACING * i;
		backBtn.transform.localPosition	= tmpPosition;
		
		clippingGo.GetComponent<UIDraggablePanel>().ResetPosition();
		ResetClickEventHandler();
	}
	
	private	void	ResetClippingPanelRange()
	{
		float	scale	= 1F / Misc.Scale(GameObject.FindGameObjectWithTag("NGUISceneCamera").camera);
		Vector4	triggerRange	= DRAGGABLE_CLIPPING_RANGE;
		if (IsScreenRatio_9_16()){ triggerRange = DRAGGABLE_CLIPPING_RANGE_9_16;}
		triggerRange.y *= scale;
		// Only the y and w of the clip range are scaled, by the inverse of the camera scale.
		triggerRange.w *= scale;
		clippingGo.GetComponent<UIPanel>().clipRange	= triggerRange;
	}
	
	private	void	ResetClickEventHandler(){
		var	children	= clippingGo.GetComponentsInChildren<BoxCollider>();
		foreach (var child in children) {
			// This is called again after buttons are added, so their colliders also get the click
			// handler.
			UIEventListener.Get(child.gameObject).onClick	= this.OnClickWithObject;
		}
	}
	
	public	void	UpdateMyWampum(string num) {
		wampumNum.SetText(num);
		Vector3 tmpVec	= wampumNum.gameObject.transform.parent.localPosition;
		// The label moves left by 15 per character. A five-character string sits at x = 335 - 75 =
		// 260.
		tmpVec.x = MY_WAMPUM_X - num.Length*MY_WAMPUM_X_OFFSET_FOR_EACH_LETTER;
		wampumNum.gameObject.transform.parent.localPosition = tmpVec;
	}
	
	public bool IsScreenRatio_9_16() {
		// This returns true whenever width/height is below 0.5725, so a screen taller than 9:16
		// also counts.
		if ((Screen.width/(float)Screen.height - 0.5625f) < 0.01f){
			return true;
		}
		return false;
	}
}
