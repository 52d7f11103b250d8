/*
 * Scatters blood sprites across the duel GUI. Open keeps a single manager alive through a static
 * reference. Each AddBloodSprite call places a sprite in a random cell of a
 * bloodLimit-by-bloodLimit screen grid, picks its image from cumulative chances and stores it in a
 * ring buffer of bloodLimit slots. Each sprite's BloodSpatter then fades itself out through two
 * chained tweens and destroys its own object.
 */
using UnityEngine;

public class BloodSpatter : HNViewController
{
    public TweenAlpha anim;

	public void Start()
	{
	    anim = gameObject.GetComponent<TweenAlpha >();
	}

    /// <summary>
    /// Zero duration makes the tween go from 1 to 0.6 as soon as its 1 s delay ends; its finish
    /// callback then calls FadeOut.
    /// </summary>
    public void FadeIn()
    {
        anim.from = 1f;
        anim.to = 0.6f;
        anim.delay = 1f;
        anim.duration = 0;
        anim.eventReceiver = gameObject;
        anim.callWhenFinished = "FadeOut";
        anim.Play(true);
    }

    public void FadeOut()
    {
        anim.from = 0.6f;
        anim.to = 0f;
        anim.delay = 5f;
        anim.duration = 3f;
        anim.eventReceiver = gameObject;
        anim.callWhenFinished = "CompleteFadeOut";
        // Reset rewinds the tween so the new from/to values play from the start, after 5 s and
        // over 3 s.
        anim.Reset();
        anim.Play(true);
    }

    public void CompleteFadeOut()
    {
        Destroy(gameObject);
        anim = null;
    }
}

public class BloodSpatterManager : HNBaseBehaviour
{
    public static GameObject go;
    public GameObject spatterPrefab;
    public float[] bloodFrameChances;
    public int bloodLimit = 8;

    private UISprite[] bloodArr;
    private int currentBloodIndex;
    private Camera guiCamera;

    public void Start()
    {
        CacheReferences();
        bloodArr = new UISprite[bloodLimit];
        currentBloodIndex = 0;
        guiCamera = DuelManager.duelScene.gui.CameraRef;

        // This extra sprite sits at the screen origin with zero scale, so it isn't seen; it is
        // kept out of bloodArr, so End leaves it alone.
        GameObject preloaded = Instantiate(spatterPrefab) as GameObject;
        preloaded.transform.parent = transform;
        preloaded.transform.position = guiCamera.ScreenToWorldPoint(Vector3.zero);
        UISprite sprite = preloaded.GetComponent<UISprite>();
        sprite.gameObject.transform.localScale = Vector3.zero;
    }

    public void OnDestroy()
    {
        spatterPrefab = null;
        guiCamera = null;
        bloodArr = null;
    }

    public override void End()
    {
        for (int i = 0; i < bloodLimit; i++)
        {
            if (bloodArr[i])
            {
                Destroy(bloodArr[i].gameObject);
            }
        }
        base.End();
    }

    public void AddBloodSprite()
    {
        if (bloodArr == null) return;

        // A full ring reuses its oldest slot, destroying that slot's sprite first.
        if (bloodArr[currentBloodIndex] != null)
        {
            Destroy(bloodArr[currentBloodIndex].gameObject);
            bloodArr[currentBloodIndex] = null;
        }

        float screenWidth = Screen.width;
        float screenHeight = Screen.height;
        float cellWidth = screenWidth / bloodLimit;
        float cellHeight = screenHeight / bloodLimit;
        // With a 1024x768 screen and bloodLimit 8, cells are 128x96; column 3 centres at x 448,
        // and jitter of up to ±64 keeps x within that cell.
        float jitterX = Random.Range(-cellWidth / 2f, cellWidth / 2f);
        float jitterY = Random.Range(-cellHeight / 2f, cellHeight / 2f);
        int column = Random.Range(0, bloodLimit);
        int row = Random.Range(0, bloodLimit);
        float x = column * cellWidth + cellWidth / 2f + jitterX;
        float y = row * cellHeight + cellHeight / 2f + jitterY;

        GameObject spatter = Instantiate(spatterPrefab) as GameObject;
        spatter.transform.parent = transform;
        spatter.transform.position = guiCamera.ScreenToWorldPoint(new Vector3(x, y, 0f));
        UISprite sprite = spatter.GetComponent<UISprite>();
        sprite.spriteName = "blood-" + ChooseBloodImage();
        sprite.MakePixelPerfect();
        spatter.GetComponent<BloodSpatter>().FadeIn();

        bloodArr[currentBloodIndex++] = sprite;
        // With bloodLimit 8, the ninth call wraps back to slot 0.
        currentBloodIndex = currentBloodIndex % bloodLimit;
    }

    private int ChooseBloodImage()
    {
        // Entries act as cumulative thresholds and the result is 1-based: with {0.5, 0.8, 1.0}, a
        // value of 0.6 returns 2; if no entry exceeds the value, Length is returned.
        float chance = Random.value;
        for (int i = 0; i < bloodFrameChances.Length; i++)
        {
            if (chance < bloodFrameChances[i])
            {
                return i + 1;
            }
        }
        return bloodFrameChances.Length;
    }

    public static BloodSpatterManager Open()
    {
        if (go != null)
        {
            Destroy(go);
        }
        go = Instantiate(Resources.Load("Duel/BloodSpatterManager")) as GameObject;
        return go.GetComponent<BloodSpatterManager>();
    }
}
