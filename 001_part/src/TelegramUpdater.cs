/*
 * Looks for new telegrams while the saloon is shown: every POLL_INTERVAL seconds it asks the server
 * for the player's chats (ListChat), and the answer is kept like any list of chats (stored, and
 * marked fetched and unread on the server). One updater lives for the whole game.
 */
using UnityEngine;

public class TelegramUpdater : MonoBehaviour
{
	private const float POLL_INTERVAL = 30f;

	public static TelegramUpdater instance { get; private set; }

	public static void CreateInstance()
	{
		if (instance != null)
		{
			return;
		}
		GameObject go = new GameObject("TelegramUpdater");
		DontDestroyOnLoad(go);
		instance = go.AddComponent<TelegramUpdater>();
	}

	public void StartUpdate()
	{
		SocketsManager.instance.RegisterMessageHandler(this);
		CancelInvoke("RequestChats");
		InvokeRepeating("RequestChats", POLL_INTERVAL, POLL_INTERVAL);
	}

	public void StopUpdate()
	{
		CancelInvoke("RequestChats");
		SocketsManager.instance.UnregisterMessageHandler(this);
	}

	private void RequestChats()
	{
		SocketsManager.instance.Send(new ListChatMessage());
	}

	public bool OnListChatResponseMessage(ListChatResponseMessage msg)
	{
		HNMessageHandler.instance.HandleListChatResponseMessage(msg);
		return true;
	}
}
