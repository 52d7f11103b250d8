// The host's part: the one choice a new player makes on the way to the lobby, played for the player when no play is
// given. At the login choice (SSOLoginSelectScene on top and taking input) the player taps Later: the UI event that
// button sends. The game then opens an anonymous account session and signs the new player up.
using UnityEngine;

public static class NewPlayer
{
	// Called after each frame.
	public static void Step()
	{
		SSOLoginSelectScene choice = HNSceneManager.instance != null ? HNSceneManager.instance.currentScene as SSOLoginSelectScene : null;
		if (choice != null && choice.Enable)
		{
			Debug.Log("[Player] login choice: Later");
			Messenger.Broadcast<string>(MessengerEventType.UI_EVENT, "LoginLater");
		}
	}
}
