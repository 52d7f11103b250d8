/*
 * Loads store item images from StoreItems, taking the slug from the parent icon's name for small
 * icons.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class StoreItemImageLoader : ImageLoader {
	
	public override void Start () {
		if (small) {
			Slug = Regex.Split(transform.parent.gameObject.name, "Item-")[1];
		}
		priorDownload = !small;
		relativePath = "StoreItems";
	}
	
	protected override UITexture FindUITexture () {
		return transform.Find (small? "ItemImage" : "UpperTable/000-ItemImage").gameObject.GetComponent<UITexture>();
	}
	
}
