/*
 * Receives the Facebook Android plug-in's callbacks: a failed login goes to AppController.DidFBLoginFailed.
 */
using UnityEngine;

public class HNFacebookEventListener : MonoBehaviour
{
	void OnEnable()
	{
		FacebookManager.loginFailedEvent += OnLoginFailed;
	}

	void OnDisable()
	{
		FacebookManager.loginFailedEvent -= OnLoginFailed;
	}

	void OnLoginFailed(string error)
	{
		AppController.instance.DidFBLoginFailed();
	}
}
