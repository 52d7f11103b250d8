/*
 * Turns an item description into a live duel item. Create picks the owning side's weapon slug, and
 * CreateItemObject derives a prefab name from slug and owner, loads it through a cache and
 * instantiates it. The object is then attached either to the opponent or under a new holder
 * object. Create looks for a BaseDuelItem in the result and initializes it; if none is found, it
 * destroys the object and returns null, as it also does for null descriptions and missing prefabs.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the prefab for the DuelItem and set up the DuelItem with item slug.
/// </summary>
public class ItemUtils
{
    /// <summary>
    /// Maps prefab names to loaded prefabs. Only successful loads are stored, so a missing prefab
    /// is looked up again on every call.
    /// </summary>
    private static Hashtable itemPrefabDatabase = new Hashtable();

    public static BaseDuelItem Create(ItemDescription description, bool owner)
    {
        if (description == null)
        {
            return null;
        }
        // owner true takes the local player's weapon, false the opponent's.
        string weaponSlug = owner ? DuelContext.instance.myData.Weapon.Slug : DuelContext.instance.opponentData.Weapon.Slug;

        GameObject item = CreateItemObject(description.Slug, weaponSlug, owner);
        if (item == null)
        {
            return null;
        }

        BaseDuelItem component = item.GetComponentInChildren<BaseDuelItem>();
        if (component != null)
        {
            component.Initialize(description, owner);
            return component;
        }

        GameObject.Destroy(item);
        HNDebug.Log("Script reference lost on item prefab for : " + description.Slug + " ! Please Check !");

        return null;
    }

    //Get the prefab name for the item
    private static string GetPrefabName(string slug, string weaponSlug, bool owner)
    {
        // Every branch appends a suffix. "lasso_1" with owner gives "lasso_1_prefab" and without
        // gives "lasso_1_playerPrefab", while a non-owner "armor_2" gives "armor_2_oppPrefab".
        string prefabName = slug;

        if (slug.StartsWith("lasso"))
        {
            prefabName += owner ? "_prefab" : "_playerPrefab";
        }
        else if (slug.StartsWith("dynamite"))
        {
            prefabName += "_prefab";
        }
        else if (slug.StartsWith("teeth") || slug.StartsWith("armor"))
        {
            prefabName += owner ? "_prefab" : "_oppPrefab";
        }
        else if(GameUtils.IsBulletsItem(slug))
        {
            prefabName = slug + "_prefab";
        }
        else{
            prefabName += "_prefab";
        }
        HNDebug.Log("[ItemUtils GetPrefabName] prefabName=" + prefabName);

        return prefabName;
    }

    //avoid duplicated Resource.Load()
    private static UnityEngine.Object GetPrefab(string prefabName)
    {
        if (itemPrefabDatabase.ContainsKey(prefabName))
        {
            return itemPrefabDatabase[prefabName] as UnityEngine.Object;
        }
        UnityEngine.Object prefab = Resources.Load("DuelItem/" + prefabName);
        if (prefab != null)
        {
            itemPrefabDatabase.Add(prefabName, prefab);
            return prefab;
        }
        return null;
    }

    public static GameObject CreateItemObject(string slug, string weaponSlug, bool owner)
    {
        HNDebug.Log("CreateItemObject: slug = " + slug + " owner = " + owner.ToString());
        string prefabName = GetPrefabName(slug, weaponSlug, owner);

        UnityEngine.Object prefab = GetPrefab(prefabName);

        if (prefab != null)
        {
            GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;

            // Only these three armor slugs hide the children of "sub" whose names start with
            // "Hole"; other prefabs stay as loaded.
            if (slug == "armor_2" || slug == "armor_3" || slug == "armor_4")
            {
                foreach (Transform child in go.transform.Find("sub"))
                {
                    if (child.name.StartsWith("Hole"))
                    {
                        child.renderer.enabled = false;
                    }
                }
            }

            // A non-owner's teeth or armor goes onto the opponent's transform, using the fixed
            // local pose from its item class. Anything else is wrapped in a new ItemAttach object
            // at the item's world position.
            if (slug.StartsWith("teeth") && !owner)
            {
                go.transform.parent = DuelManager.duelScene.opponent.TransformRef;
                go.transform.localPosition = FalseTeethItem.POSITION;
                go.transform.localEulerAngles = FalseTeethItem.EULER_ANGLES;
                go.transform.localScale = FalseTeethItem.SCALE;
            }
            else if (slug.StartsWith("armor") && !owner)
            {
                go.transform.parent = DuelManager.duelScene.opponent.TransformRef;
                go.transform.localPosition = ArmorItem.POSITION;
                go.transform.localEulerAngles = ArmorItem.EULER_ANGLES;
                go.transform.localScale = ArmorItem.SCALE;
            }
            else
            {
                GameObject itemAttach = new GameObject("ItemAttach");
                itemAttach.transform.position = go.transform.position;
                go.transform.parent = itemAttach.transform;
            }

            return go;
        }


        HNDebug.Log("Prefab not found according to item prefix: " + prefabName);
        return null;
    }
}
