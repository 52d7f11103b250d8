/*
 * Shows the chosen weapon or item as a static model with a name label. Start picks the first slug
 * to show. Display builds the object, strips its behaviour script, moves it under this transform
 * and destroys the wrapper it came in. The weapon displayer and the item displayer depend on each
 * other through ChallengeScene.instance: a new weapon makes the item displayer rebuild a bullets
 * item, because that item's texture depends on the weapon slug.
 */
using UnityEngine;

public class ObjectDisplayer : MonoBehaviour {
	public bool weaponOrItem;
	GameObject currentObject;
	public string currentSlug = null;
	public UILabel nameLabel;
    public Transform backgroundTrans;

	// Use this for initialization
	void Start()
	{
		// The item displayer starts empty except on fixed step 30, where it starts with the last
		// secondary item used.
		string slug = string.Empty;
        if (weaponOrItem)
        {
            if (TutorialUtils.IsWildcat)
            {
                slug = "rusty-revolver";
            }
            else
            {
                if (UserContext.instance.me.DressDict.ContainsKey("weapon"))
                {
                    slug = UserContext.instance.me.DressDict["weapon"].ToString();
                }
                else
                {
                    slug = "rusty-revolver";
                }
            }
        }
		else if (TutorialUtils.CurrentFixedStep == 30)
        {
            // 战斗开始除了bullets的slug，其他时候都应该是null／普通匕首
			slug = UserContext.instance.latestUsedSecondary;
		}
		Display(slug);
	}
    public void ToggleItemForChangedWeapon()
    {
        if (weaponOrItem)
        {
            return;
        }
        // Only bullets items are rebuilt, because their texture is bound to the current weapon
        // slug.
        if (GameUtils.IsBulletsItem(currentSlug))
        {
            Display(currentSlug);
        }
    }
	public void Display(string slug)
	{
        GameObject go = null;
		if (weaponOrItem)
		{
            go = Weapon.CreateWeaponObject(slug);
	        // If the weapon can't be created, the previous slug, label and model are kept.
	        if (!go) { return; }
			currentSlug = slug;
            HNLocalizationUtils.SetUILabelText(nameLabel, WeaponUtils.GetWeaponDisplayNameBySlug(currentSlug));
			if (currentObject)
			{
				Destroy(currentObject);
			}
			currentObject = go;

			// Destory Weapon Script
            Weapon weapon = currentObject.GetComponent<Weapon>();
            if (weapon)
            {
                weapon.gunTexture = WeaponUtils.GetGunTexture(slug);
                WeaponUtils.ConfigMaterial(weapon.gunTexture, WeaponUtils.gunCubeMap, currentObject.transform);
                // The texture is set up first, and then the Weapon script is removed so the model
                // only displays.
                Destroy(weapon);
            }

			// Reparent
			Transform oldParent = currentObject.transform.parent;
			currentObject.transform.parent = transform;
			// The model has been moved out first, so destroying its old parent removes only the
			// wrapper.
			Destroy(oldParent.gameObject);
            ChallengeScene.instance.itemDisplayer.ToggleItemForChangedWeapon();
            
		}
		else
		{
			// The slug is stored before the object is created, so a failed creation still changes
			// currentSlug.
			currentSlug = slug;
			if (string.IsNullOrEmpty(currentSlug))
			{
				if (currentObject)
				{
					Destroy(currentObject);
				}

                HNLocalizationUtils.SetUILabelText(nameLabel, HNStrings.Get(HNString.EMPTY_ITEM_NAME));
			}
			else
			{
				string weaponSlug = ChallengeScene.instance.weaponDisplayer.currentSlug;
                // Item models are built for the currently shown weapon.
                go = ItemUtils.CreateItemObject(slug, weaponSlug, true);
                if (!go) { return; }
                HNLocalizationUtils.SetUILabelText(nameLabel, ItemUtilsNew.GetDuelItemNameBySlug(currentSlug));
                if (currentObject)
                {
                    Destroy(currentObject);
                }
                currentObject = go;

                // Destory BaseDuelItem Script
                BaseDuelItem item = currentObject.GetComponent<BaseDuelItem>();
                if (item)
                {
                    Destroy(item);
                }

                // Reparent
                Transform oldParent = currentObject.transform.parent;
                currentObject.transform.parent = transform;
                Destroy(oldParent.gameObject);
                if (GameUtils.IsBulletsItem(currentSlug))
                {
                    currentObject.GetComponent<BulletsItem>().BindTexture(currentSlug, weaponSlug);
                }
			}
		}
	}
}
