/*
 * Lays out one chat row in a telegram list and turns its clicks into Messenger broadcasts. Awake
 * wires every child BoxCollider to OnClickEvent; Init must then be called with a TChat, which
 * stores it, runs Refresh, fills the sender, timestamp and content labels, and then sizes and
 * positions the widgets. Content text goes through InterpretChatContent, which pulls out at most
 * one anchor tag and keeps its href in url, so a click on the content background can broadcast it.
 * Init ends by storing the row's vertical extent in height.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class TelegramCellController : MonoBehaviour
{
	public BoxCollider opponentButtonCollider;

	public Transform opponentButton;
	public UILabel opponentButtonLabel;
	public Transform opponentButtonBg;

	public UILabel timeStampLabel;
	public GameObject readStatusIcon;

	public UILabel contentLabel;
	public UISprite contentBg;

	public UISprite replyButtonBg;

	public Transform shadowSprite;

	[HideInInspector]
	public TChat chat;

	/// <summary>
	/// Set at the end of Init from the shadow's position and scale. It keeps its previous value
	/// when Init returns early on empty or malformed content.
	/// </summary>
	public float height;

	/// <summary>
	/// Href taken by Init from an anchor tag in the content. It stays null when there is no anchor,
	/// and then a click on the content background does nothing.
	/// </summary>
	private string url;
	private static bool testCaseCalled;
	private static readonly string TIME_FORMAT = "h:mmtt";
	private static readonly string DATE_FORMAT = "MMM d";

	private static readonly int OPPONENT_BUTTON_BG_OUTTER_PADDING = 22;
	private static readonly int TIME_STAMP_TO_OPPONENT_BUTTON = 15;
	private static readonly float SHADOW_TO_CONTENT = -0.92f;

	private static readonly int OPPONENT_NAME_MAXIMUM_LENGHT = 10;

	private static readonly string ODD_INDEX_BG_SPRITE_NAME = "compose-bg";
	private static readonly string EVEN_INDEX_BG_SPRITE_NAME = "reply-bg";

	private static readonly string REPLY_APPEND_SPRITE_NAME = "reply-icon";
	private static readonly string REPLY_DEFAULT_SPRITE_NAME = "reply-icon";

	private static readonly int CONTENT_LINE_HEIGHT = 36;
	/// <summary>
	/// Fallback color that InterpretChatRgba returns when the input is empty, is "None", or does
	/// not yield two or four numbers.
	/// </summary>
	private static readonly Color CONTENT_DEFAULT_COLOR = new Color(0.3764706f, 0.22745098f, 0.09019608f, 1f);

	private static readonly string CONTENT_URL_KEY = "url";
	private static readonly string CONTENT_DISPLAY_KEY = "display";

	public void Awake()
	{
		// Runs before Init, so every BoxCollider under the row already routes its clicks to
		// OnClickEvent.
		AddUIEventListener();
	}

	public void Refresh()
	{
		opponentButton.GetComponent<CustomUIButtonColor>().Reset();

		// The unread marker is kept only for received messages not yet read. Once destroyed it is
		// never recreated, so Refresh can only clear it.
		if(chat.Is_send_from_me || chat.Is_read)
		{
			if(readStatusIcon != null)
			{
				Destroy(readStatusIcon);
			}
		}
	}

	public void Init(TChat chat)
	{
		this.chat = chat;
		Refresh();

		string opponentName;
		// Any sender name that begins with the postmaster name is shown as just that name, and its
		// opponent button is made unclickable.
		if(chat.Opponent_name.StartsWith(TelegramListViewController.SENDER_NAME_POSTMASTER))
		{
			opponentName = TelegramListViewController.SENDER_NAME_POSTMASTER;
			opponentButtonCollider.enabled = false;
		}
		else
		{
			opponentName = chat.Opponent_name;
			opponentButtonCollider.enabled = true;
		}
		HNLocalizationUtils.SetUILabelText(opponentButtonLabel, opponentName);

		// Only an exact match removes the reply button, by destroying its background's parent. A
		// longer name that merely starts with the postmaster name keeps it.
		if(chat.Opponent_name == TelegramListViewController.SENDER_NAME_POSTMASTER)
		{
			Destroy(replyButtonBg.transform.parent.gameObject);
		}
		else
		{
			replyButtonBg.spriteName = chat.Is_send_from_me ? REPLY_APPEND_SPRITE_NAME : REPLY_DEFAULT_SPRITE_NAME;
		}

		// The epoch timestamp is converted to UTC and then to the device's local zone. The label
		// puts time first and date second, for example "3:05PM,Jan 9" in an English culture.
		DateTime utcTime = TimeZone.CurrentTimeZone.ToLocalTime(Misc.EpochToUniversalTime(chat.Timestamp));
		string dateString = utcTime.ToString(DATE_FORMAT);
		string timeString = utcTime.ToString(TIME_FORMAT);

		HNLocalizationUtils.SetUILabelText(timeStampLabel, string.Format("{0},{1}", timeString, dateString));

		Dictionary<string, string> contentInterpretedResult = InterpretChatContent(chat.Content);

		// Empty content or a malformed anchor tag yields null, which leaves the content label, the
		// layout and height untouched.
		if(contentInterpretedResult == null)
		{
			return;
		}
			
		HNLocalizationUtils.SetUILabelText(contentLabel, contentInterpretedResult[CONTENT_DISPLAY_KEY]);
		// Linked content is tinted blue to mark it as clickable.
		if(contentInterpretedResult.ContainsKey(CONTENT_URL_KEY))
		{
			url = contentInterpretedResult[CONTENT_URL_KEY];
			contentLabel.color = Color.blue;
		}

		float opponentTextWidth = GameUtils.GetTextSize(opponentButtonLabel).x;

		// The button background grows with the name. A name 100 units wide gives a 122-unit
		// background and a collider 46 units tall, centred at x = 61, so the collider's left edge
		// sits at the button origin.
		float opponentButtonWidth = opponentTextWidth + OPPONENT_BUTTON_BG_OUTTER_PADDING;

		opponentButtonBg.localScale = new Vector3(opponentTextWidth + OPPONENT_BUTTON_BG_OUTTER_PADDING,
			opponentButtonBg.localScale.y, opponentButtonBg.localScale.z);
		BoxCollider opponentButtonBoxCollider = opponentButton.GetComponent<BoxCollider>();
		opponentButtonBoxCollider.center = new Vector3(opponentButtonWidth / 2, 0f, -2f);
		opponentButtonBoxCollider.size = new Vector3(opponentButtonWidth, 46f, 0f);

		Transform timeStampTransform = timeStampLabel.transform;

		// The timestamp starts 15 units right of the background's right edge. The read icon, if it
		// is still present, goes right after the timestamp text.
		timeStampTransform.localPosition = new Vector3(opponentButton.localPosition.x + opponentButtonBg.localScale.x + TIME_STAMP_TO_OPPONENT_BUTTON,
			timeStampTransform.localPosition.y, timeStampTransform.localPosition.z);

		if(readStatusIcon)
		{
			float timeStampTextWidth = GameUtils.GetTextSize(timeStampLabel).x;
			Transform readStatusIconTransform = readStatusIcon.transform;
			readStatusIconTransform.localPosition = new Vector3(timeStampTransform.localPosition.x + timeStampTextWidth,
				readStatusIconTransform.localPosition.y, readStatusIconTransform.localPosition.z);
		}

		// The content background is the text height plus 68, so text 72 units tall gives a
		// 140-unit background.
		float contentTextHeight = GameUtils.GetTextSize(contentLabel).y;
		Transform contentBgTransform = contentBg.transform;
		contentBgTransform.localScale = new Vector3(contentBgTransform.localScale.x, contentTextHeight + 68f, contentBgTransform.localScale.z);

		// The shadow sits just below the background. With a 140-unit background, shadowY = -(140 -
		// 0.92) = -139.08, and height becomes the shadow's Y scale plus 139.08. Rows sent by me
		// place the shadow at x 0 and other rows at x 640.
		float shadowY = - (contentBgTransform.localScale.y + SHADOW_TO_CONTENT);
		float shadowX = chat.Is_send_from_me ? 0 : 640;
		shadowSprite.localPosition = new Vector3(shadowX, shadowY, 0f);
		height = shadowSprite.localScale.y - shadowY;
	}

	private void AddUIEventListener()
	{
		// Every child collider gets the same handler, and OnClickEvent tells them apart by
		// GameObject name.
		BoxCollider[] collders = gameObject.GetComponentsInChildren<BoxCollider>();
		for(int i = 0; i < collders.Length; i++)
		{
			UIEventListener.Get(collders[i].gameObject).onClick = OnClickEvent;
		}
	}

	public void OnClickEvent(GameObject go)
	{
		string goName = go.name;
		// Names "Button - Opponent", "Button - Reply" and "Button - Delete" each select a
		// broadcast. Any other button name is ignored.
		if(goName.StartsWith("Button - "))
		{
			string buttonType = go.name.Replace("Button - ", string.Empty);
			switch(buttonType)
			{
			case "Opponent":
				Messenger.Broadcast<long>(MessengerEventType.TELEGRAM_VIEW_OPP_EVENT, chat.Opponent_id);
				break;
			case "Reply":
				Messenger.Broadcast(MessengerEventType.TELEGRAM_REPLY_EVENT, chat.Opponent_id, chat.Opponent_name);
				break;
			case "Delete":
				Messenger.Broadcast<int>(MessengerEventType.TELEGRAM_DELETE_EVENT, chat.Chat_id);
				break;
			default:
				break;
			}
		}
		else if(goName == "Background - Content")
		{
			// A content click only navigates when Init found a link.
			if(url != null)
			{
				Messenger.Broadcast<string>(MessengerEventType.TELEGRAM_URL_NAV_EVENT, url);
			}
		}
	}

	/// <summary>
	/// Turns a color string into a Color. Two numbers give a grey with alpha, so 0.1 and 0.5 give
	/// (0.1, 0.1, 0.1, 0.5). Four numbers give RGBA in order. Any other count, an empty string or
	/// "None" gives CONTENT_DEFAULT_COLOR.
	/// </summary>
	private static Color InterpretChatRgba(string rgbaStr)
	{
		if(string.IsNullOrEmpty(rgbaStr) || rgbaStr == "None")
		{
			return CONTENT_DEFAULT_COLOR;
		}

		float[] floatArray = GameUtils.ExtractFloatsFromString(rgbaStr);
		switch(floatArray.Length)
		{
		case 2:
			return new Color(floatArray[0], floatArray[0], floatArray[0], floatArray[1]);

		case 4:
			return new Color(floatArray[0], floatArray[1], floatArray[2], floatArray[3]);

		default:
			return CONTENT_DEFAULT_COLOR;
		}
	}

	/// <summary>
	/// Splits content around the first "&lt;a href=\"" into a display string and an optional url.
	/// For "aaaaaa&lt;a href=\"bbbbbbb\"&gt;ccccccccc&lt;/a&gt;ddddddddd", the href starts at index
	/// 15 and ends at the quote-bracket at 22. The result is url "bbbbbbb" and display "aaaaaa" +
	/// "ccccccccc" + "ddddddddd". Content without the tag is returned whole as display, while a tag
	/// missing its href end or "&lt;/a&gt;" returns null.
	/// </summary>
	private static Dictionary<string, string> InterpretChatContent(string originalContent)
	{
		if(String.IsNullOrEmpty(originalContent))
		{
			return null;
		}

		Dictionary<string, string> result = new Dictionary<string, string>();
		StringBuilder resultDisplay = new StringBuilder();

		int urlStartIndex = originalContent.IndexOf("<a href=\"");

		if(urlStartIndex >= 0)
		{
			string leftPart = originalContent.Substring(0, urlStartIndex);
			resultDisplay.Append(leftPart);

			int urlContentStartIndex = urlStartIndex + 9; // "<a href=\"".Length
			if(originalContent.Length <= urlContentStartIndex)
			{
				return null;
			}

			int hrefEndIndex = originalContent.IndexOf("\">", urlContentStartIndex);
			if(hrefEndIndex < 0)
			{
				return null;
			}
			string url = originalContent.Substring(urlContentStartIndex, hrefEndIndex - urlContentStartIndex);

			int urlContentEndIndex = originalContent.IndexOf("</a>");
			if(urlContentEndIndex < 0)
			{
				return null;
			}
			string display = originalContent.Substring(hrefEndIndex + 2, urlContentEndIndex - hrefEndIndex - 2);
			resultDisplay.Append(display);

			// Text after "</a>" is appended only when some remains.
			if(originalContent.Length > urlContentEndIndex + 4) // "</a>".Length
			{
				resultDisplay.Append(originalContent.Substring(urlContentEndIndex + 4));
			}

			result.Add(CONTENT_URL_KEY, url);
			result.Add(CONTENT_DISPLAY_KEY, resultDisplay.ToString());
		}
		else
		{
			result.Add(CONTENT_DISPLAY_KEY, originalContent);
		}

		return result;
	}

	/// <summary>
	/// Logs how InterpretChatContent handles six inputs: a link with text on both sides, a link
	/// alone, plain text, and three truncated tags that each produce the "Invalid input" line.
	/// </summary>
	public static void TestInterpretChatContent()
	{
		HNDebug.Log("------------ InterpretChatContent function test --------- ");

		string originalContent = "aaaaaa<a href=\"bbbbbbb\">ccccccccc</a>ddddddddd";
		ChatContentTestCase(originalContent);

		originalContent = "<a href=\"abcdefgh\"> test test test test              </a>";
		ChatContentTestCase(originalContent);

		originalContent = "some string, some string";
		ChatContentTestCase(originalContent);

		originalContent = "some string <a href=\"";
		ChatContentTestCase(originalContent);

		originalContent = "<a href=\"aaaaaaaaaa\">";
		ChatContentTestCase(originalContent);

		originalContent = "<a href=\"aaaaaaaaaa\">bbbbbbbbbbbb";
		ChatContentTestCase(originalContent);
	}

	private static void ChatContentTestCase(string input)
	{
		string outputFormat = "Input string : \"{0}\"\nOutput, url : \"{1}\", display : \"{2}\"";
		Dictionary<string, string> result = InterpretChatContent(input);
		string url, display;
		if(result != null)
		{
			// Shows an empty url when the result has none.
			url = result.ContainsKey(CONTENT_URL_KEY) ? result[CONTENT_URL_KEY] : string.Empty;
			display = result[CONTENT_DISPLAY_KEY];
			HNDebug.Log(string.Format(outputFormat, input, url, display));
		}
		else
		{
			HNDebug.Log("Invalid input : " + input);
		}
	}

	/// <summary>
	/// Logs the colors parsed from a two-number string and a four-number string.
	/// </summary>
	private static void TestInterpretChatRgba()
	{
		HNDebug.Log("------------ InterpretChatRgba function test --------- ");

		string input = "{0.1f,  0.5f}";
		ChatRgbaTestCase(input);

		input = "{0.1f, 0.2f, 0.3f,  0.5f}";
		ChatRgbaTestCase(input);
	}

	private static void ChatRgbaTestCase(string input)
	{
		HNDebug.Log(InterpretChatRgba(input).ToString());
	}
}
