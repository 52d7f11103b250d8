/*
 * Static weapon helpers: a table of allowed weapon state transitions, slug and type to name
 * mapping, bullet kinds, and texture loading and binding from Resources. ConfigMaterial and
 * BindBulletTexture walk a transform tree with matching name filters, so gun parts and bullet
 * parts get separate textures; BulletsItemName and BulletsItemPrefix build the resource name that
 * GetBulletsTextureForItem loads.
 */
using UnityEngine;
using System.Collections;
using System;

public class WeaponUtils
{
    public delegate bool StateTranstionCallback();
    public static string DUEL_WEAPON_RESOURCES_FLODER = "DuelWeapon/";
    public static string DUEL_WEAPON_TEXTURE_FLODER = "DuelWeapon/Textures/";

    /// <summary>
    /// Maps each state to a table whose keys are the states it may move to; every value is null, so
    /// no callback is attached. Example cycles: AIMING to AIMING_TO_RELOAD to RELOAD to
    /// RELOAD_TO_AIMING to AIMING, and AIMING to HOLD to RIFLE_FIRING to AIMING.
    /// </summary>
    public static Hashtable GetDefaultStateTransitions()
    {
        Hashtable stateMachine = new Hashtable();

        Hashtable startState1 = new Hashtable();
        startState1.Add(WeaponState.FIRING, null);
        startState1.Add(WeaponState.AIMING_TO_RELOAD, null);
        startState1.Add(WeaponState.HOLD, null);
        stateMachine.Add(WeaponState.AIMING, startState1);

        Hashtable startState2 = new Hashtable();
        startState2.Add(WeaponState.RELOAD_ANIMATING, null);
        startState2.Add(WeaponState.RELOAD_TO_AIMING, null);
        stateMachine.Add(WeaponState.RELOAD, startState2);

        Hashtable startState3 = new Hashtable();
        startState3.Add(WeaponState.RELOAD, null);
        stateMachine.Add(WeaponState.AIMING_TO_RELOAD, startState3);

        Hashtable startState4 = new Hashtable();
        startState4.Add(WeaponState.RELOAD, null);
        stateMachine.Add(WeaponState.RELOAD_ANIMATING, startState4);

        Hashtable startState5 = new Hashtable();
        startState5.Add(WeaponState.AIMING, null);
        stateMachine.Add(WeaponState.RELOAD_TO_AIMING, startState5);

        Hashtable startState6 = new Hashtable();
        startState6.Add(WeaponState.AIMING, null);
        stateMachine.Add(WeaponState.FIRING, startState6);

        Hashtable startState7 = new Hashtable();
        startState7.Add(WeaponState.AIMING, null);
        stateMachine.Add(WeaponState.RIFLE_FIRING, startState7);

        Hashtable startState8 = new Hashtable();
        startState8.Add(WeaponState.RIFLE_FIRING, null);
        stateMachine.Add(WeaponState.HOLD, startState8);

        return stateMachine;
    }

    public static string GetWeaponNameBySlug(string weaponSlug)
    {
        string name;
        // "uzi-revolver" is checked before "revolver" because it also contains "revolver"; a slug
        // containing both "rifle" and "scope" gets "Rifle", and an unmatched slug falls back to
        // "Revolver".
        if (weaponSlug.Contains("uzi-revolver"))
        {
            name = "Uzi";
        }
        else if (weaponSlug.Contains("revolver"))
        {
            name = "Revolver";
        }
        else if (weaponSlug.Contains("shotgun"))
        {
            name = "Shotgun";
        }
        else if (weaponSlug.Contains("rifle"))
        {
            name = "Rifle";
        }
        else if (weaponSlug.Contains("scope"))
        {
            name = "Scope";
        }
        else
        {
            name = "Revolver";
        }

        return name;
    }

    public static string GetWeaponDisplayNameBySlug(string weaponSlug)
    {
        return UserContext.storeInfo.GetItemTitleBySlug(weaponSlug);
    }

    public static string GetWeaponNameByType(WEAPON_TYPE weaponType)
    {
        string name;
        switch (weaponType)
        {
            case WEAPON_TYPE.REVOLVER:
                name = "Revolver";
                break;
            case WEAPON_TYPE.SHOTGUN:
                name = "Shotgun";
                break;
            case WEAPON_TYPE.RIFLE:
                name = "Rifle";
                break;
            case WEAPON_TYPE.SCOPE:
                name = "Scope";
                break;
            default:
                name = "Revolver";
                break;
        }

        return name;
    }

