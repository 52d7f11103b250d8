/*
 * Keeps the logged-in player's session state in memory and mirrors part of it to PlayerPrefs: the
 * account session, chat log, control and sound settings, server list and cached version per asset
 * bundle. Constructing a UserContext makes it the static instance, then Load reads the stored
 * values; Save writes them back and flushes. Chat messages go through AddChatMessage, which
 * deduplicates by chat id, sorts by timestamp, trims to a configured maximum, recounts unread
 * messages and saves. The asset bundle version table is static: the static constructor loads it
 * once, and an instance's Save persists it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class UserContext
{
	public const string SERVER_LIST_JSON_KEY = "SERVER_LIST_JSON";
	public const string SERVER_LIST_EXPIRE_TIME_KEY = "SERVER_LIST_EXPIRES";
	
	public const string USER_ACTIVITY_LOG_KEY = "USER_ACTIVITY_LOG";
    /// <summary>
    /// This is a per-player prefix. The player's Id is appended to it, so each account keeps its
    /// own stored chat log.
    /// </summary>
    public const string USER_CHAT_LOG_KEY = "USER_CHAT_LOG_";
    public const string USER_HAS_SEND_TELEGRAM_KEY = "USER_HAS_SEND_TELEGRAM_KEY_";
	public const string FLIP_HORIZONTAL_CONTROL_SETTING = "FLIP_HORIZONTAL_CONTROL_SETTING";
	public const string FLIP_VERTICAL_CONTROL_SETTING = "FLIP_VERTICAL_CONTROL_SETTING";
	public const string SOUND_EFFECTS_VALUE_SETTING = "SOUND_EFFECTS_VALUE_SETTING";
	public const string SOUND_AMBIENT_SOUNDS_VALUE_SETTING = "SOUND_AMBIENT_SOUNDS_VALUE_SETTING";
	public const string ASSET_BUNDLE_CACHED_VERSION = "ASSET_BUNDLE_CACHED_VERSION";
	public const string LATEST_USED_SECONDARY = "LATEST_USED_SECONDARY";
	
	public const string AIMING_METHOD_KEY = "AIMING_METHOD";
	
	public const string ACCOUNT_SESSION_ID = "ACCOUNT_SESSION_ID";
	public const string ACCOUNT_SESSION_IS_ANON = "ACCOUNT_SESSION_IS_ANON";
	public const string USER_LANGUAGE_KEY = "SSO_USER_LANGUAGE";
	public const string FB_APP_REQUIRED_PERMS_KEY = "FB_APP_REQUIRED_PERMS";
	public const string FB_EMAIL_KEY = "FB_EMAIL";
	public const string NORMAL_EMAIL_KEY = "NORMAL_EMAIL";
	public const string FB_ACCESS_TOKEN_KEY = "FB_ACCESS_TOKEN";
	public const string FB_EXPIRE_DATE_KEY = "FB_EXPIRE_DATE";
	public const string VERSION_KEY = "VERSION_KEY";
	public const string ANOTHER_ACCOUNT_SESSION_ID = "NEW_ACCOUNT_SESSION_ID";
	public const string SSO_LOGIN_AFTER_GENDER_PICKING = "SSO_LOGIN_AFTER_GENDER_PICKING";
	public const string USER_ATTR_SK_PRODUCTS = "SK_PRODUCTS";
	
	/// <summary>
	/// The constructor sets this to the most recently created context. GetProductInfo reads its
	/// product list from here rather than from this.
	/// </summary>
	public static UserContext instance;
	
	public DuelContext duel;

	public List<Gun> myGuns;
	public List<TItemDesc> secondaryItems;
	public Dictionary<string, TItem> itemDict;

	public HNPlayer me;
	
	public HashSet<long> shitlistIdSet;
	public HashSet<long> blockedIdSet;	
	
	public long lastVersion;
	public long boardVersion;
	
	public Dictionary<long, HNPlayer> onlinePlayers;
	public List<long> playersNeedUpdateInSaloon;
	public List<long> playersNeedAddInSaloon;
	public List<long> playersNeedRemoveInSaloon;
	
	public bool needsUpdate;
	public int worldRank;
	public int areaRank;
    public int shitlistRank;
    public int nationalRank;
	
	public string countryName;
	public LADDER_RANGE currentRankArea;
	
	public List<TChat> chatLog;
	public int localUnreadChatMsgCount;

	#region Level-up(Rank-up) Variables
	public int levelUpTo = 0;	
	#endregion	
	
	public List<CityBuildingState> Building_state;
	public CityState City_state;
	
	public int dailySurpriseDays = 0;
	public Dictionary<string, List<string>> dailySurpriseItem = null;	
	
    public bool afterOnePlay;
	
	public bool itemDictDirty;
	
	public DuelResult2Message cachedDuelResultMessage;
	public LevelUpMessage lastLevelUpMessage;
	
	public int myOldBounty;

	public SaveCharacterInfo saveCharacterInfo;
	
	private bool mNeedToPlayRewardAnim = false;
	public bool needToPlayRewardAnim
	{
		get { return mNeedToPlayRewardAnim;  }
		set { mNeedToPlayRewardAnim = value; }
	}
	
	public int flipHorizontalControlSetting;
	public int flipVerticalControlSetting;
	public int aimingMethodSetting;
	public float soundEffectsSetting;
	public float ambientSoundsSetting;
	
	public bool isLoginFinished;
	
	/// <summary>
	/// Maps a bundle name to its cached version number. A name that is absent reads as -1 through
	/// GetAssetBundleCachedVersionByName.
	/// </summary>
	public static Hashtable assetBundleCachedVersion;
	
	public string latestUsedSecondary;
	public string accountSessionId;
	public bool accountSessionIsAnonymous;
	
	public DurationItemsInfo durationItemsInfo;
	
	public List<TSKProductInfo> skProductInfos;
	
	public Dictionary<long,string> avatarHeadImgsDict;
	
	public TDialog dialogToShowInSaloon;
	
	public int winCount;
	public int loseCount;

	public static StoreInfo storeInfo;
	public static string MUTE_KEY;
	public static bool isFirstTimeOutOfWampum;
	public bool isGangFounder;

	public long challengedOpponentId = -1;
	
	//Gyro rotation with respect to angle when entering duel 
	public Quaternion gyroInitRotation = Quaternion.identity;

	public string gangName = string.Empty;
	public string gangTag = "EXG";
	public int gangMemberCount = 7;
	
	public static string GetUserLanguage()
	{
		return PlayerPrefs.GetString(UserContext.USER_LANGUAGE_KEY, "en");
	}
	public static void SetUserLanguage(string userLang)
	{
		PlayerPrefs.SetString(UserContext.USER_LANGUAGE_KEY, userLang);
	}
	
	public static void SaveFBAccessInfo(string token, double expireLocalTime)
	{
		PlayerPrefs.SetString(UserContext.FB_ACCESS_TOKEN_KEY, token);
		PlayerPrefs.SetString(UserContext.FB_EXPIRE_DATE_KEY, expireLocalTime.ToString());
	}

	public static bool isFirstTimeMute
	{
		// True until any value has been stored. The stored text itself is never read here.
		get { return !PlayerPrefs.HasKey(MUTE_KEY); }
		set
		{
			// Only the first assignment is written. Later ones, true or false, are ignored.
			if (PlayerPrefs.HasKey(MUTE_KEY)) return;
			PlayerPrefs.SetString(MUTE_KEY, value.ToString());
		}
	}

	public static void SaveServerListData(Hashtable brokerList)
	{
		PlayerPrefs.SetString(SERVER_LIST_JSON_KEY, MiniJSON.JsonEncode(brokerList));
		PlayerPrefs.Save();
	}

	public static void SaveServerListDataAndExpires(Hashtable brokerList, long expires)
	{
		PlayerPrefs.SetString(SERVER_LIST_JSON_KEY, MiniJSON.JsonEncode(brokerList));
		PlayerPrefs.SetString(SERVER_LIST_EXPIRE_TIME_KEY, expires.ToString());
		PlayerPrefs.Save();
	}

	public static Hashtable GetServerList()
	{
		try
		{
			// A missing key decodes "{}". If decoding or the cast throws, both server list keys
			// are removed and an empty table is returned.
			return (Hashtable)MiniJSON.JsonDecode(PlayerPrefs.GetString(SERVER_LIST_JSON_KEY, "{}"));
		}
		catch (Exception)
		{
			DeleteServerListData();
			PlayerPrefs.Save();
		}
		return new Hashtable();
	}

	public static long GetServerListExpires()
	{
		// Returns 0 when no expiry has been saved.
		return long.Parse(PlayerPrefs.GetString(SERVER_LIST_EXPIRE_TIME_KEY, "0"));
	}

	public static void DeleteServerListData()
	{
		PlayerPrefs.DeleteKey(SERVER_LIST_JSON_KEY);
		PlayerPrefs.DeleteKey(SERVER_LIST_EXPIRE_TIME_KEY);
	}
		
	public UserContext(HNPlayer player)
	{
		// Assigned first, so instance points at this object before any later step runs.
		instance = this;

		me = player;
		AbTest.UpdateAppBehaviourForPlayer(player);
		
		// These collections must exist before Load runs, because Load calls skProductInfos.Clear;
		// me must be set because Load builds keys from me.Id.
		myGuns = new List<Gun>();
		secondaryItems = new List<TItemDesc>();
		
		shitlistIdSet = new HashSet<long>();
		blockedIdSet = new HashSet<long>();
		
		lastVersion = 0;
		boardVersion = 0;
		onlinePlayers = new Dictionary<long, HNPlayer>();
		playersNeedUpdateInSaloon = new List<long>();
		playersNeedAddInSaloon = new List<long>();
		playersNeedRemoveInSaloon = new List<long>();
		skProductInfos = new List<TSKProductInfo>();
		avatarHeadImgsDict = new Dictionary<long, string>();
		
		currentRankArea = LADDER_RANGE.NATIONAL;
		
		Load();
		
		durationItemsInfo = new DurationItemsInfo();
		
		missionManager = MissionManager.Create();
	}
	
	static UserContext()
	{
		MUTE_KEY = "mute_key";
		// Decodes the stored string, which is empty when no key exists. A null result is replaced
		// by an empty table, so later lookups can assume a table exists.
		assetBundleCachedVersion = (Hashtable)MiniJSON.JsonDecode(PlayerPrefs.GetString(ASSET_BUNDLE_CACHED_VERSION, string.Empty));
		if (assetBundleCachedVersion == null)
		{
			assetBundleCachedVersion = new Hashtable();
		}
	}

	public void Load()
	{
		accountSessionId = PlayerPrefs.GetString(ACCOUNT_SESSION_ID, string.Empty);
		accountSessionIsAnonymous = PlayerPrefs.GetInt(ACCOUNT_SESSION_IS_ANON, 0) == 1 ? true : false;
		// The stored chat log is Base64 text of a Thrift-encoded TChatLog. After decoding it is
		// deduplicated, then sorted oldest first, because RemoveDuplicateChatByID leaves the list
		// in dictionary order.
		if (PlayerPrefs.HasKey(USER_CHAT_LOG_KEY+me.Id)) 
	    {
			TChatLog chatLogObject = (TChatLog) ThriftUtils.ObjectFromThriftData(typeof(TChatLog),Convert.FromBase64String(PlayerPrefs.GetString(USER_CHAT_LOG_KEY+me.Id)));
			chatLog = chatLogObject.Chats;

			RemoveDuplicateChatByID();
			chatLog.Sort(TChatCompare);
	    }
        else
        {
		    chatLog = new List<TChat>();
        }
		// Cleared first, so a missing key leaves an empty list rather than the previous contents.
		// When the key is present, the decoded list replaces it.
		skProductInfos.Clear();
		if (PlayerPrefs.HasKey(USER_ATTR_SK_PRODUCTS))
		{
			TSKProductInfos productInfos = (TSKProductInfos) ThriftUtils.ObjectFromThriftData(typeof(TSKProductInfos),Convert.FromBase64String(PlayerPrefs.GetString(USER_ATTR_SK_PRODUCTS)));
			skProductInfos = productInfos.Skproduct_infos;
		}
		
		UpdateLocalUnreadMsgCount();
		
		// Defaults apply when nothing is stored: both flips 1, aiming method 0, both volumes 1.0.
		// latestUsedSecondary stays null.
		flipHorizontalControlSetting = PlayerPrefs.GetInt(FLIP_HORIZONTAL_CONTROL_SETTING, 1);
		flipVerticalControlSetting = PlayerPrefs.GetInt(FLIP_VERTICAL_CONTROL_SETTING, 1);
		aimingMethodSetting = PlayerPrefs.GetInt(AIMING_METHOD_KEY, 0);
		soundEffectsSetting = PlayerPrefs.GetFloat(SOUND_EFFECTS_VALUE_SETTING, 1.0f);
		ambientSoundsSetting = PlayerPrefs.GetFloat(SOUND_AMBIENT_SOUNDS_VALUE_SETTING, 1.0f);
		latestUsedSecondary = PlayerPrefs.GetString(LATEST_USED_SECONDARY, null);
	}
	
	public int GenerateChatId()
	{
		// Local ids are negative and below every existing id. The scan finds the smallest id,
		// starting from -1, and returns one less. Example: ids 12, -3 and -7 give -8; an empty log
		// gives -2.
		int id = -1;
		foreach (TChat chatMessage in chatLog) 
		{
			if (chatMessage.Chat_id < id)
			{
				id = chatMessage.Chat_id;
			}
		}
		return id - 1;
	}

	public void Save()
	{			
		// chats
		TChatLog chatLogObject = new TChatLog();				
		chatLogObject.Chats = chatLog;		
		// The whole chat log is rewritten each time, Thrift-encoded and then Base64-encoded under
		// the per-player key.
		PlayerPrefs.SetString(USER_CHAT_LOG_KEY+me.Id, Convert.ToBase64String(ThriftUtils.ThriftData(chatLogObject)));

		// A null or empty value removes the stored key. A non-empty value is written only when
		// TutorialUtils.currentFixedStep is 30; otherwise the value stored earlier stays.
		if (string.IsNullOrEmpty(latestUsedSecondary))
		{
			PlayerPrefs.DeleteKey(LATEST_USED_SECONDARY);
		}
		else
		{
			if (TutorialUtils.currentFixedStep == 30)
			{
				PlayerPrefs.SetString (LATEST_USED_SECONDARY, latestUsedSecondary);
			}
		}

					
		PlayerPrefs.SetInt(FLIP_HORIZONTAL_CONTROL_SETTING, flipHorizontalControlSetting);
		PlayerPrefs.SetInt(FLIP_VERTICAL_CONTROL_SETTING, flipVerticalControlSetting);
		PlayerPrefs.SetInt(AIMING_METHOD_KEY, aimingMethodSetting);
		PlayerPrefs.SetFloat(SOUND_EFFECTS_VALUE_SETTING, soundEffectsSetting);
		PlayerPrefs.SetFloat(SOUND_AMBIENT_SOUNDS_VALUE_SETTING, ambientSoundsSetting);
		
		// A null encoding is stored as an empty string, which the static constructor turns back
		// into an empty table.
		string assetBundleCachedVersionString = MiniJSON.JsonEncode(assetBundleCachedVersion);
		if (assetBundleCachedVersionString == null)
		{
			assetBundleCachedVersionString = string.Empty;
		}
		PlayerPrefs.SetString(ASSET_BUNDLE_CACHED_VERSION, assetBundleCachedVersionString);
		
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Add a chat message (a TChat or a list of them) to be displayed.
	/// </summary>
	/// <param name="chat">TChat message</param>
	public void AddChatMessage(object chat)
	{
        HNDebug.Log("Add chat message and save");
        // The exact runtime type is compared, so a TChat subclass or another list type adds
        // nothing. The log is still deduplicated, trimmed and saved.
        if (typeof(TChat).Equals(chat.GetType()))
        {
		  chatLog.Add(chat as TChat);
        }
        else if (typeof(List<TChat>).Equals(chat.GetType()))
        {
            chatLog.AddRange(chat as List<TChat>);
        }
        RemoveDuplicateChatByID();
		chatLog.Sort(TChatCompare);

		// A config value of 0 means a limit of 20. This includes the case where the key is absent
		// and the default 0 applies.
		int maxChatMessages = AppController.instance.GetIntConfig("maxChatMessages", 0);
		if (maxChatMessages == 0)
		{
			maxChatMessages = 20;
		}
		
		if (chatLog.Count > maxChatMessages)
		{
			// The log is sorted oldest first, so the oldest entries are removed: 25 messages with
			// a limit of 20 drop indexes 0 to 4.
			chatLog.RemoveRange(0, (chatLog.Count - maxChatMessages));
		}		
		UpdateLocalUnreadMsgCount();

		Save();
	}
	
	/// <summary>
	/// Removes duplicate messages from the chatLog list, keeping the newest one per chat id.
	/// </summary>
	private void RemoveDuplicateChatByID()
	{
        if (chatLog.Count == 0) return;
        Dictionary<int, TChat> newChats = new Dictionary<int, TChat>();
        // Walks from the end, moving every entry into the dictionary and removing it from the
        // list. Entries with Chat_id 0 are not copied, so they disappear. For equal ids the later
        // timestamp wins, and on a tie the entry nearer the end of the list is kept.
        for (int i = chatLog.Count - 1; i >= 0; i--)
        {
            if (chatLog[i].Chat_id != 0)
            {
                if (!newChats.ContainsKey(chatLog[i].Chat_id)) {
                    newChats.Add(chatLog[i].Chat_id, chatLog[i]);
                }
                else if (newChats[chatLog[i].Chat_id].Timestamp < chatLog[i].Timestamp)
                {
                    newChats[chatLog[i].Chat_id] = chatLog[i];
                }
            }
            chatLog.RemoveAt(i);

        }
        // Dictionary order is not timestamp order, so both callers sort afterwards.
        chatLog = newChats.Values.ToList();
	}

	/// <summary>
	/// Orders chats by ascending Timestamp for List.Sort.
	/// </summary>
	public static int TChatCompare(TChat chat1, TChat chat2)
	{
		if (chat1.Timestamp < chat2.Timestamp)
			return -1;
		if (chat1.Timestamp > chat2.Timestamp)
			return 1;
		return 0;
	}
	
	/// <summary>
	/// Updates the unread msg count. with Local value
	/// </summary>
	public void UpdateLocalUnreadMsgCount()
	{
		// Counts entries whose Is_read is false. It runs after every load and add, so the count
		// matches chatLog.
		localUnreadChatMsgCount = chatLog.Count(c => c.Is_read == false);
	}
	
	public HNPlayer GetPlayer(long id)
	{
		// The player's own entry wins over an online-player entry with the same id. Unknown ids
		// give null.
		if (id == me.Id)
			return me;
		else if (onlinePlayers.ContainsKey(id))
			return onlinePlayers[id];
		return null;
	}
	
	public TSKProductInfo GetProductInfo(string productId)
	{
		TSKProductInfo targetProduct = null;
		// Returns the first match by Product_id from the static instance's list, or null when none
		// matches.
		foreach(TSKProductInfo product in instance.skProductInfos)
		{
			if(product.Product_id == productId)
			{
				targetProduct = product;
				break;
			}
		}
		return targetProduct;
	}	
	
	public MissionManager missionManager
	{
		get;
		private set;
	}
		
	#region Apps version, Asset Bundle local versions saving / getting 
	public static string StoredAppVersion
	{
		// Reads "0" when no version has been stored. The setter saves immediately.
		get { return PlayerPrefs.GetString(VERSION_KEY, "0"); }
		set
		{
			PlayerPrefs.SetString(VERSION_KEY, value);
			PlayerPrefs.Save();
		}
	}
	
	public static int GetAssetBundleCachedVersionByName(string assetBundleName)
	{
		// Convert.ToInt32 accepts whatever numeric type the table holds, such as a number decoded
		// from JSON. Unknown names give -1.
		return (assetBundleCachedVersion.ContainsKey(assetBundleName) ? Convert.ToInt32(assetBundleCachedVersion[assetBundleName]) : -1);
	}
	
	public static void SetAssetBundleCachedVersionByName(string assetBundleName, int version)
	{
		// Changes only memory. The value is written to PlayerPrefs on the next Save.
		assetBundleCachedVersion[assetBundleName] = version;
	}
	
	public static void IncrementAssetBundleCachedVersionByName(string assetBundleName)
	{
		// An unknown bundle goes from -1 to 0, and a bundle at 3 goes to 4.
		assetBundleCachedVersion[assetBundleName] = GetAssetBundleCachedVersionByName(assetBundleName) + 1;
	}
	
	public Gun GetGun(string slug)
	{
		// Linear search by Slug that returns the first matching gun, or null.
		foreach (Gun gun in myGuns)
		{
			if (gun.Slug == slug)
			{
				return gun;
			}
		}
		return null;
	}

	#endregion
}
