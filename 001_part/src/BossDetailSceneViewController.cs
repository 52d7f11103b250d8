/*
 * View for the boss detail scene. It shows the name passed under the "name" key, toggles the
 * challenge button, and routes clicks and presses on colliders to the controller's handlers.
 */
using UnityEngine;
using System.Collections;

public class BossDetailSceneViewController : HNViewController
{
	public UILabel nameLabel;
	public CustomUIButton challengeButton;

	public override void LoadData(Hashtable data)
	{
		HNLocalizationUtils.SetUILabelText(nameLabel, data["name"].ToString());
	}
	
	public void EnableChallenge(bool enabled)
	{
		this.challengeButton.isEnabled = enabled;
		// The button colour is repainted only when the button is being enabled.
		if (enabled == true)
		{
			this.challengeButton.UpdateColor(true, true);
		}
	}

	protected override void AddUIEventListenerForCollider(BoxCollider collider)
	{
		UIEventListener.Get(collider.gameObject).onClick = this.OnClickWithObject;
		UIEventListener.Get(collider.gameObject).onPress = this.OnPressEvent;
	}
}
