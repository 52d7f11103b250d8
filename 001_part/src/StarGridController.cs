/*
 * Lays out a row of horseshoe sprites for rank points, gold for points earned and empty for the
 * rest, and can then play particles on the last few gold ones. LoadData clears old children,
 * places the sprites 55 units apart and shifts the grid so the row is centred. AnimateRankStar
 * works on the gold list that LoadData built, so it must run after LoadData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class StarGridController : MonoBehaviour
{
    const int xstep = 55;
    public UIAtlas uiAtlas;
    static readonly string PARTICLE_HORSESHOE = "Saloon/MissionBoard/MissionHorseShoe";

    int localXpos;
    static string goldName = "horseshoe_icon_gold";
    static string emptyName = "horseshoe_icon_empty";

    List<GameObject> shoeGold;
    List<ParticleSystem> pslist;
    void Start()
    {
    }

    public void LoadData(Hashtable data)
    {
        ClearChildren();

        int curRankPoint = System.Convert.ToInt32(data["currentrankpoints"]);
        int maxRankPoint = System.Convert.ToInt32(data["maxrankpoints"]);
        localXpos = 0;

        AddHorseShoeGold(curRankPoint);
        // When current exceeds max the count is negative, and then no empty shoes are added.
        AddHorseShoeEmpty(maxRankPoint - curRankPoint);

        CenterGridSelfInBoard();
    }

    void CenterGridSelfInBoard()
    {
        // localXpos ends one step past the last sprite, so (localXpos - 55) / 2 is the row's
        // midpoint. For example, 3 shoes end at 165 and the grid moves to -55, which centres shoes
        // placed at 0, 55 and 110.
        TransformUtils.SetLocalPositionX(this.transform,
                 -System.Convert.ToSingle(localXpos - xstep) / 2);
        gameObject.GetComponent<UIGrid>().repositionNow = true;
    }

    void AddHorseShoeGold(int cnt)
    {
        shoeGold = AddSprite(cnt, goldName);
    }

    void AddHorseShoeEmpty(int cnt)
    {
        AddSprite(cnt, emptyName);
    }

    List<GameObject> AddSprite(int cnt, string spriteName)
    {
        List<GameObject> lgo = new List<GameObject>();
        for (int i = 0; i < cnt; i++)
        {
            GameObject go = CreateSprite(spriteName);
            lgo.Add(go);
            TransformUtils.SetLocalPositionX(go.transform, localXpos);
		    localXpos += xstep;	
        }
        return lgo;
    }

    GameObject CreateSprite(string spriteName) 
    {
        UISprite uiSprite = NGUITools.AddSprite(gameObject,
            this.uiAtlas, spriteName);
	    uiSprite.MakePixelPerfect();

        GameObject go = uiSprite.gameObject;
        go.name = spriteName;
        return go;
    }  

    void ClearChildren()
    {
        shoeGold = new List<GameObject>();
        HNDebug.Log("=========ClearChildren");
        
        List<GameObject> lgo = new List<GameObject>();
        foreach (Transform child in transform)
        {
            lgo.Add(child.gameObject);
        }

        // Unity's Destroy takes effect at the end of the frame, so the old sprites still exist
        // while LoadData adds the new ones.
        lgo.ForEach(child => {
            Destroy(child);
        });
            
        lgo.Clear();
    }

    public void AnimateRankStar(Hashtable data)
    {
        int animateCnt = System.Convert.ToInt32(data["AnimateCnt"]);

        // Asking to animate more shoes than there are gold ones logs a message and plays nothing.
        if (shoeGold.Count < animateCnt)
        {
            HNDebug.Log("wrong logic");
            return;
        }
        pslist = new List<ParticleSystem>();

        // Keeps only the last animateCnt gold shoes, so 5 gold with a count of 2 keeps indices 3
        // and 4. shoeGold itself shrinks, so a later call without a new LoadData sees only these.
        shoeGold.RemoveRange(0, shoeGold.Count - animateCnt);
        
        foreach (GameObject go in shoeGold)
        {
            GameObject bullet = Instantiate(Resources.Load(PARTICLE_HORSESHOE)) as GameObject;
            bullet.transform.parent = go.transform;
            bullet.transform.localPosition = Vector3.zero;
            bullet.transform.localRotation = Quaternion.Euler(0, 180, 0);
            bullet.transform.localScale = Vector3.one;
            pslist.Add(bullet.GetComponent<ParticleSystem>());
        } 
        // The particles start 0.3 seconds later through PlayParticleSystem, which Invoke names by
        // string.
        Invoke("PlayParticleSystem", 0.3f);
    }

    protected void PlayParticleSystem()
    {
        pslist.ForEach(ps => {
            ps.Play();
        });
    }
}