    /// <summary>
    /// Only shotguns use a distinct bullet type; every other weapon type gets "Normal".
    /// </summary>
    public static string GetBulletType(WEAPON_TYPE weaponType)
    {
        string typeString;
        switch (weaponType)
        {
            case WEAPON_TYPE.SHOTGUN:
                typeString = "Shotgun";
                break;
            default:
                typeString = "Normal";
                break;
        }
        return typeString;
    }

    public static Texture GetGunTexture(string slug)
    {
        string gunTexturePath = DUEL_WEAPON_TEXTURE_FLODER + slug;
        // Returns null when no texture exists at that path.
        Texture gunTexture = Resources.Load(gunTexturePath, typeof(Texture)) as Texture;
        return gunTexture;
    }

    private const string GUN_CUBMAP_PATH = "Toon Shading/Sources/Textures/toony_gun";

    /// <summary>
    /// Loaded once, when the class is first used, and shared by every bullet BindBulletTexture
    /// binds.
    /// </summary>
    public static Cubemap gunCubeMap = LoadGunCubeMap();

    public static Cubemap LoadGunCubeMap()
    {
        return Resources.Load(GUN_CUBMAP_PATH, typeof(Cubemap)) as Cubemap;
    }

    /// <summary>
    /// Recurses through every descendant of root, but not root itself, and textures each renderer
    /// not named as a bullet or shell. A null texture argument leaves that material property as it
    /// was.
    /// </summary>
    public static void ConfigMaterial(Texture mainTexture, Cubemap toonMap, Transform root)
    {
        if (root == null)
        {
            return;
        }
        foreach (Transform child in root)
        {
            if (child.renderer != null &&
                !child.name.ToLower().Contains("bullet") && child.name.ToLower() != "shotgun_shell_left" && child.name.ToLower() != "shotgun_shell_right"
                && child.name.ToLower() != "rifke_bullet")
            {
                if (mainTexture != null)
                {
                    // Unity's renderer.material returns that renderer's own material instance, so
                    // other objects sharing the material are not changed.
                    child.renderer.material.mainTexture = mainTexture;
                }
                if (toonMap != null)
                {
                    child.renderer.material.SetTexture("_ToonShade", toonMap);
                }
            }
            // Recursion continues below excluded children too, so their descendants are still
            // checked.
            ConfigMaterial(mainTexture, toonMap, child);
        }
    }

    /// <summary>
    /// Returns null when the item is not a bullets item, without touching Resources.
    /// </summary>
    public static Texture GetBulletsTextureForItem(string weaponSlug, string itemSlug)
    {
        string bulletsItemName = BulletsItemName(itemSlug, weaponSlug);
        if (String.IsNullOrEmpty(bulletsItemName))
            return null;
        return Resources.Load(DUEL_WEAPON_TEXTURE_FLODER + bulletsItemName, typeof(Texture)) as Texture;
    }

    /// <summary>
    /// The complement of ConfigMaterial's filter: only renderers named as bullets or shells are
    /// changed, and mainTexture is assigned even when null.
    /// </summary>
    public static void BindBulletTexture(Texture mainTexture, Transform root)
    {
        if (root == null)
        {
            return;
        }
        foreach (Transform child in root)
        {

            if (child.renderer != null &&
                (child.name.ToLower().Contains("bullet") || child.name.ToLower() == "shotgun_shell_left" || child.name.ToLower() == "shotgun_shell_right"))
            {
                child.renderer.material.mainTexture = mainTexture;
                child.renderer.material.SetTexture("_ToonShade", gunCubeMap);
            }
            BindBulletTexture(mainTexture, child);
        }
    }

    /// <summary>
    /// Example: if "uzi-revolver" is the weapon and the item is accepted as bullets, the prefix is
    /// "revolver_" and the result is that prefix plus the item slug.
    /// </summary>
    public static string BulletsItemName(string itemSlug, string weaponSlug)
    {
        if (String.IsNullOrEmpty(itemSlug))
            return null;
        if (!GameUtils.IsBulletsItem(itemSlug))
            return null;
        return BulletsItemPrefix(weaponSlug) + itemSlug;
    }

    public static string BulletsItemPrefix(string weaponSlug)
    {
        // Takes the part after the last hyphen, or the whole slug when there is no hyphen; scope
        // weapons share the rifle prefix, so "x-scope" gives "rifle_".
        var weaponSplits = weaponSlug.Split('-');
        string weaponType = weaponSplits[weaponSplits.Length - 1];
        if (weaponType == "scope")
        {
            weaponType = "rifle";
        }
        return weaponType + "_";
    }
}
