/*
 * Scene that hosts the compose view, sends a typed message to one opponent over the socket, and
 * then moves on to the telegram list. The view's send and back broadcasts reach HandleSendEvent
 * and HandleBackEvent through AddEventListener. Sending disables the scene until
 * OnChatResponseMessage arrives; that handler either shows the server's dialog and re-enables
 * input, or stores the sent message locally and leaves. opponentId, opponentName and
 * escapedMessage are shared between the send and the response handler, so the response must follow
 * a send for the same opponent. The player is marked busy from Start until OnDestroy.
 */
using System;
using System.Collections;
using UnityEngine;

public class TelegramComposeScene :HNNGUIScene
{
	private int opponentId;
	private string opponentName;
	private string escapedMessage;
	/// <summary>
	/// Set when the list scene is opened on top of this one rather than returned to, so that
	/// SceneDidDisappear pops this scene.
	/// </summary>
	private bool removeAfterDisappear;

	public AudioClip sendTelegramSound;

	private static readonly string TELEGRAM_COMPOSE_PREFAB_PATH = "NGUI/Telegram/ComposePrefab";

	private void Start()
	{
		HNPlayerStateManager.MarkBusy();
	}

	public override void Update()
	{
		if(!Enable){
			return;
		}
		
		// When a remote notification is pending, the input loses focus and the normal back flow
		// runs, which may ask for confirmation first.
		if(!AppController.instance.hasPendingMessage){
			return;
		}

		IDictionary remoteNotification = AppController.instance.remoteNotification;
		
		if(remoteNotification == null){
			return;
		}
		
		TelegramComposeViewController composeVC = viewController as TelegramComposeViewController;
		composeVC.input.selected = false;

		HandleBackEvent();
	}

	private void OnDestroy()
	{
		HNPlayerStateManager.UnmarkBusy();
	}

	public void Refresh(int opponentId, string opponentName)
	{
		// Typed text is kept when the same opponent is shown again and is cleared only when the
		// opponent changes.
		bool isOpponentChange = this.opponentId != opponentId;
		this.opponentId = opponentId;
		this.opponentName = opponentName;
		TelegramComposeViewController composeVC = viewController as TelegramComposeViewController;
		composeVC.SetReceiverName(opponentName);

		if(isOpponentChange)
		{
			composeVC.ResetComposingString();
		}
	}

	public override void SceneDidAppear()
	{
		SocketsManager.instance.RegisterMessageHandler(this);
		TelegramComposeViewController composeVC = viewController as TelegramComposeViewController;
		composeVC.SetReceiverName(opponentName);

		if(HNSceneManager.instance.prevScene.GetType() == typeof(ComicScene))
		{
			HNSceneManager.instance.PopScene(HNSceneManager.instance.prevScene);
		}

		// Gives the input keyboard focus as soon as the scene appears.
		UICamera.selectedObject = composeVC.input.gameObject;

		base.SceneDidAppear();
	}

	public override void SceneDidDisappear()
	{
		base.SceneDidDisappear();

		if(!removeAfterDisappear)
		{
			return;
		}

		// The scene pops itself only when it is the scene directly before the now-current list
		// scene.
		if(HNSceneManager.instance.prevScene == this && HNSceneManager.instance.currentScene.GetType() == typeof(TelegramListScene))
		{
			HNSceneManager.instance.PopScene(this);
		}
	}

	public override void AddEventListener()
	{
		Messenger.MarkAsPermanent(MessengerEventType.TELEGRAM_COMPOSE_SEND);
		Messenger.MarkAsPermanent(MessengerEventType.TELEGRAM_COMPOSE_BACK);

		Messenger.AddListener<string>(MessengerEventType.TELEGRAM_COMPOSE_SEND, HandleSendEvent);
		Messenger.AddListener(MessengerEventType.TELEGRAM_COMPOSE_BACK, HandleBackEvent);
	}

	public override void RemoveEventListener()
	{
		Messenger.RemoveListener<string>(MessengerEventType.TELEGRAM_COMPOSE_SEND, HandleSendEvent);
		Messenger.RemoveListener(MessengerEventType.TELEGRAM_COMPOSE_BACK, HandleBackEvent);
	}

