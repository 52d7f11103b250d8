/*
 * Renders one comic page from the Hashtable that ComicScene passes in. Either it moves the
 * description label and swaps the background texture using layout data from ComicPages, or it
 * instantiates the page's prefab under pageAttached. Title and description labels are rewritten
 * only when their text changes, and the previous prefab is destroyed later by a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComicViewController : HNViewController
{
	private const string PAGES_FOLDER = "NGUI/Comic/Pages/";
	
	public UIButton nextButton;
	
	public Transform pageAttached;
	
	public UILabel comicDescription;
	
    public UILabel comicTitle;
	
	public UITexture bgTexture;
	
	private GameObject currentPageSpriteObj;
	
	public override void LoadData(Hashtable data)
	{
		var pageName = data["pageName"] as string;
		
		// A missing or empty name leaves the current page, title and description untouched.
		if (string.IsNullOrEmpty(pageName))
		{
			return;
		}
		
		if (currentPageSpriteObj != null)
		{
			// The old prefab is destroyed later by the coroutine, not in this call.
			StartCoroutine(DestroyToDeletePageSpriteObj(currentPageSpriteObj));
		}
		
        AdjustPosForEnergyHitlistMessagingSteal(pageName);

        UpdateTitleIfNeeded(data["pageTitle"] as string);
		UpdateDescIfNeeded(data["pageDescription"] as string);
	}

    public void AdjustPosForEnergyHitlistMessagingSteal(string pageName)
    {
	    var textPos = ComicPages.GetPageTextPos(pageName);
		
		var textWidth = ComicPages.GetPageTextWidth(pageName);
		
		var textureName = ComicPages.GetPageTextureName(pageName);

		// All three layout values must be present; otherwise the page is a prefab at PAGES_FOLDER
		// plus its name, so "aiming_1" loads "NGUI/Comic/Pages/aiming_1".
		if ((textPos != Vector2.zero) && (textWidth > 0) && !string.IsNullOrEmpty(textureName))
		{
			TransformUtils.SetLocalPositionX(comicDescription.transform, textPos.x);
			TransformUtils.SetLocalPositionY(comicDescription.transform, textPos.y);
			
			comicDescription.lineWidth = textWidth;
			
			var tex = Resources.Load(PAGES_FOLDER + textureName, typeof(Texture)) as Texture;
			bgTexture.mainTexture = tex;
		}
		else 
		{
			var path = PAGES_FOLDER + pageName;
			var objectCached = Resources.Load(path, typeof(UnityEngine.Object));

			if (objectCached == null)
			{
				HNDebug.Log(string.Format("Could not find page \"{0}\" prefab in folder \"{1}\"", pageName, PAGES_FOLDER));
				return;
			}

			currentPageSpriteObj = Instantiate(objectCached) as GameObject;
		
			// delete panel component if exist
			var panel = currentPageSpriteObj.GetComponent<UIPanel>();
			if (panel != null)
			{
				Destroy(panel);
			}
			
			var t = currentPageSpriteObj.transform;
			// Local scale and position are saved before reparenting and reapplied after, so the
			// prefab keeps its authored placement relative to pageAttached.
			var objScale = currentPageSpriteObj.transform.localScale;
			var objPos = currentPageSpriteObj.transform.localPosition;
			
			t.parent = pageAttached;
			t.localPosition = objPos;
			t.localScale = objScale;
		}
    }
	
	private bool NeedsUpdateDesc(string newDesc)
	{
		// A null label or null text skips the update, as does text already equal to the label's.
		return comicDescription != null && newDesc != null && comicDescription.text != newDesc;
	}
	
	private void UpdateDescIfNeeded(string newDesc)
	{
		if (NeedsUpdateDesc(newDesc))
		{
			HNLocalizationUtils.SetUILabelText(comicDescription, newDesc);
		}
	}
	
	private bool NeedsUpdateTitle(string newTitle)
	{
		return comicTitle != null && newTitle != null && comicTitle.text != newTitle;
	}
	
	private void UpdateTitleIfNeeded(string newTitle)
	{
		if (NeedsUpdateTitle(newTitle))
		{
			HNLocalizationUtils.SetUILabelText(comicTitle, newTitle);
		}
	}
	
	private IEnumerator DestroyToDeletePageSpriteObj(GameObject toDeletePageSpriteObj)
	{
		yield return 0;
		yield return new WaitForEndOfFrame();
		
		Destroy(toDeletePageSpriteObj);
	}
}
