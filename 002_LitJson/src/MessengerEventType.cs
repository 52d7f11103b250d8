/*
 * Holds the string names used as messenger event types and checks them once for collisions. The
 * static constructor reflects over the public static fields declared here, const included, reads
 * each value and logs an error for any string seen before.
 */
using System.Collections.Generic;
using System.Reflection;

public class MessengerEventType {
	public const string PRODUCTS_EVENT = "ProductsEvent";
	
	public static readonly string UI_EVENT = "UIEvent";
	public static readonly string UI_PRESS_EVENT = "UIPressEvent";
	public static readonly string UI_EVENT_WITH_PARAM = "UIEventWithParam";
	public static readonly string UI_EVENT_WITH_OBJECT = "UIEventWithObject";
	public static readonly string SERVER_CONNECTED_EVENT_TYPE = "ServerConnected";
	
	public static readonly string CHANGE_DRESS_EVENT = "ChangeDressEvent";
	
	public static readonly string SELECT_EVENT = "SelectEvent";
	
	public static readonly string ALL_CATEGORY_GENERATED = "AllCategoryGenerated";
	public static readonly string TELEGRAM_COMPOSE_SEND = "TelegramComposeSend";
	public static readonly string TELEGRAM_COMPOSE_BACK = "TelegramComposeBack";
	public static readonly string TELEGRAM_LIST_BACK_EVENT = "TelegramListBackEvent";
	public static readonly string TELEGRAM_VIEW_OPP_EVENT = "TelegramViewOpponentEvent";
	public static readonly string TELEGRAM_REPLY_EVENT = "TelegramReplyEvent";
	public static readonly string TELEGRAM_DELETE_EVENT = "TelegramDeleteEvent";
	public static readonly string TELEGRAM_URL_NAV_EVENT = "TelegramUrlNavEvent";
	
	public static readonly string DUEL_RESULT_DID_APPEAR = "DuelResultSceneDidAppear";
	
	public static readonly string TUTORIAL_COMPLETE_EVENT = "TutorialComplete";
	
	/// <summary>
	/// Static field initializers run before this body, so the readonly values are set when read.
	/// Reading only the const does not run this constructor, because consts are inlined.
	/// </summary>
	static MessengerEventType()
	{
		HashSet<string> result = new HashSet<string>();
		
		FieldInfo[] fields = typeof(MessengerEventType).GetFields(BindingFlags.Public |
				                                                  BindingFlags.Static |
				                                                  BindingFlags.DeclaredOnly);
		
		foreach (FieldInfo field in fields)
		{
			// HashSet.Add returns false for a repeated string. The cast assumes every public
			// static field here is a string.
			if (!result.Add((string)field.GetValue(null)))
			{
				HNDebug.LogError("Warning, duplicate event: " + (string)field.GetValue(null));
			}
		}
	}
}
