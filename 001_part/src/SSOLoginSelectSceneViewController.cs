/*
 * Shows the login-later button only when the scene is not forcing a login, using the "forceLogin"
 * bool that data must contain.
 */
using System.Collections;
using UnityEngine;

public class SSOLoginSelectSceneViewController : HNViewController 
{
	public CustomUIButton loginLaterButton;
	public override void LoadData(Hashtable data)
	{
		if ((bool)data["forceLogin"])
		{
			loginLaterButton.gameObject.SetActiveRecursively(false);
		}
		else
		{
			loginLaterButton.gameObject.SetActiveRecursively(true);
		}
	}
}
