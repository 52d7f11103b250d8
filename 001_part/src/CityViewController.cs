/*
 * Base for city dialogs: on start it grows the first child from near-zero scale and masks the city
 * detail bar; ScaleDestroy shrinks that child to zero, and when the tween ends TweenDestroy
 * unmasks the bar and destroys the dialog.
 */
using System.Collections;
using UnityEngine;

public class CityViewController : HNViewController
{
    

    public virtual void Start ()
    {
                 
        iTween.ScaleFrom(transform.GetChild(0).gameObject, Vector3.one * 0.01f, 0.3f, iTween.EaseType.easeInSine);                       
        CityScene.instance.detBar.Mask(true);           
    }

    public virtual void ScaleDestroy ()
    {
    	GameObject childDialog = transform.GetChild(0).gameObject;
		Hashtable hash = new Hashtable();
	    hash.Add("scale", Vector3.zero);
	    hash.Add("time", 0.3f);
	    hash.Add("oncomplete", "TweenDestroy");
	    hash.Add("oncompletetarget", gameObject);
	    hash.Add("easetype", iTween.EaseType.easeInSine);
	    iTween.ScaleTo (childDialog, hash);
    }

    public void TweenDestroy ()
    {
        // The scene may be gone by the time the tween ends, so unmasking is skipped then.
        if(CityScene.instance != null) {
		    CityScene.instance.detBar.Mask(false);
		}
		HNDebug.Log("BBBBBBBBBBBBBBBBBBBBBBBBBBB");
		Destroy (gameObject);
    }
}
