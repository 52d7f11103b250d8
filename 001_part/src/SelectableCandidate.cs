/*
 * Fills in one candidate in the selector: its name, quantity and image by slug. Weapons drop their
 * quantity widgets.
 */
using UnityEngine;

public class SelectableCandidate : MonoBehaviour {

	public ImageLoader imageLoader;
	public UILabel nameLabel;
	public GameObject qtyBackground;
	public UILabel qtyLabel;

	public string slug;
	bool weaponOrItem;

	// Use this for initialization
	void Start () {
		// weaponOrItem is set only by SetSlug, so the quantity widgets are removed only when
		// SetSlug runs before Start.
		if (weaponOrItem) {
			if (qtyBackground) { Destroy(qtyBackground); }
			if (qtyLabel) { Destroy(qtyLabel.gameObject); }
			qtyBackground = null;
			qtyLabel = null;
		}
	}

	public void SetSlug(bool _weaponOrItem, string _slug, int _qty)
	{
		weaponOrItem = _weaponOrItem;
		slug = _slug;
		string itemName = weaponOrItem ? WeaponUtils.GetWeaponDisplayNameBySlug(slug)
                                       : ItemUtilsNew.GetDuelItemNameBySlug(slug);
        HNLocalizationUtils.SetUILabelText(nameLabel, itemName);
        // On fixed steps 16 to 23 the quantity shown is one higher. For example, 2 is shown as 3.
        if (TutorialUtils.CurrentFixedStep >= 16 && TutorialUtils.CurrentFixedStep <= 23) { _qty += 1; }
		if (qtyLabel) { HNLocalizationUtils.SetUILabelText(qtyLabel, _qty.ToString()); }
		imageLoader.Slug = slug;
	}
}
