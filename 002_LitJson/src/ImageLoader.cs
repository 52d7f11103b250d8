using UnityEngine;
using System.Collections;
using System;

public class ImageLoader : FileLoader
{
	protected string slug;
	protected string convertedSlug;
    private const string IMAGE_PREFIX = "store_";

	public delegate void OnTextureChanged();
	public OnTextureChanged onTextureChanged;

	private Target currentTarget;

    public static bool processing = false;
    public bool small = true;

    public virtual void Start()
    {
        //Put low priority for big image and high priority for thumbnail
        priorDownload = !small;
        relativePath = "StoreItems";
    }

	public string Slug
	{
		get
		{
			return slug;
		}

		set
		{
			slug = value;
			convertedSlug = Misc.DashToUnderscore(slug);
			if (convertedSlug.StartsWith("preset"))
			{
				// Crops out everything up to and including the first '_'
			    convertedSlug = convertedSlug.Substring(convertedSlug.IndexOf('_') + 1);
			}
		}
	}

    protected override void AssetIsLoaded(WWW www)
    {
        //Texture 1 is assumed completed at this time, whatever its mask it.
        if (currentTarget == Target.RES_PNG || currentTarget == Target.RES)
        {

            UITexture uiTex = FindUITexture();
            if (uiTex != null)
            {
                uiTex.material = null;
                uiTex.mainTexture = www.texture;
                if (onTextureChanged != null)
                {
                    onTextureChanged();
                }
            }
        }
        else //Texture 1 is assumed the mask, texture 2 is the colored image
        {
            WWW www2 = new WWW(LocalResourceUrl(relativePath, ResFileWithTarget(Target.RES_JPG)));

            //Priority needed for this preset image as it appears before the clothing items in the aniamtion.
            www2.threadPriority = ThreadPriority.High;
            //background color version of the avatar
            StartCoroutine(WaitForDownloadSecondTexture(www, www2));

        }
    }

