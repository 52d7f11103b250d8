/*
 * Fills a full-screen comic page from the "pageName" key. It takes the title string id and the
 * sprite name from static tables on ComicFullScreenScene, then sets the label and the sprite at
 * 640 × 960.
 */
using System.Collections;
using UnityEngine;


public class ComicFullScreenViewController : HNViewController
{
	public UILabel comicTitle;
	public UISprite comicPic;
		
	public override void LoadData( Hashtable data )
	{
		string pageName = data["pageName"] as string;
		
		string strComicTitle = string.Empty;	
		HNString hNStr_comicTitle;
		// If the page has no title entry, TryGetValue leaves the default value, which is what
		// HNStrings.Get receives.
		ComicFullScreenScene.comicTitles.TryGetValue( pageName, out hNStr_comicTitle );
		strComicTitle = HNStrings.Get( hNStr_comicTitle );
		
		string strComicPic = ComicFullScreenScene.atlasNames[pageName];
		
		// Returning here leaves both the title and the picture unchanged.
		if( string.IsNullOrEmpty( strComicPic) )
			return;

		HNLocalizationUtils.SetUILabelText( comicTitle, strComicTitle );					
		comicPic.spriteName = strComicPic;		
		comicPic.transform.localScale = new Vector3( 640, 960, 1 );
	}		
}