	public void HandleSendEvent(string message)
	{
		HNDebug.Log("TelegramComposeScene.HandleSendEvent : " + message);

		// Input stays disabled while waiting for the reply. OnChatResponseMessage re-enables it
		// only when the reply carries a dialog.
		Enable = false;
		// The unescaped text is kept for OnChatResponseMessage, which stores it as the local copy
		// of the sent chat. The copy sent over the socket is uppercased.
		escapedMessage = Uri.UnescapeDataString(message);
		ChatMessage msg = new ChatMessage();
		msg.Opponent_id = opponentId;
		msg.Desc = escapedMessage.ToUpper();
		SocketsManager.instance.Send(msg);

		AudioController.PlaySoundClip(sendTelegramSound, AppController.instance.gameObject, true);
	}

	public void HandleBackEvent()
	{
		HNDebug.Log("TelegramComposeScene.HandleBackEvent");

		Enable = false;
		TelegramComposeViewController composeVC = viewController as TelegramComposeViewController;

		// Leaving with typed text asks for confirmation first, and the answer arrives in
		// OnCancelConfirmed.
		if(!composeVC.CouldCancelWithoutConfirmation())
		{
			AlertDialogModule.Alert(null, HNStrings.Get(HNString.WARN_CANCEL_COMPOSING),
				HNStrings.Get(HNString.RESPONSE_NO), HNStrings.Get(HNString.RESPONSE_YES), OnCancelConfirmed, null);
		}
		else
		{
			HNSceneManager.instance.PopScene(this);
		}
	}

	public void OnBack()
	{
		HandleBackEvent();
	}

	public void OnCancelConfirmed(string identifier, string inputText, object context)
	{
		// Any identifier other than "No" counts as confirming, and the scene is left.
		if(identifier == "No")
		{
			Enable = true;
		}
		else
		{
			HNSceneManager.instance.PopScene(this);
		}
	}

	public bool OnChatResponseMessage(ChatResponseMessage msg)
	{
		if(msg.Dialog != null)
		{
			AlertDialogModule.Alert(msg.Dialog);
			Enable = true;

			return true;
		}

		// On success, the sent message is recorded locally as read and sent from me, with the
		// server's timestamp and a locally generated id.
		TChat chat = new TChat();
		chat.Chat_id = UserContext.instance.GenerateChatId();
		chat.Opponent_id = opponentId;
		chat.Timestamp = msg.Timestamp;
		chat.Opponent_name = opponentName;
		chat.Content = escapedMessage;
		chat.Is_send_from_me = true;
		chat.Is_read = true;
		UserContext.instance.AddChatMessage(chat);

		GoToTelegramListScene();

		return true;
	}

	public bool OnListChatResponseMessage(ListChatResponseMessage msg)
	{
		// Reply to the ListChatMessage sent from GoToTelegramListScene. The list data is handled
		// first, and then the list scene is opened.
		HNMessageHandler.instance.HandleListChatResponseMessage(msg);

		TelegramListScene.OpenScene(HNSceneManager.SCENE_TRANSITION.ANIMATED, true);

		return true;
	}

	private void GoToTelegramListScene()
	{
		// Returning to an existing list scene just flags it and pops this one. Otherwise the list
		// is opened on top, either directly or after a ListChatMessage round trip when a message
		// is pending, and removeAfterDisappear lets this scene pop itself afterwards.
		HNScene prevScene = HNSceneManager.instance.GetPrevScene();
		
		if(prevScene.GetType() == typeof(TelegramListScene))
		{
			TelegramListScene telegramScene = prevScene as TelegramListScene;
			telegramScene.hasNewSendFromMe = true;
			HNSceneManager.instance.PopScene(this);
		}
		else
		{
			removeAfterDisappear = true;

			if(AppController.instance.hasPendingMessage)
			{
				SocketsManager.instance.Send(new ListChatMessage());
			}
			else
			{
				TelegramListScene.OpenScene(HNSceneManager.SCENE_TRANSITION.ANIMATED, true);
			}
		}
	}

	public static void OpenScene(HNSceneManager.SCENE_TRANSITION transition, long opponentId, string opponentName)
	{
		GameObject prefab = Instantiate(Resources.Load(TELEGRAM_COMPOSE_PREFAB_PATH)) as GameObject;
		prefab.name = "TelegramComposeScene";
		TelegramComposeScene scene = prefab.GetComponent<TelegramComposeScene>();
		// The opponent id is narrowed from long to int.
		scene.opponentId = (int)opponentId;
		scene.opponentName = opponentName;
		HNSceneManager.instance.PushScene(scene, transition);
	}
}