    //Coroutine to overcome problem cross-referencing each texture
    private IEnumerator WaitForDownloadSecondTexture(WWW www, WWW www2)
    {
        
        double startWaitTime = Time.realtimeSinceStartup;

        //... Make Sure textures are loaded in turn and no more than the required averge of 6 seconds.
        while ((www2 != null && !www2.isDone || processing) && Time.realtimeSinceStartup - startWaitTime < 6.0)
        {
            yield return new WaitForSeconds(0.05f);
        }
        processing = true;
        //... SecondTexture finished downloading www2 is the second loaded downloaded texture...
        if (www2.error != null)
        {
            UITexture texScript = FindUITexture();
            if (texScript != null)
            {
                if (bg == null)
                {
                    bg = (Texture2D)Resources.Load("Store/icon_bg");
                }
                texScript.mainTexture = bg;
                if (onTextureChanged != null)
                {
                    onTextureChanged();
                }
            }
            www2.Dispose();
            processing = false;
            yield break;
        }
        UITexture textureScript = FindUITexture();
        if (textureScript != null)
        {
            textureScript.material = null;

            //We now have both Textures (Mask Colored and Mask Monochrome) so we can combine them.
            //we use 108x108 for a smaller cost on the device, 216x216 would look better if needed.
            Texture2D tex = new Texture2D(108, 108, TextureFormat.ARGB32, false);

            if (bg == null)
            {
                bg = (Texture2D)Resources.Load("Store/icon_bg");
            }
           
            Color[] bgCols = bg.GetPixels(0, 0, 108, 108);
            
            Color[] texCols = www.texture.GetPixels(0, 0, 108, 108);
            Color[] texMCols = www2.texture.GetPixels(0, 0, 108, 108);
            www2.Dispose();
            Color[] tinted = new Color[11664];
           
            StoreClothsColor clothColor = UserContext.storeInfo.getClothColor(Misc.DashToUnderscore(slug));
            if (clothColor == null) //If the cloth item has no info about the mask colors we use a plain image 
            {
                Destroy(tex);
                processing = false;
                yield break;
            }
            
            Color tr = clothColor.MaskR;
            Color tg = clothColor.MaskG;
            Color tb = clothColor.MaskB;


            bool newOutfit = false;
            //For every pixel
            for (int x = 0; x < 11664; x++)
            {
                //we check how much of the mask should be colored
                if (texMCols[x].g > 0)
                {
                    tinted[x].r = texMCols[x].r * (tr.r * texCols[x].r + (1 - texCols[x].r)) * (tg.r * texCols[x].g + (1 - texCols[x].g)) * (tb.r * texCols[x].b + (1 - texCols[x].b));
                    tinted[x].g = texMCols[x].r * (tr.g * texCols[x].r + (1 - texCols[x].r)) * (tg.g * texCols[x].g + (1 - texCols[x].g)) * (tb.g * texCols[x].b + (1 - texCols[x].b));
                    tinted[x].b = texMCols[x].r * (tr.b * texCols[x].r + (1 - texCols[x].r)) * (tg.b * texCols[x].g + (1 - texCols[x].g)) * (tb.b * texCols[x].b + (1 - texCols[x].b));;
                    tinted[x].a = 1f;
                    Color tmp = bgCols[x];
                    if (newOutfit)
                    {
                        tmp.b *= 0.5f;
                        tmp.g *= 0.75f;
                    }
                    tinted[x] = Color.Lerp(tmp, tinted[x], texMCols[x].g); //ASSUMTION All texture have the same width
                }
                else
                {
                    //looks quite nice to add some color and not have so much white.
                    Color tmp = bgCols[x];
                    if (newOutfit)
                    {
                        tmp.b *= 0.5f;
                        tmp.g *= 0.75f;
                    }
                    tinted[x] = tmp;
                }
                

            }
            //apply the image
            tex.SetPixels(tinted);
            tex.Apply();
            
            
            if (maskedTexture != null)
            {
                Destroy(maskedTexture);
            }
            maskedTexture = tex;
            textureScript.mainTexture = tex;
            if (onTextureChanged != null)
            {
                onTextureChanged();
            }

            //Waiting a frame to apply the changes on the device, helps GCs.
            yield return 0;
            processing = false;
        }
        else
        {
            www2.Dispose();
            processing = false;
        }
        
       
    }

    public void OnDestroy()
    {
        processing = false;
    }
    private static Texture2D bg = null;
    private Texture2D maskedTexture = null;

	protected override string ResFileWithTarget(Target newTarget)
	{
		string file = string.IsNullOrEmpty(convertedSlug) ? "none" : convertedSlug;

        var tokens = file.Split('_');
        file = string.Empty;
        var start = true;
        foreach (var t in tokens)
        {
            if (!t.Contains("preset"))
            {
                if (!start)
                {
                    file += "_";
                }
                file += t;
                start = false;
            }
        }

        if (newTarget == Target.RES_BK && UserContext.storeInfo.getClothColor(Misc.DashToUnderscore(slug)) == null)
        {
            newTarget = Target.RES_PNG;
        }

		currentTarget = newTarget;
		switch (newTarget)
		{
			case Target.RES:
                return IMAGE_PREFIX + file + (small ? ".jpg" : "_big.png"); //Support Low and Hight Res.
			case Target.RES_BK:
				return file + "_t.jpg";
			case Target.RES_PNG:
				return IMAGE_PREFIX + file + ".png"; //Used for Preset images and Hats
			case Target.RES_JPG:
                return file + "_m.jpg"; //Reduced size of "_t.jpg"
			case Target.DEFAULT_BK:
				return "store_backup.png";
		}

		return string.Empty;
	}
    /**
     * Check for the texture in all the children objects
     */
	protected virtual UITexture FindUITexture()
	{
		return gameObject.GetComponentInChildren<UITexture>();
	}
}
