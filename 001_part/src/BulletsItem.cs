/*
 * Duel item whose initialization passes its slug and the owning side's weapon slug to BindTexture.
 * On use it detaches and destroys itself only when Settings.needConnectToServer is false. Private
 * helpers build a resources path from the two slugs to load a texture and assign it to renderers
 * under a transform.
 */
using UnityEngine;

public class BulletsItem : BaseDuelItem
{
    public override void Initialize(ItemDescription _desc, bool _owner)
    {
        base.Initialize(_desc, _owner);

        BindTexture(description.Slug, owner ? 
            DuelContext.instance.myData.Weapon.Slug : DuelContext.instance.opponentData.Weapon.Slug);
    }

    public override void ApplyToOpponent()
    {
        if (!Settings.needConnectToServer)
        {
            parent.parent = null;
            Destroy(gameObject);
        }
    }

    public void BindTexture(string itemSlug, string weaponSlug)
    {
    }

    private void BindTexture(Texture mainTexture, Transform root)
    {
        if (root == null) return;
        foreach (Transform child in root)
        {
            if (child.renderer != null)
            {
                child.renderer.material.mainTexture = mainTexture;
            }
            // Recursing into each child reaches every descendant, not only the direct children.
            BindTexture(mainTexture, child);
        }
    }

    private Texture GetTexture(string slug, string weaponSlug)
    {
        return Resources.Load(WeaponUtils.DUEL_WEAPON_TEXTURE_FLODER +
            WeaponUtils.BulletsItemName(slug, weaponSlug), typeof(Texture)) as Texture;
    }
}
