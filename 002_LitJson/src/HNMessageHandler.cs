/*
 * Receives decoded server messages, updates client state (UserContext, DuelContext, GangContext,
 * AppController settings) and sends requests back through SocketsManager. Most On... handlers act
 * on their message at once and return true. Player-list and player-state messages are instead
 * queued in messagePool and applied later, one per PopMessageAndAnalyze call, in arrival order.
 * These queued messages carry version numbers, which the Analyze methods compare against cached
 * players so that older data never overwrites newer data. Changes to the online player set are
 * recorded as ids in the saloon add, update and remove lists rather than applied to any view here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HNMessageHandler
{	
	/// <summary>
	/// Lazily created singleton; the getter builds it on first access, and the public constructor
	/// also overwrites it, so constructing another handler directly replaces the shared instance.
	/// </summary>
	private static HNMessageHandler _instance = null;
	public static HNMessageHandler instance{
		get
		{
			if(_instance == null) {
				_instance = new HNMessageHandler() ;
				HNDebug.Log("HNMessageHandler is instantiated");
			}
			
			return _instance;
		}
	}
	
	public HNMessageHandler()
	{
		// Registers this object as the shared instance, which means the most recently constructed
		// handler is the one the instance getter returns.
		_instance = this;
		holsterfaultMsgs = new ArrayList();
	}
	
	/// <summary>
	/// Holster-fault responses accumulate here in arrival order; nothing in this class removes
	/// them.
	/// </summary>
	public ArrayList holsterfaultMsgs;
	
	/// <summary>
	/// FIFO queue of messages whose handling is deferred until PopMessageAndAnalyze;
	/// ClearMessagePool empties it without processing.
	/// </summary>
	private List<Thrift.Protocol.TBase> messagePool = new List<Thrift.Protocol.TBase>();
	
	/// <summary>
	/// Assigned by the steal and item-transaction handlers when a second dialog is involved; this
	/// class only writes it.
	/// </summary>
	private TDialog dialogToShowAfterComic = null;

	
	#region message handlers
	
	public bool OnNoopMessage(NoopMessage msg)
	{
		return true;
	}	
	
	public bool OnDialogMessage(DialogMessage msg)
	{
		// These two slugs are the only case in which this handler returns false, and they are not
		// shown to the player.
		if( msg.Dialog.Slug == "autocomplete_failed_lackofwampum" 
			|| msg.Dialog.Slug == "autocomplete_failed_cannot" 
			)
			return false;
		
		// Duplicate-login dialogs get no buttons on every platform except Android.
		if(msg.Dialog.Slug == AlertDialogModule.DUPLICATE_LOGIN_SLUG && Application.platform != RuntimePlatform.Android) {
			msg.Dialog.Button_layout = TDIALOG_STYLE.NO_BUTTONS;
		}

		// Daily-surprise dialogs are recorded instead of shown, and the method returns before the
		// generic alert.
		if( AlertDialogModule.IsDailySurpriseMessage(msg.Dialog.Slug) )
		{
			AlertDialogModule.RecordDailySurprise(msg.Dialog);
			return true;
		}
		AlertDialogModule.Alert( msg.Dialog );
		
		return true;
	}
	
	public void SendGetServerSettingsMessage()
	{
		GetServerSettingsMessage request = new GetServerSettingsMessage();
		Hashtable clientInfo = new Hashtable();
		clientInfo["openudid"] = string.Empty;
		clientInfo["version"] = Settings.AppVersion;
		clientInfo["conn_type"] = Misc.GetConnectionTypeString();
		clientInfo["device_type"] = SystemInfo.deviceModel;
		clientInfo["language"] = Application.systemLanguage.ToString();
		// The OS type is encoded as 1 for Android and 2 for every other platform, matching the
		// sign-in and sign-up messages.
		clientInfo["os_type"] = (Application.platform == RuntimePlatform.Android) ? 1 : 2;
		
		request.Client_info = MiniJSON.JsonEncode(clientInfo);
		
		SocketsManager.instance.Send(request);
		
	}
	
	/// <summary>
	/// Several steps here read server configs through AppController, so serverConfigs has to be
	/// assigned first; log settings fall back to a 10 period when the key is missing.
	/// </summary>
	public bool OnGetServerSettingsResponseMessage(GetServerSettingsResponseMessage msg)
	{
		HNDebug.Log("=====OnGetServerSettingsResponseMessage====" + msg.Server_settings );	
		
		//update server configulation
		AppController.instance.serverConfigs = MiniJSON.JsonDecode(msg.Server_settings) as Hashtable;
		
		//update log configulation
		LogSystem.ResetLogsConf(AppController.instance.GetIntConfig("logsPeriod", 10),
			MiniJSON.JsonDecode(AppController.instance.GetStringConfig("logsConfigure")) as Hashtable);

		// Initialize SSO Http service's url
		HappyUserServiceConnector.ServerUrlFormat = AppController.instance.GetStringConfig("ssoHttpUrl");
		
		//update ad config, usually for generating a special ad system config
		HNAdsManager.instance.Init();

		// The updater URL has to be stored before BeginResourceUpdate runs, because the update is
		// started directly afterward.
		Settings.ResourceUpdaterUrl = AppController.instance.GetStringConfig("resourceUpdateURL");
	    ResourceManager.BeginResourceUpdate();

		//this must be done when all server cofigs are prepared
		AbTest.CheckConfig(AppController.instance.serverConfigs);

		// kochava init
		bool enableKochava = AppController.instance.GetBoolConfig("enableKochava");
		// Stores the flag as 1 or 0 in PlayerPrefs so it survives to later launches.
		if( enableKochava )
		{
			PlayerPrefs.SetInt("enableKochava", 1);
		}
		else
		{
			PlayerPrefs.SetInt("enableKochava", 0);
		}
		return true;
	}	
	
	/// <summary>
	/// Returns false without sending when the list is empty, when SocketsManager does not exist
	/// (Unity's object truthiness) or when it is not connected; a null list throws on Count.
	/// </summary>
	public bool SendPackedLogs(List<TLog> logs)
	{
		if(logs.Count == 0)
			return false;

		if (!SocketsManager.instance)
		{
			return false;
		}
		else if (!SocketsManager.instance.IsConnected())
		{
			return false;
		}

		LogMessage msg = new LogMessage();
		msg.Logs = logs;

		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		builder.Append("====== Send packed logs ======\n");
		
		foreach (TLog log in logs)
		{
			// Each binary payload is decoded and re-encoded as JSON text only for this debug
			// output; the message itself still carries the original logs.
			builder.Append(log.System + " " + MiniJSON.JsonEncode(MiniJSON.JsonDecodeFromBinary(log.Json_payload)) + "\n");
		}
		
		HNDebug.Log(builder.ToString());
		
		SocketsManager.instance.Send(msg);
		return true;
	}
	
	
	/// <summary>
	/// Builds and sends a sign-in request from the stored session plus device, locale, time-zone
	/// and analytics data; it always returns true because sending is not checked.
	/// </summary>
	public bool SendSSOSignInMessage(string storedAccountSession)
	{
		HNDebug.Log("=====SendSSOSignInMessage=======");
		HNDebug.Log("SignIn with sso session");
		
		// 1 - send out the sign in message
		SSOSignInMessage signInMsg = new SSOSignInMessage();
		signInMsg.Session_id = storedAccountSession;
		signInMsg.Os_ver = HNToolsController.OsVersion;
		signInMsg.Version = Settings.AppVersion; 
		signInMsg.Launch_source = (int)LAUNCH_SOURCE_TYPE.NATIVE;
		signInMsg.Conn_type = Misc.GetConnectionTypeString();
		signInMsg.App_id = Settings.AppId;
		signInMsg.Device_type = SystemInfo.deviceModel;
		signInMsg.Language = UserContext.GetUserLanguage();
		
		//assign time zone
		TimeZone currentTimeZone    = TimeZone.CurrentTimeZone;
		TimeSpan currentTimeZoneTM  = currentTimeZone.GetUtcOffset(DateTime.Now);
		signInMsg.Time_zone_name    = currentTimeZone.StandardName;
		// Offset is the current UTC offset in whole seconds, daylight saving included, e.g. UTC+8
		// gives 28800 and UTC-5 gives -18000.
		signInMsg.Time_zone_offset  = (int)currentTimeZoneTM.TotalSeconds;
		
		signInMsg.Device_id         = HNToolsController.DeviceId;
		signInMsg.Android_id        = HNToolsController.AndroidId;
		signInMsg.Android_telephony_id = HNToolsController.AndroidTelephonyId;
		
	    signInMsg.Json_payload      = MiniJSON.JsonEncodeToBinary(GetAnalyticsPayload());	
		
		// Same encoding as the server-settings request: 1 for Android, 2 otherwise, cast to
		// OS_TYPE.
		signInMsg.Os_type           = (OS_TYPE)((Application.platform == RuntimePlatform.Android) ? 1 : 2);
        signInMsg.Openudid          = HNToolsController.OpenUdid;
        signInMsg.Odin              = HNToolsController.Odin;
        signInMsg.Apple_ads_id      = HNToolsController.AppleAdsId;
        signInMsg.Apple_ads_enable_track = HNToolsController.IsAppleAdsTrackEnabled;
        signInMsg.Mac_address       = HNToolsController.MacAddress;
		
		HNDebug.Log( "sign in message sent" );
		
		SocketsManager.instance.Send( signInMsg );
		
		return true;
	}

	/// <summary>
	/// Fills the same fields as SendSSOSignInMessage, plus the chosen username; the two methods
	/// have to be kept in step when a field is added.
	/// </summary>
	public bool SendSSOSignUpMessage(string storedAccountSession, string username)
	{
		HNDebug.Log("=====SendSSOSignUpMessage=======");
		HNDebug.Log("SignUp with sso session");
		
		// 1 - send out the sign up message
		SSOSignUpMessage signUpMsg = new SSOSignUpMessage();
		signUpMsg.Username = username;
		signUpMsg.Session_id = storedAccountSession;
		signUpMsg.Os_ver = HNToolsController.OsVersion;
		signUpMsg.Version = Settings.AppVersion;
		signUpMsg.Launch_source = (int)LAUNCH_SOURCE_TYPE.NATIVE;
		signUpMsg.Conn_type = Misc.GetConnectionTypeString();
		signUpMsg.App_id = Settings.AppId;
		signUpMsg.Device_type = SystemInfo.deviceModel;
		signUpMsg.Language = UserContext.GetUserLanguage();
		
		//assign time zone
		TimeZone currentTimeZone    = TimeZone.CurrentTimeZone;
		TimeSpan currentTimeZoneTM  = currentTimeZone.GetUtcOffset(DateTime.Now);
		signUpMsg.Time_zone_name    = currentTimeZone.StandardName;
		// Whole seconds from UTC at the moment of sending, e.g. UTC-3 gives -10800.
		signUpMsg.Time_zone_offset  = (int)currentTimeZoneTM.TotalSeconds;
		
		signUpMsg.Device_id         = HNToolsController.DeviceId;
		signUpMsg.Android_id        = HNToolsController.AndroidId;
		signUpMsg.Android_telephony_id = HNToolsController.AndroidTelephonyId;
		
	    signUpMsg.Json_payload      = MiniJSON.JsonEncodeToBinary(GetAnalyticsPayload());	
		
		signUpMsg.Os_type           = (OS_TYPE)((Application.platform == RuntimePlatform.Android) ? 1 : 2);
        signUpMsg.Openudid          = HNToolsController.OpenUdid;
        signUpMsg.Odin              = HNToolsController.Odin;
        signUpMsg.Apple_ads_id      = HNToolsController.AppleAdsId;
        signUpMsg.Apple_ads_enable_track = HNToolsController.IsAppleAdsTrackEnabled;
        signUpMsg.Mac_address       = HNToolsController.MacAddress;
		
		HNDebug.Log( "sign up message sent" );
		
		SocketsManager.instance.Send( signUpMsg );
		
		return true;
	}
	
	//此处不放在Analytics 中是为了复用和减少代码量
	private Hashtable GetAnalyticsPayload()
	{
		Hashtable payload = new Hashtable();
		payload["cpu_type"]         = SystemInfo.processorType;
        payload["processor_count"]  = SystemInfo.processorCount;

        payload["memory_size"]      = SystemInfo.systemMemorySize;

        payload["gpu_name"]         = SystemInfo.graphicsDeviceName;
        payload["gpu_vendor"]       = SystemInfo.graphicsDeviceVendor;
        payload["gpu_id"]           = SystemInfo.graphicsDeviceID;
        payload["gpu_vendor_id"]    = SystemInfo.graphicsDeviceVendorID;
        payload["gpu_memory_size"]  = SystemInfo.graphicsMemorySize;

        payload["graphics_version"] = SystemInfo.graphicsDeviceVersion;

        payload["screen_width"]     = Screen.width;
        payload["screen_height"]    = Screen.height;
        payload["screen_dpi"]       = Screen.dpi;
		payload["can_receive_push"] = HNToolsController.CanReceivePushNotification;

		return payload;
	}

	public void SendSetHNUTutorialFixedStepMessage()
	{
		SetHNUTutorialFixedStepMessage msg = new SetHNUTutorialFixedStepMessage();
		// Sends the step's enum name, not its number, so CurrentFixedStep must map to a defined
		// TUTORIAL_FIXED_STEPS value to produce a meaningful name.
		msg.Hnu_tutorial_fixed_step = ((TutorialUtils.TUTORIAL_FIXED_STEPS)TutorialUtils.CurrentFixedStep).ToString();
		SocketsManager.instance.Send(msg);
	}
	
	public bool OnChallengedMessage(ChallengedMessage msg)
	{
		HNDebug.Log("[HNMessageHandler OnChallengeMessage]");
		//setup the engine
		AppController.instance.PrepareChallenge(msg,false,false);
		return true;
	}

	public bool OnDuelResult2Message(DuelResult2Message msg)
	{
		// The result is cached only while a duel context exists; otherwise only the save-character
		// info is kept.
		if(DuelContext.instance != null)
		{
			DuelContext.instance.cachedDuelResultMessage = msg;
		}
		if(msg.Save_character_info != null)
		{
			UserContext.instance.saveCharacterInfo = msg.Save_character_info;
		}
		return true;
	}
	
	public bool OnBlockPlayerResponseMessage(BlockPlayerResponseMessage msg)
	{
		// Local block sets change only on SUCCESS, so a failed request leaves the cached ids
		// untouched.
		if(msg.Code == GENERIC_CODE.SUCCESS)
		{
			UserContext.instance.blockedIdSet.Add(msg.Blocked_player.Id);
		}
		return true;
	}
	
	public bool OnUnblockPlayerResponseMessage(UnblockPlayerResponseMessage msg)
	{
		if(msg.Code == GENERIC_CODE.SUCCESS)
		{
			UserContext.instance.blockedIdSet.Remove(msg.Player_id);
		}
		return true;
	}
	
	public bool OnShitlistAddPlayerResponseMessage(ShitlistAddPlayerResponseMessage msg)
	{
		// SUCCESS adds the id, FAILED shows the server-supplied title, message and button, and any
		// other code is ignored.
		if(msg.Code == GENERIC_CODE.SUCCESS)
		{
			UserContext.instance.shitlistIdSet.Add(msg.Shitlist_player.Id);
		}
		else if(msg.Code == GENERIC_CODE.FAILED)
		{		
			AlertDialogModule.Alert(msg.Title,
			                        msg.Message,
			                        msg.Button,
			                        null,
			                        null);
		}
		
		return true;
	}
	
	public bool OnShitlistRemovePlayerResponseMessage(ShitlistRemovePlayerResponseMessage msg)
	{
		if(msg.Code == GENERIC_CODE.SUCCESS)
		{
			UserContext.instance.shitlistIdSet.Remove(msg.Player_id);
		}
		return true;
	}

	public bool OnStealMoneyResponseMessage(StealMoneyResponseMessage msg)
	{
		// Zero stolen money and zero opponent money is treated as a failed steal, but only logged;
		// the dialogs below are still shown.
		if(msg.Steal_money == 0 && msg.Opponent_money == 0)
		{
			HNDebug.Log ("Stealing failed!");
		}

		// With a second dialog, that one is shown now and the primary dialog is held in
		// dialogToShowAfterComic; otherwise the primary dialog's text is shown at once with an OK
		// button that calls OnStealWindowClose.
		if( msg.Dialog2 != null )
		{
			AlertDialogModule.Alert( msg.Dialog2 );
			dialogToShowAfterComic = msg.Dialog;  
		}
		else
		{
			AlertDialogModule.Alert(string.Empty,msg.Dialog.Desc,string.Empty,"OK",OnStealWindowClose);
		}

		if( msg.Save_character_info != null )
		{
			UserContext.instance.saveCharacterInfo = msg.Save_character_info;
		}

		return true;
	}

	/// <summary>
	/// Alert callback for the steal result; it acts only when OK is pressed while the tutorial sits
	/// at fixed step 26, showing the collect-reward arrow.
	/// </summary>
	public void OnStealWindowClose(string buttonIdentifier, string inputText, System.Object context)
	{
		//tutorial helper arrow
		if(buttonIdentifier == "OK" && TutorialUtils.CurrentFixedStep == 26)
		{
			TutorialMask.Instance.gameObject.SetActive(true);

			//helper arrow will help us prompt player to collect the reward from this duel
			TutorialMask.Instance.ShowArrow(TutorialMask.ARROW_TYPE.COLLECT_REWARD_BTN, 0.1f);

			// The tutorial click is logged only while the tutorial is unfinished and the step
			// counter is at least 24.
			if (!TutorialUtils.AllStepsFinished 
				&& TutorialUtils.currentFixedStep >= 24)
			{
				LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.BOSS, LogSystem.TUTORIAL_SUBSTAGE.STEAL,
				                           LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.CONFIRM);
			}
		}
	}

	public bool OnHolsterFaultResponseMessage(HolsterFaultResponseMessage msg)
	{
		holsterfaultMsgs.Add(msg);
		return true;
	}
	
	/// <summary>
	/// Player-list messages are queued rather than applied here; PopMessageAndAnalyze applies them
	/// later in order.
	/// </summary>
	public bool OnListPlayersResponseMessage(ListPlayersResponseMessage msg)
	{
		messagePool.Add(msg);
		return true;
	}
	
	public bool OnListPlayersBriefMessage(ListPlayersBriefMessage msg)
	{
		messagePool.Add( msg );
		return true;
	}

	public bool OnListPlayersOfflineMessage(ListPlayersOfflineMessage msg)
	{
		messagePool.Add( msg );
		return true;
	}
	
	public bool OnListGunResponseMessage(ListGunResponseMessage msg)
	{
		UserContext.instance.myGuns = msg.Guns;
		UserContext.instance.secondaryItems = msg.Secondary_items;
		// When no secondary item carries the last-used slug, the slug is cleared and saved; e.g.
		// items ["a","b"] with latestUsedSecondary "c" reset it to null.
		if(UserContext.instance.secondaryItems.Where( i => (i.Slug == UserContext.instance.latestUsedSecondary) ).Count() == 0)
		{
			//the latest used slot item has been used up or deleted from database, reset it to null
			UserContext.instance.latestUsedSecondary = null;
			UserContext.instance.Save();
		}
		return true;
	}
	
	public bool OnListItemResponseMessage(ListItemResponseMessage msg)
	{
		// The dictionary is rebuilt only when marked dirty, so a list received while it is clean
		// is ignored.
		if(!UserContext.instance.itemDictDirty)
		{
			return true;
		}

		Dictionary<string,TItem> dict = new Dictionary<string,TItem>();
		for(int i = 0; i < msg.Items.Count; ++i)
		{
			TItem it = msg.Items[i];
			// Duplicate slugs keep the last item in the list.
			dict[it.Slug] = it;
		}
		UserContext.instance.itemDict = dict;
		UserContext.instance.itemDictDirty = false;
		return true;
	}
	
	public bool OnItemTransactionResponseMessage(ItemTransactionResponseMessage msg)
	{
		// Balances and inventory are updated only on success; the dialog below is shown either
		// way.
		if(msg.Is_success)
		{
			UserContext.instance.me.Money = msg.Balance;
			UserContext.instance.me.Wampum = msg.Wampum;
			
			UserContext.instance.me.Money_in_safe_expire_time = msg.Money_in_safe_expire_time;
			
			if("energy_refill".Equals(msg.Slug))
			{
				// An energy refill sets energy to 10 directly instead of adding to it.
				UserContext.instance.me.Energy = 10;
				UserContext.instance.needsUpdate = true;
			}
			
			//update the itemDict
			TItem thisItem = UserContext.instance.itemDict[msg.Slug];
			
			// Immediately consumed items are used up on purchase, so their owned count is not
			// increased.
			if(thisItem.Consume_type != ITEM_CONSUME_TYPE.IMMEDIATE_CONSUMABLE)
			{
				thisItem.Owned_qty += msg.Qty;
			}
			
			if(msg.Secondary_item != null){	
				
				UserContext.instance.latestUsedSecondary = msg.Secondary_item.Slug;
				UserContext.instance.Save();
				
				bool found = false;
				// An existing secondary entry with the same slug gets the quantity added;
				// otherwise the server's item is appended.
				foreach(TItemDesc itemDesc in UserContext.instance.secondaryItems)
				{
					if(itemDesc.Slug == msg.Slug)
					{
						found = true;
						itemDesc.Qty += msg.Qty;
						break;
					}
				}
				if(!found)
				{
					UserContext.instance.secondaryItems.Add(msg.Secondary_item);
				}
			}
			else if(msg.Gun != null)
			{
				UserContext.instance.myGuns.Add(msg.Gun);
			}
		}
		
		if(msg.Dialog != null)
		{
			// Only the first-time out-of-wampum result sets the flag and holds the dialog; the
			// dialog is still alerted below in every case.
			if(msg.Dialog.Slug == "out-of-wampum" 
				&& msg.Result_code == ITEM_TRANSACTION_CODE.OUT_OF_WAMPUM_FIRST_TIME)
			{
				UserContext.isFirstTimeOutOfWampum = true;
				dialogToShowAfterComic = msg.Dialog;
 			}

			AlertDialogModule.Alert( msg.Dialog );
		}
		
		return true;
	}
	
	public void SendChangeDressingMessage(Hashtable newDressing)
	{
		ChangeDressingMessage msg = new ChangeDressingMessage();
		
		// The local player's dressing is updated before the request is sent, without waiting for a
		// response.
		msg.Dressing = MiniJSON.JsonEncodeToBinary(newDressing);
		UserContext.instance.me.Dressing = msg.Dressing;

		SocketsManager.instance.Send(msg);
	}
	
	public bool OnGetMyInfoResponseMessage(GetMyInfoResponseMessage msg)
	{
		//setup the dressing
		//if there's no dressing or the dressing is invalid,set some default dressing
		Hashtable dressing = null;
		string gender = null;
		string weapon = null;
		
		UserContext.instance.me.Dressing = msg.Player.Dressing;
		
		// A missing or invalid dressing gets a gender-matched default with the rusty revolver, and
		// that default is sent to the server. The gender check below then always passes for it.
		bool isDressingValid = GameUtils.RetrieveAvatarInfo(msg.Player.Dressing, out gender, out weapon, out dressing );
		
		if( !isDressingValid )
		{
			dressing = GameUtils.GetDefaultDressing(msg.Player.Is_female);
			gender = msg.Player.Is_female ? "female" : "male";
			weapon = "rusty-revolver";

			SendChangeDressingMessage(dressing);
		}
		
		//validate the gender(the server will automatically fix this for client)
		if((msg.Player.Is_female && gender == "male")
		   || (!msg.Player.Is_female && gender == "female"))
		{
			HNDebug.Log( "Your dressing does not match your gender" );

			dressing = GameUtils.GetDefaultDressing(msg.Player.Is_female);
			dressing["weapon"] = weapon;
			
			SendChangeDressingMessage(dressing);
		}

		//shit list
		foreach(long shitlistId  in	msg.Shitlist_ids_resp){
			UserContext.instance.shitlistIdSet.Add(shitlistId);
		}
		
		if(msg.Blocked_players_resp.Players != null){
			foreach(TPlayer tPlayer in msg.Blocked_players_resp.Players){
				UserContext.instance.blockedIdSet.Add(tPlayer.Id);
			}
		}

		if (null != msg.List_players_resp)
		{
			// The embedded list replaces the online player set completely, unlike queued list
			// messages, which only merge.
			AnalyzeListPlayerInGetMyInfoMessage(msg.List_players_resp);
		}

		if (msg.List_gun_resp != null)
		{
			// The embedded gun and duration-item lists are passed straight to their own handlers,
			// in that order, so duration guns are merged into the freshly assigned gun list.
			OnListGunResponseMessage(msg.List_gun_resp);
		}
		
		if (msg.Duration_items_resp != null)
		{
			OnListDurationItemsResponseMessage(msg.Duration_items_resp);
		}

		UserContext.instance.countryName = msg.Country_name;

		// Players at or above the no-tutorial level are marked as having finished the tutorial;
		// others resume at the step named by the server.
		if (Settings.needSyncTUTProgressWithServer)
		{
			if (msg.Player.Level >= TutorialUtils.LEVEL_NO_TUTORIAL)
			{
				TutorialUtils.CurrentFixedStep = (int)TutorialUtils.TUTORIAL_FIXED_STEPS.HNU_TUTORIAL_COMPLETED;
			}
			else
			{
				TutorialUtils.SetCurrentFixedStepByName(msg.Hnu_tutorial_fixed_step);
			}
		}

		return true;
	}
	
	/// <summary>
	/// Copies duel configuration and both sides' data into DuelContext.instance, which must exist;
	/// the mine and opponent branches work the same way.
	/// </summary>
	public void SetDuelData(DuelStartMessage msg)
	{
		DuelContext dueldata = DuelContext.instance;
		dueldata.conf = msg.Conf;
		dueldata.myData = msg.My_data;
		dueldata.opponentData = msg.Opponent_data;
		
		if(msg.My_data.Secondary_item != null)
		{
			dueldata.mySecondaryItem = new ItemDescription(msg.My_data.Secondary_item);
		}
		
		if(msg.My_data.Luck_item != null)
		{
			dueldata.myLuckItem = new ItemDescription(msg.My_data.Luck_item);
			if(dueldata.myLuckItem.Name == "GrantHp")
			{
				// Only a luck item named GrantHp sets a grant value; the boxed points attribute
				// must hold a double for this cast to succeed.
				dueldata.myGrantHp = (double)dueldata.myLuckItem.Attributes["points"];
			}
		}
		
		if(msg.Opponent_data.Secondary_item != null)
		{
			dueldata.opponentSecondaryItem = new ItemDescription(msg.Opponent_data.Secondary_item);
		}
		
		if(msg.Opponent_data.Luck_item != null)
		{
			dueldata.opponentLuckItem = new ItemDescription(msg.Opponent_data.Luck_item);
			if(dueldata.opponentLuckItem.Name == "GrantHp")
			{
				dueldata.opponentGrantHp = (double)dueldata.opponentLuckItem.Attributes["points"];
			}
		}
	}
	
	public void SendRegisterPlayerStateMessage(TPlayer opp)
	{
		RegisterPlayerStateMessage msg = new RegisterPlayerStateMessage();
		msg.Player_id = opp.Id;
		msg.State = opp.State;
		msg.In_duel_start_time = opp.In_duel_start_time;
		msg.Away_start_time = opp.Away_start_time;
		msg.Opp_name_in_duel = opp.Opp_name_in_duel;
		SocketsManager.instance.Send(msg);
	}
	
	public bool OnPlayerStateChangeMessage(PlayerStateChangeMessage msg)
	{
		// let the duel screen processes these messages
		if (null != DuelContext.instance)
			return true;
		
		messagePool.Add(msg);
		return true;
	}
	
	public bool OnGetProductsResponseMessage(GetProductsResponseMessage msg)
	{
		HNWampumProductHelper wPH = AppController.instance.wProductHelper;
		return wPH.OnGetProductsResponseMessage(msg);
	}
	public bool OnIABv3FinishTransactionResponseMessage(IABv3FinishTransactionResponseMessage msg)
	{
		HNGoogleIABHelper gIabHelper = AppController.instance.googleIABHelper;
		return gIabHelper.OnIABv3FinishTransactionResponseMessage(msg);
	}

	#endregion

	/// <summary>
	/// Removes and applies the oldest queued message; returns false only when the queue is empty,
	/// so callers can loop until false.
	/// </summary>
	public bool PopMessageAndAnalyze()
	{
		if (messagePool.Count <= 0)
			return false;

		Thrift.Protocol.TBase msg = messagePool[0];
		messagePool.RemoveAt(0);
		AnalyzeMessage(msg);
		return true;
	}

	private void AnalyzeMessage(Thrift.Protocol.TBase msg)
	{
		// Only the four queued message types are handled; anything else would be removed from the
		// pool without effect.
		if (msg is ListPlayersResponseMessage)
		{
			AnalyzeListPlayerResponseMessage((ListPlayersResponseMessage)msg);
		}
		else if (msg is ListPlayersBriefMessage)
		{
			AnalyzeListPlayerBriefMessage((ListPlayersBriefMessage)msg);
		}
		else if (msg is ListPlayersOfflineMessage)
		{
			AnalyzeListPlayersOfflineMessage((ListPlayersOfflineMessage)msg);
		}
		else if (msg is PlayerStateChangeMessage)
		{
			AnalyzePlayerStateChangeMessage((PlayerStateChangeMessage)msg);
		}
	}

	/// <summary>
	/// Incremental merge: players missing from the message are left untouched. A newer version
	/// replaces the cached player and marks it for a saloon update; an unknown id is added and
	/// marked for adding.
	/// </summary>
	private void AnalyzeListPlayerResponseMessage(ListPlayersResponseMessage msg)
	{
		UserContext.instance.lastVersion = msg.Version;
		foreach(TPlayer tPlayer in msg.Players)
		{
			long id = tPlayer.Id;
			if (id == UserContext.instance.me.Id)
			{
				// Only a strictly newer version replaces the local player, e.g. a cached version
				// of 5 with a message version of 6 is replaced, while 6 with 6 is kept.
				if (UserContext.instance.me.Version < msg.Version)
				{
					UserContext.instance.me = new HNPlayer(tPlayer, msg.Version);
					UserContext.instance.needsUpdate = true;
				}
			}
			else if (UserContext.instance.onlinePlayers.ContainsKey(id))
			{
				if (msg.Version > UserContext.instance.onlinePlayers[id].Version)
				{
					UserContext.instance.onlinePlayers[id] = new HNPlayer(tPlayer, msg.Version);
					if (!UserContext.instance.playersNeedUpdateInSaloon.Contains(id))
					{
						UserContext.instance.playersNeedUpdateInSaloon.Add(id);
					}
					// A player that reappears with new data is taken out of the pending removals
					// so it is not dropped afterward.
					UserContext.instance.playersNeedRemoveInSaloon.Remove(id);
				}
			}
			else //not listed
			{
				UserContext.instance.onlinePlayers.Add(id, new HNPlayer(tPlayer, msg.Version));
				if (!UserContext.instance.playersNeedAddInSaloon.Contains(id))
				{
					UserContext.instance.playersNeedAddInSaloon.Add(id);
				}
				UserContext.instance.playersNeedRemoveInSaloon.Remove(id);
			}
		}
	}

	/// <summary>
	/// Full replacement: the message becomes the whole online set. Cached players that are absent
	/// from it are queued for removal, and the local player is never put in the set.
	/// </summary>
	private void AnalyzeListPlayerInGetMyInfoMessage(ListPlayersResponseMessage msg)
	{
		UserContext.instance.lastVersion = msg.Version;
		Dictionary<long, HNPlayer> newOnlinePlayerList = new Dictionary<long, HNPlayer>();
		foreach(TPlayer tPlayer in msg.Players)
		{
			long id = tPlayer.Id;
			if (id == UserContext.instance.me.Id)
			{
				if (UserContext.instance.me.Version < msg.Version)
				{
					UserContext.instance.me = new HNPlayer(tPlayer, msg.Version);
					UserContext.instance.needsUpdate = true;
				}
				continue;
			}

			newOnlinePlayerList.Add(id, new HNPlayer(tPlayer, msg.Version));
			
			if (UserContext.instance.onlinePlayers.ContainsKey(id))
			{
			    if (msg.Version > UserContext.instance.onlinePlayers[id].Version)
				{
    				if (!UserContext.instance.playersNeedUpdateInSaloon.Contains(id))
    				{
    					UserContext.instance.playersNeedUpdateInSaloon.Add(id);
    				}
    				UserContext.instance.playersNeedRemoveInSaloon.Remove(id);
    			}
			}
			else //not listed
			{
				if (!UserContext.instance.playersNeedAddInSaloon.Contains(id))
				{
					UserContext.instance.playersNeedAddInSaloon.Add(id);
				}
				UserContext.instance.playersNeedRemoveInSaloon.Remove(id);
			}
		}
		
		// Runs before the swap below, so it compares the old cached set with the new one.
		foreach (long id in UserContext.instance.onlinePlayers.Keys)
		{
			if (!newOnlinePlayerList.ContainsKey(id))
			{
				UserContext.instance.playersNeedRemoveInSaloon.Add(id);
			}
		}
		
		UserContext.instance.onlinePlayers = newOnlinePlayerList;
	}
	
	/// <summary>
	/// Applies partial fields to players already known, in place, and stamps them with the message
	/// version without comparing it; ids that are unknown are ignored.
	/// </summary>
	private void AnalyzeListPlayerBriefMessage(ListPlayersBriefMessage msg)
	{
		UserContext.instance.lastVersion = msg.Version;
		
		Dictionary<long, HNPlayer> onlinePlayers = UserContext.instance.onlinePlayers;
		foreach(TPlayerBrief tPlayer in msg.Players)
		{
			HNPlayer hnPlayer = null;
			
			if (UserContext.instance.me.Id == tPlayer.Id)
			{
				hnPlayer = UserContext.instance.me;
				UserContext.instance.needsUpdate = true;
			}
			else if(onlinePlayers.ContainsKey(tPlayer.Id))
			{
				hnPlayer = onlinePlayers[tPlayer.Id];
				
				if (!UserContext.instance.playersNeedUpdateInSaloon.Contains(tPlayer.Id))
				{
					UserContext.instance.playersNeedUpdateInSaloon.Add(tPlayer.Id);
				}
			}
			
			if(hnPlayer != null)
			{
				ThriftUtils.LoadThriftDataToObject(ThriftUtils.ThriftData(tPlayer), hnPlayer);
				hnPlayer.Version = msg.Version;
			}
		}
	}

	/// <summary>
	/// Only ids currently online are removed; a pending add for the same id is cancelled so the
	/// saloon does not add and then remove it.
	/// </summary>
	private void AnalyzeListPlayersOfflineMessage(ListPlayersOfflineMessage msg)
	{
		foreach (long id in msg.Player_ids)
		{
			if (UserContext.instance.onlinePlayers.ContainsKey(id))
			{
				if (!UserContext.instance.playersNeedRemoveInSaloon.Contains(id))
				{
					UserContext.instance.playersNeedRemoveInSaloon.Add(id);
				}
				UserContext.instance.playersNeedAddInSaloon.Remove(id);
				UserContext.instance.onlinePlayers.Remove(id);
			}
		}
	}

	//一个人可能通过这个消息被人挑战，也可能通过这个消息被加入到shitlist
	private void AnalyzePlayerStateChangeMessage(PlayerStateChangeMessage msg)
	{
		HNPlayer tOpponent = null;
		if (UserContext.instance.onlinePlayers.TryGetValue(msg.Player_id, out tOpponent))
		{
			// Updates older than the cached version are dropped; an equal version is still
			// applied.
			if (tOpponent.Version > msg.Version)
			{
				//只处理新消息
				return;
			}
			tOpponent.State = msg.State;
			tOpponent.In_duel_start_time = msg.In_duel_start_time;
			tOpponent.Away_start_time = msg.Away_start_time;
			tOpponent.Opp_name_in_duel = msg.Opp_name_in_duel;

			// An offline state removes the player from the online set and queues a saloon removal.
			if (tOpponent.State == PLAYER_STATE.OFFLINE)
			{
				UserContext.instance.playersNeedRemoveInSaloon.Add(msg.Player_id);
				UserContext.instance.playersNeedAddInSaloon.Remove(msg.Player_id);
				UserContext.instance.onlinePlayers.Remove(msg.Player_id);
			}
			else
			{
				if (!UserContext.instance.playersNeedUpdateInSaloon.Contains(msg.Player_id))
				{
					UserContext.instance.playersNeedUpdateInSaloon.Add(msg.Player_id);
				}

				// Any state the server reports as unregistered is echoed back with the player's
				// current fields.
				if (!msg.Is_registered)
				{
					SendRegisterPlayerStateMessage(tOpponent);
				}
			}
		}
	}
	
	public bool OnChallengeFailedMessage(ChallengeFailedMessage msg)
	{
		// The challenged-opponent id is reset to -1 before the server's failure dialog is shown.
		UserContext.instance.challengedOpponentId = -1;
		
		AlertDialogModule.Alert(msg.Dialog);

		return true;
	}

	public bool OnGangCreateOrReviveResponse(int webViewTag, GANG_CREATION_CODE resultCode, string msgDesc, AlertDialogModule.ClickButtonDelegate notEnoughWampumDlgCallback)
	{
        // Success loads the saloon scene; a lack of wampum offers cancel and get-more buttons
        // through the caller's callback; any other code shows a plain failure with OK.
        if (resultCode == GANG_CREATION_CODE.SUCCESS)
        {
			HNSceneManager.instance.LoadLevel("SaloonScene");
        }
        else if (resultCode == GANG_CREATION_CODE.NOT_ENOUGH_WAMPUM)
        {
            AlertDialogModule.Alert(HNStrings.Get(HNString.FAIL),
                msgDesc, HNStrings.Get(HNString.CANCEL), HNStrings.Get(HNString.GET_MORE),
                notEnoughWampumDlgCallback);
        }
        else
        {
			AlertDialogModule.Alert(HNStrings.Get(HNString.FAIL), msgDesc, HNStrings.Get(HNString.OK));
        }
        return true;
	}

	public void OnGangInfoResponseMessage(GangInfoResponseMessage msg)
	{
        // Gang fields are copied only on success; for other codes GangContext keeps its previous
        // values.
        if (msg.Result_code == GANG_INFO_CODE.SUCCESS)
        {
            TGang gang = msg.Gang_data;
			GangContext.Instance.id = gang.Id;
			GangContext.Instance.name = gang.Name;
			GangContext.Instance.tag = gang.Tag;
			GangContext.Instance.motto = gang.Motto;
			GangContext.Instance.goldBars = gang.Gold_bars;
			GangContext.Instance.members = gang.Members;				
        }
	}
	
	public void ClearMessagePool()
	{
		messagePool.Clear();
	}

	public bool OnChangeUsernameResponseMessage(ChangeUsernameResponseMessage msg)
	{
		AlertDialogModule.Alert(msg.Dialog);
		return true;
	}

	/// <summary>
	/// Expired items and guns are computed before ResetWithListDurationItemsResponse runs, so those
	/// comparisons see the state held before this response. The guns remaining after the reset are
	/// then merged into myGuns.
	/// </summary>
	public bool OnListDurationItemsResponseMessage(ListDurationItemsResponseMessage msg)
	{
		List<ExpiredItem> needRemovedItems = UserContext.instance.durationItemsInfo.GetRemovedItemsWithNewDurationItems(msg.Duration_items);
		if(needRemovedItems != null)
		{
			UpdateExpiredDurationItems(needRemovedItems);
		}

		List<Gun> removedGuns = UserContext.instance.durationItemsInfo.GetRemovedGunsWithNewDurationGuns(msg.Duration_guns);
		if(removedGuns != null)
		{
			for(int i = 0; i < removedGuns.Count; i++)
			{
				UserContext.instance.myGuns.Remove(removedGuns[i]);
				UserContext.instance.durationItemsInfo.durationGunsDict.Remove(removedGuns[i].Slug);
			}
		}

		UserContext.instance.durationItemsInfo.ResetWithListDurationItemsResponse(msg);

		AddDurationGunsToMyGuns();
		return true;
	}

	private void UpdateExpiredDurationItems(List<ExpiredItem> needRemovedItems)
	{
		for(int i = 0; i < needRemovedItems.Count; i++)
		{
			ExpiredItem expired = needRemovedItems[i];
			// Expired slugs that are not in itemDict are skipped.
			if(!UserContext.instance.itemDict.ContainsKey(expired.Item_slug))
			{
				continue;
			}
			
			TItem item = UserContext.instance.itemDict[expired.Item_slug];
			item.Owned_qty = 0;
			
			int origLevel = UserContext.instance.durationItemsInfo.GetItemOriginalLevel(item.Slug);
			// A stored original level above 0 is restored and its entry is deleted, so it is
			// restored only once.
			if(origLevel > 0)
			{
				item.Required_level = origLevel;
				UserContext.instance.durationItemsInfo.itemsOriginalLevelDict.Remove(item.Slug);
			}
		}
	}

	private void AddDurationGunsToMyGuns()
	{
		if(UserContext.instance.durationItemsInfo.durationGunsDict.Count == 0)
		{
			return;
		}
		
		// The keys are copied to an array before looping, and each gun is added only when myGuns
		// does not already contain it, so repeated calls do not duplicate guns.
		string[] gunSlugs = new string[UserContext.instance.durationItemsInfo.durationGunsDict.Count];
		UserContext.instance.durationItemsInfo.durationGunsDict.Keys.CopyTo(gunSlugs, 0);
		for(int i = 0; i < gunSlugs.Length; i++)
		{
			if(!UserContext.instance.myGuns.Contains(UserContext.instance.durationItemsInfo.durationGunsDict[gunSlugs[i]]))
			{
				UserContext.instance.myGuns.Add(UserContext.instance.durationItemsInfo.durationGunsDict[gunSlugs[i]]);
			}
		}
	}
	
	public bool OnScheduleLocalNotificationMessage(ScheduleLocalNotificationMessage msg)
	{
		NotificationHandler.ScheduleLocalNotification(msg);
		return true;
	}
	
	public bool OnCancelLocalNotificationMessage(CancelLocalNotificationMessage msg)
	{
		NotificationHandler.CancelLocalNotification(msg.Local_notification_type);
		return true;
	}
	
	/// <summary>
	/// Adds the fetched chats locally and tells the server they are fetched and unread, sending the
	/// local unread count along with them.
	/// </summary>
	public void HandleListChatResponseMessage(ListChatResponseMessage msg)
	{
		List<TChat> msgChats = msg.Chats;
		UserContext.instance.AddChatMessage(msgChats);
		HNDebug.Log("list chat messages: msg.Chats.Count = " + msgChats.Count);
		
		//set state of the messages to fetched and unread
		List<int> chatIds = new List<int>();
		for(int i = 0; i < msgChats.Count; ++i)
		{
			chatIds.Add(msgChats[i].Chat_id);
		}
		
		// No state message is sent for an empty chat list, but the pending-message flag is cleared
		// in every case.
		if(chatIds.Count > 0)
		{
			SetChatsStateMessage newSetChatsStateMessage = new SetChatsStateMessage();
			newSetChatsStateMessage.Chat_ids = chatIds;
			newSetChatsStateMessage.State = CHAT_MESSAGE_STATE.FETCHED_AND_UNREAD;
			newSetChatsStateMessage.Fetched_and_unread_count = UserContext.instance.localUnreadChatMsgCount;
			
			SocketsManager.instance.Send(newSetChatsStateMessage);
		}
		
		AppController.instance.hasPendingMessage = false;
	}
}
