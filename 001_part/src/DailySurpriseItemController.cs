/*
 * Row widget for one day of the daily surprise list: it points the ImageLoaders at item slugs, and
 * for a lucky-draw row ShowAnim reveals the item group, plays the draw animation and hides the
 * background 0.3 seconds later.
 */
using UnityEngine;

public class DailySurpriseItemController : HNViewController
{
	public UILabel dayNo;
	public UILabel dayLabel;
	public GameObject award;
	public GameObject lucyDraw;
	public UISprite oddBg;
	
	public GameObject item1Image;
	public GameObject item2Image;
	public GameObject lucyDrawItemImage;
	
	public GameObject lucyDrawItemsGroup;
	public GameObject lucyDrawBg;
	
	
	public void SetItemSlug(string item1Slug, string item2Slug)
	{
		item1Image.GetComponent<ImageLoader> ().Slug = item1Slug;
		item2Image.GetComponent<ImageLoader> ().Slug = item2Slug;
	}
	
	public void InitImages(string itemSlug)
	{
		lucyDrawItemImage.GetComponent<ImageLoader> ().Slug = itemSlug;
	}
	
	public void ShowAnim()
	{
		// The item group is made visible before the animation starts, so the revealed item shows
		// while the draw plays.
		NGUITools.SetActive(lucyDrawItemsGroup.gameObject, true);
		
		// Deferred so the background stays on screen for the first 0.3 seconds of the animation.
		Invoke ("HideUI", .3f);
		
		lucyDraw.GetComponent<Animation> ().Play ();
	}
	
	private void HideUI()
	{
		NGUITools.SetActive(lucyDrawBg.gameObject, false);
	}
	
}
