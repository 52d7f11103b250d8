/*
 * View for composing a telegram, with a text input, the receiver's name, a send button and a
 * remaining-characters counter. Update enables the send button only when the input holds real text
 * and recomputes the counter every frame. Button clicks become send and back broadcasts that
 * TelegramComposeScene handles, and the scene calls CouldCancelWithoutConfirmation before leaving.
 */
using System;
using UnityEngine;

public class TelegramComposeViewController : HNViewController
{
	public UIInput input;
	public UILabel receiverLabel;

	public BoxCollider sendButtonCollider;

	public UILabel charsCounterLabel;

	private bool hasChanged;

	private static readonly int MAXIMUM_INPUT_CHARACTER_COUNT = 100;
	private static readonly int INPUT_UPPERCASE_FONTSIZE = 28;
	private static readonly int MAXIMUM_NAME_LENGTH = 26;

	public void SetReceiverName(string receiverName)
	{
		HNLocalizationUtils.SetUILabelText(receiverLabel, receiverName);
	}

	public void ResetComposingString()
	{
		input.text = string.Empty;
		input.selected = false;
		// Toggling selection off and then on again re-focuses the cleared input.
		input.selected = true;
	}

	public bool CouldCancelWithoutConfirmation()
	{
		// In the macOS editor, the only check is whether the input still shows the placeholder.
		if(Application.platform == RuntimePlatform.OSXEditor)
		{
			return input.text == HNStrings.Get(HNString.PLACEHOLDER_COMPOSE);
		}

		// Elsewhere, confirmation is needed only after a submit has happened and while the input
		// is not empty.
		if(hasChanged)
		{
			if(string.IsNullOrEmpty(input.text))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		return true;
	}

	protected override void AddUIEventListeners()
	{
		BoxCollider[] buttonColliders = gameObject.GetComponentsInChildren<BoxCollider>();
		for(int i = 0; i < buttonColliders.Length; i++)
		{
			// Colliders whose name contains "Input" are skipped, so tapping the text field never
			// reaches OnClickEvent.
			if(buttonColliders[i].gameObject.name.Contains("Input"))
			{
				continue;
			}
			UIEventListener.Get(buttonColliders[i].gameObject).onClick = OnClickEvent;
		}

		shouldResponse = true;
	}

	public override void OnClickEvent(GameObject go)
	{
		if(!go.name.StartsWith("Button -"))
		{
			return;
		}

		string buttonType = go.name.Replace("Button - ", string.Empty);
		if(buttonType == "Send")
		{
			HNDebug.Log("TelegramComposeViewController.OnClickEvent >> Broadcast TelegramComposeSend");
			// Placeholder or empty text is never sent, and the text is uppercased before the
			// broadcast.
			if(input.text == HNStrings.Get(HNString.PLACEHOLDER_COMPOSE) || input.text.Length == 0)
			{
				return;
			}
			string composedMessage = input.text.ToUpper();
			Messenger.Broadcast<string>(MessengerEventType.TELEGRAM_COMPOSE_SEND, composedMessage);
		}
		else if(buttonType == "Back")
		{
			HNDebug.Log("TelegramComposeViewController.OnClickEvent >> Broadcast TelegramComposeBack");
			Messenger.Broadcast(MessengerEventType.TELEGRAM_COMPOSE_BACK);
		}
	}

	public void OnInputSubmit()
	{
		hasChanged = true;
	}

	public void Update()
	{
		// The counter shows the full 100 while the input is empty. With 30 characters typed, it
		// shows 70.
		if(input.text == HNStrings.Get(HNString.PLACEHOLDER_COMPOSE) || input.text.Length == 0)
		{
			sendButtonCollider.enabled = false;
			HNLocalizationUtils.SetUILabelText(charsCounterLabel, string.Format(HNStrings.Get(HNString.LABEL_COMPOSE_WORD_LIMIT), (MAXIMUM_INPUT_CHARACTER_COUNT)));
			return;
		}

		sendButtonCollider.enabled = true;

		int countedCharacters = input.text.Length;
		int leftCharacter = MAXIMUM_INPUT_CHARACTER_COUNT - countedCharacters;
		HNLocalizationUtils.SetUILabelText(charsCounterLabel, string.Format(HNStrings.Get(HNString.LABEL_COMPOSE_WORD_LIMIT), (leftCharacter)));
	}
}
