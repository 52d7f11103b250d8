/*
 * Shows or hides the selector button together with all of its children.
 */
using UnityEngine;

public class OpenSelectorButton : MonoBehaviour {
	public bool weaponOrItem;

	public void Show()
	{
	    gameObject.SetActiveRecursively(true);
	}

	public void Hide()
	{
	    gameObject.SetActiveRecursively(false);
	}
}
