/*
 * Static helpers and shared constants for a Unity game: tag, layer and camera names, avatar
 * placement values, avatar dressing tables, weapon name conversion, mock game contexts, markup
 * conversion and small utilities. Stored dressing is a MiniJSON-encoded Hashtable of
 * category-to-element slugs plus an optional weapon entry. RetrieveAvatarInfo decodes it, splits
 * out the weapon and checks that all elements share one avatar type. When a player has no usable
 * dressing, a default or random table is encoded back into the player. The mock methods fill the
 * UserContext and DuelContext singletons and depend on call order. The static needEndTag flag is
 * shared by the markup decoder and its regex callback during a single decode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

public class GameUtils {
	public const string AVATAR_INFO_TYPE_KEY	= "avatarType";
	public const string AVATAR_INFO_WEAPON_KEY	= "weapon";

	public const string MALE_AVATAR_TYPE 		= "male";
	public const string FEMALE_AVATAR_TYPE 		= "female";

	public const string CHARACTER_DEFAULT_WEAPON = "rusty-revolver";
	public const string CHARACTER_GRANTED_WEAPON = "rusty-revolver";
	public const string LONG_BARRELLED_GUN = "Shotgun";

	public const string AVATAR_TAG				= "Avatar";
	public const string AVATAR_CHILD_TAG 		= "AvatarChild";
	public const string AVATAR_COLLIDER_TAG 	= "AvatarCollider";
	public const string MULTI_SCENE_AVATAR_TAG 	= "MultiSceneAvatar";
	public const string WILDCAT_TAG				= "Wildcat";
	public const string SALOON_MISSION			= "SaloonMission";
	public const string AVATAR_WEAPON_TAG		= "AvatarWeapon";

	public const string STATE_BOARD_TAG			= "StateBoard";
	public const string GANGS_MAP_TAG			= "GangsMap";

	public const string NGUI_SCENE_CAMERA		= "NGUISceneCamera";
	public const string AVATAR_CAMERA 			= "AvatarCamera";
	public const string CUSTOM_AVATAR_CAMERA 	= "CustomAvatarCamera";
	public const string STORE_UI_CAMERA 		= "StoreUICamera";

	public const string GROUND					= "Ground";
	public const string SKYBOX					= "Skybox";
	public const string BUILDINGS				= "GeneralObject";
	public const string CARS					= "Cars";
	public const string PROP					= "PropObject";

	public const string DEFAULT_LAYER			= "Default";
	public const string STATE_BOARD_LAYER		= "StateBoard";
	public const string OPP_DETAIL_LAYER		= "OppDetail";
	public const string WEB_VIEW_LAYER			= "WebViewLayer";
	public const string RENDER_LAYER			= "RenderImage";
	public const string OVERLAY_NGUI_LAYER		= "OverlayNGUI2d";
	public const string DUEL_CLOSE_SHOT_LAYER	= "DuelCloseShot";
	public const string SHITLIST_AVATAR_LAYER	= "ShitlistAvatar";

	public const string RESULT_DRAW				= "draw";
	public const string RESULT_WIN				= "win";
	public const string RESULT_LOSE				= "lost";

	/// <summary>
	/// Upper bound on opponents; INVALID_PLAYER_ID below is a -1 sentinel meaning no player.
	/// </summary>
	public const int OPPONENT_MAX_NUM			= 15;
	public const long INVALID_PLAYER_ID			= -1L;

	public const long PRELOAD_OPPONENT_COUNT_BEFORE_SALOON	= 0L;
	/// <summary>
	/// Unlike the constant above, this is a mutable static, so other code may change it at runtime.
	/// </summary>
	public static long LOAD_OPPONENT_COUNT_BEFORE_SHOW		= 2L;	

	/// <summary>
	/// Evaluated once, when the class is first initialised, using integer arithmetic before
	/// conversion to float: a 640x1136 screen gives 640*1136/640 = 1136. This is the height of a
	/// view 640 units wide with the screen's aspect ratio.
	/// </summary>
	public static readonly float GUI_VIEW_PORT_HEIGHT = 640 * Screen.height / Screen.width;

	/// <summary>
	/// Scale of the current screen against a 320x480 reference, fixed at class initialisation; a
	/// 640x960 screen gives (2, 2, 1).
	/// </summary>
	public static Vector3 SCREEN_SCALE = new Vector3(Screen.width / 320.0f, Screen.height / 480.0f, 1);

	public const int AVATAR_CAMERA_DEPTH		= 6;
	public const int STATE_BOARD_CAMERA_DEPTH	= 7;

	public static Vector3 AVATAR_LOCALBOUNDS_CENTER 	= new Vector3(0, 1,		0);
	public static Vector3 AVATAR_LOCALBOUNDS_SIZE 		= new Vector3(1.2f, 2.2f, 1);
	public static Vector3 AVATAR_BOX_COLLIDER_CENTER	= new Vector3(0, 1.127188f, 0);
	public static Vector3 AVATAR_BOX_COLLIDER_SIZE		= new Vector3(0.6400003f, 1.380395f, 0);
	
	// the center of avatar when in story challenge	
	public static Vector3 AVATAR_POSITION_ON_CHALLENGE 	= new Vector3(-18.3f, -2.4f, 3.9f);

	/// <summary>
	/// Category keys that count as avatar dressing; RetrieveAvatarInfo drops any other key, and
	/// GetDressingCategory accepts only these.
	/// </summary>
	public static List<string> DRESSING_CATEGORIES = new List<string>
	{
		"beard", 
		"bodybase",
		"boots",
		"bottom",
		"dress",
		"glasses",
		"hair",
		"hat",
		"head",
		"stocking",
		"top"
		
	};
	
	public static List<string> DEFAULT_IGNORED_CATEGORIES = new List<string>
	{
		"boots",
		"bottom",
		"boots",
		"stocking"
	};
	
	public static List<string> DEFAULT_WEAPON_SLUGS = new List<string>
	{
		"revolver", "rifle", "scope", "shotgun", "uzi"
	};
	
	private const float MOCK_PLAYER_MAX_HP		= 500.0f;
	private const float MOCK_PLAYER_BASE_HP		= 400.0f;
	private const float MOCK_OPPONENT_MAX_HP	= 300.0f;
	private const float MOCK_OPPONENT_BASE_HP	= 300.0f;
	private const float MOCK_OPPONENT_MV		= 133.0f;
	private const float MOCK_OPPONENT_DODGE		= 0.0f;

	/// <summary>
	/// Built once at class initialisation by SetDuelWorldToCameraMatrix.
	/// </summary>
	public static Matrix4x4 duelWorldToCameraMatrix = SetDuelWorldToCameraMatrix();
	
	public const float DEFAULT_OPPONENT_MV = 150.0f;
	
	public static Vector3 SALOON_AVATAR_SHADOW_PARAMS = new Vector3(0, 0.9254902f, 0);
	
	/// <summary>
	/// Tracks whether a black font tag is open during one DecodeHN1DecsStringToHtmlString call;
	/// reset at the start of each call.
	/// </summary>
	private static bool needEndTag = false;

	/// <summary>
	/// Evaluated once at class initialisation from the graphics device name.
	/// </summary>
	public static bool avatarShaderFallback = CheckAvatarShaderShouldFallback();
	
	/// <summary>
	/// Only the x offset depends on gender; y and z are the same for both.
	/// </summary>
	public static Vector3 GetAvatarLocalPositionToAvatarCamera(bool isFemale) {
		return new Vector3(-(isFemale ? 3.12f : 3.6f), -5.259364f, 30.32487f);
	}

	/// <summary>
	/// Takes a random table from the asset manager and adds the default weapon; Hashtable.Add
	/// throws if that table already has a weapon entry.
	/// </summary>
	public static Hashtable GetRandomDressing(bool isFemale) {
		Hashtable ret =
			AvatarAssetManager.Instance.RandomDressingTable(isFemale ? FEMALE_AVATAR_TYPE : MALE_AVATAR_TYPE);
		ret.Add(AVATAR_INFO_WEAPON_KEY, CHARACTER_DEFAULT_WEAPON);

		return ret;
	}

	/// <summary>
	/// Returns false only when the id has no player. If the stored dressing is missing or fails
	/// validation, builds a fallback: the default dressing for the local player and a random one
	/// for anyone else. That fallback is encoded back into player.Dressing, so later calls decode
	/// it rather than rolling a new random set. In the fallback, avatarType comes from Is_female
	/// and the weapon is the default.
	/// </summary>
	public static bool RetrieveAvatarInfo(long id,
		out string avatarType, out string weaponSlug, out Hashtable dressing)
	{
		avatarType = null;
		weaponSlug = null;
		dressing = null;

		HNPlayer player = UserContext.instance.GetPlayer(id);
		if (player == null) {
			return false;
		}

		// Delegates decoding and validation to the byte-array overload, which also fills the out
		// parameters when it succeeds.
		bool setDress = RetrieveAvatarInfo(player.Dressing, out avatarType, out weaponSlug, out dressing);

		if (!setDress) {
			avatarType = player.Is_female ? GameUtils.FEMALE_AVATAR_TYPE : GameUtils.MALE_AVATAR_TYPE;

			if (id == UserContext.instance.me.Id) {
				dressing = GetDefaultDressing(player.Is_female);
			}
			else {
				dressing = GetRandomDressing(player.Is_female);
			}
			
			// The random table still has its weapon entry, so it is encoded and returned in
			// dressing; the default table has none.
			byte[] bytes = MiniJSON.JsonEncodeToBinary(dressing);
			player.Dressing = bytes;
			weaponSlug = CHARACTER_DEFAULT_WEAPON;
		}

		return true;
	}
		
	/// <summary>
	/// Decodes a stored dressing and splits it into avatar type, weapon slug and category elements.
	/// Returns false on null bytes, a failed decode, elements of mixed avatar type, or no category
	/// entries left. In the last case the out values are still assigned, with an empty table and a
	/// null type.
	/// </summary>
	public static bool RetrieveAvatarInfo(byte[] dressingBytes, out string avatarType, out string weaponSlug, out Hashtable dressing) {
		avatarType = null;
		weaponSlug = null;
		dressing = null;
		
		if (dressingBytes == null) {
			return false;
		}

		// The cast throws if the decoded JSON root is not an object.
		Hashtable allDressing = (Hashtable)MiniJSON.JsonDecodeFromBinary(dressingBytes);

		if (allDressing == null) {
			return false;
		}

		string weapon = null;
		if (allDressing.ContainsKey(AVATAR_INFO_WEAPON_KEY)) {
			weapon = (string)allDressing[AVATAR_INFO_WEAPON_KEY];
			// The weapon is removed so that the table left holds only category entries.
			allDressing.Remove(AVATAR_INFO_WEAPON_KEY);
		}
		else {
			weapon = CHARACTER_DEFAULT_WEAPON;
		}
		
		// Keys are copied first because removing entries from a Hashtable while enumerating its
		// live Keys collection throws.
		string[] keys = new string[allDressing.Count];
		allDressing.Keys.CopyTo(keys, 0);

		string type = null;
		// The avatar type is the text before the first underscore of the first category element
		// visited; for example "female_head_normal_001" gives "female". Every later element must
		// start with that text. Hashtable enumeration order is unspecified, so any element may set
		// the type.
		foreach (string key in keys) {
			if (DRESSING_CATEGORIES.Contains(key)) {
				string element = (string)allDressing[key];
				if (type == null) {
					type = element.Split('_')[0];
				}
				else if (!element.StartsWith(type)) {
					HNDebug.Log("RetrieveAvatarInfo >> Opps, elements of all categories are not the same avatar type. There must be something wrong.");
					return false;
				}
			}
			else {
				// Keys outside DRESSING_CATEGORIES are discarded; the weapon key is already gone.
				allDressing.Remove(key);
			}
		}

		avatarType = type;
		weaponSlug = weapon;
		dressing = allDressing;
		
		if (allDressing.Count > 0) {
			return true;
		}
		else {
			return false;
		}
	}

	/// <summary>
	/// Returns the same instance unchanged.
	/// </summary>
	public static Hashtable AddDefaultDressing(Hashtable dressing) {
		// deprecated, handled at AvatarAssetManager.
		return dressing;
	}
	
	/// <summary>
	/// Builds a fresh table on each call, so callers may change it freely. Each gender gets five
	/// entries: boots, head, top, bottom and hair.
	/// </summary>
	public static Hashtable GetDefaultDressing(bool isFemale) {
		Hashtable ret = new Hashtable();
		
		if (isFemale) {
			ret.Add("boots", "female_boots_evilwings_black_preset01");
			ret.Add("head", "female_head_normal_001");
			ret.Add("top", "female_top_evilwings_black_preset01");
			ret.Add("bottom", "female_bottom_evilwings_black_preset01");
			ret.Add("hair", "female_hair_biker01_01_preset08");
		}
		else {
			ret.Add("boots", "male_boots_sporty_01_preset01");
			ret.Add("bottom", "male_bottom_sporty_01_preset01");
			ret.Add("head", "male_head_normal_001");
			ret.Add("top", "male_top_sporty_01_preset01");
			ret.Add("hair", "male_hair_la01_01_preset02");
		}
		return ret;
	}
	
	public static Hashtable GetFreeFemaleDressing() {
		return GetFreeDressing(true);
	}
	
	/// <summary>
	/// For males this is exactly the default table. For females, top and bottom are assigned the
	/// presets shown over the default entries.
	/// </summary>
	public static Hashtable GetFreeDressing(bool isFemale) {
		Hashtable ret = GetDefaultDressing(isFemale);
		
		if (isFemale) {
			ret["top"] = "female_top_evilwings_black_preset01";
			ret["bottom"] = "female_bottom_evilwings_black_preset01";
		}
		return ret;
	}

	/// <summary>
	/// Wildcats use the male default dressing.
	/// </summary>
	public static Hashtable GetWildcatDressing() {
		Hashtable ret = GetDefaultDressing(false);
		return ret;
	}
	
	/// <summary>
	/// For example ("hair", false) gives "male_hair_la01_01_preset02"; a category outside the five
	/// default ones gives null.
	/// </summary>
	public static string GetDefaultElementNameForCategory(string categoryName, bool isFemale) {
		Hashtable ret = GameUtils.GetFreeDressing(isFemale);
		
		if (ret.ContainsKey(categoryName)) {
			return (string)ret[categoryName];
		}
		
		return null;
	}

	/// <summary>
	/// Columns 0 and 1 keep x and y, column 2 negates z, and column 3 translates. A world point p
	/// therefore maps to (p.x - 5.56106, p.y - 6, -p.z - 40), and the world origin lands at
	/// (-5.56106, -6, -40).
	/// </summary>
	public static Matrix4x4 SetDuelWorldToCameraMatrix() {
		Matrix4x4 matrix = new Matrix4x4();
		matrix.SetColumn(0, new Vector4(1, 0, 0, 0));
		matrix.SetColumn(1, new Vector4(0, 1, 0, 0));
		matrix.SetColumn(2, new Vector4(0, 0, -1, 0));
		matrix.SetColumn(3, new Vector4(-5.56106f, -6.0f, -40.0f, 1));
		return matrix;
	}

	/// <summary>
	/// Builds count male dressings. Each one asks the asset manager for the next element after the
	/// one the previous dressing used in each category, so successive entries differ. The first
	/// pass passes null as the current element.
	/// </summary>
	public static Hashtable[] MockDiffDressings(int count)
	{
		Hashtable[]	ret = new Hashtable[count];
		string		type = MALE_AVATAR_TYPE;
		Hashtable	elements = new Hashtable();

		for (int i = 0; i < count; ++i) {
			Hashtable	dress = new Hashtable();
			foreach (string category in AvatarAssetManager.Instance.CategoriesOnAvatar(type)) {
				string e = elements.Contains(category) ? (string)elements[category] : null;
				string element = AvatarAssetManager.Instance.NextElementInCategoryOfAvatar(type, category, e, false);
				dress.Add(category, element);
				// Remembers this pick so the next dressing advances from it.
				elements[category] = element;
			}
			ret[i] = dress;
		}
		return ret;
	}

	/// <summary>
	/// Non-ASCII characters become '?' under Encoding.ASCII before hashing. The result is 32
	/// uppercase hex digits, because BitConverter's dash separators are removed.
	/// </summary>
	public static string CalculateMd5Hash(string input) {
		//step 1, calculate MD5 hash from input
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] inputBytes = Encoding.ASCII.GetBytes(input);
		byte[] hash = md5.ComputeHash(inputBytes);
		string result = BitConverter.ToString(hash).Replace("-", string.Empty);
		return result;
	}
	
	/// <summary>
	/// Any value without a case maps to "revolver".
	/// </summary>
	public static string ConvertWeaponTypeToName(WEAPON_TYPE weaponType) {
		switch (weaponType) {
			case WEAPON_TYPE.REVOLVER: 
				return "revolver";
			case WEAPON_TYPE.RIFLE:
				return "rifle";
			case WEAPON_TYPE.SHOTGUN:
				return "shotgun";
			case WEAPON_TYPE.SCOPE:
				return "scope";
			default:
				return "revolver";
		}
	}

	/// <summary>
	/// Case-sensitive match; any other name, including null, maps to REVOLVER.
	/// </summary>
	public static WEAPON_TYPE ConvertWeaponNameToType(string weaponName) {
		switch (weaponName) {
		case "revolver":
			return WEAPON_TYPE.REVOLVER;
		case "rifle":
			return WEAPON_TYPE.RIFLE;
		case "shotgun":
			return WEAPON_TYPE.SHOTGUN;
		case "scope":
			return WEAPON_TYPE.SCOPE;
		default:
			return WEAPON_TYPE.REVOLVER;
	}
	}
	
	#region Mock methods to assign fake info in game context classes
	/// <summary>
	/// The order matters: the duel mock reads UserContext.instance.me, and the weapon mock writes
	/// into DuelContext.instance.myData, which the duel mock creates.
	/// </summary>
	public static void MockEnvironment() {
		MockUserContext();
		MockDuelContext();
		MockMyWeapon();
	}
	
	private static void MockUserContext() {
		TPlayer mockPlayer = new TPlayer();
		mockPlayer.Id 	= 1;
		mockPlayer.Name = "MockPlayer";
		mockPlayer.Level	= 10;
		mockPlayer.Bounty	= 632;
		mockPlayer.Money	= 16765;
		mockPlayer.Wampum	= 20;
		mockPlayer.Level_bounty = 16100;
		mockPlayer.Collected_level_bounty = 4504;
		mockPlayer.Max_energy				= 10;
		mockPlayer.Energy					= 8;
		mockPlayer.Energy_count_down = 1130;
		
		// A fixed player with id 1, wrapped for the user context.
		HNPlayer hnPlayer = new HNPlayer(mockPlayer);
		UserContext playerContext 		= new UserContext(hnPlayer);
		
		playerContext.flipHorizontalControlSetting 	= 0;
		playerContext.flipVerticalControlSetting 	= 0;

		//give UserContext a dummy playersNeedAddInSaloon
		playerContext.playersNeedAddInSaloon	= new List<long>();
		// The saloon add, remove and update lists start empty.
		playerContext.playersNeedRemoveInSaloon = new List<long>();
		playerContext.playersNeedUpdateInSaloon = new List<long>();
	}
	
	private static void MockDuelContext() {
		DuelContext mockDuelContext = new DuelContext();
		mockDuelContext.me 	= UserContext.instance.me;

		//add duel player data		
		mockDuelContext.myData	= new TPlayerData();
		mockDuelContext.myData.Max_hp		= MOCK_PLAYER_MAX_HP;
		// Current HP starts at the maximum, as it does for the opponent below.
		mockDuelContext.myData.Hp			= MOCK_PLAYER_MAX_HP;
		mockDuelContext.myData.Base_hp		= MOCK_PLAYER_BASE_HP;

		HNPlayer mockOpponent = new HNPlayer();
		mockOpponent.Level = 5;
		Hashtable dressing = GetDefaultDressing(false);
		// The weapon entry is added before encoding, so RetrieveAvatarInfo on these bytes yields
		// the default weapon as the slug.
		dressing.Add(AVATAR_INFO_WEAPON_KEY, CHARACTER_DEFAULT_WEAPON);
		mockOpponent.Dressing	= MiniJSON.JsonEncodeToBinary(dressing);
		mockDuelContext.opponent 	= mockOpponent;

		// add opponent duel data
		mockDuelContext.opponentData = new TPlayerData();
		mockDuelContext.opponentData.Max_hp			= MOCK_OPPONENT_MAX_HP;
		mockDuelContext.opponentData.Hp				= MOCK_OPPONENT_MAX_HP;
		mockDuelContext.opponentData.Base_hp		= MOCK_OPPONENT_BASE_HP;
		mockDuelContext.opponentData.Mv				= MOCK_OPPONENT_MV;
		
		Gun opGun						= new Gun();
		opGun.Slug						= "rusty-revolver";
		mockDuelContext.opponentData.Weapon 			= opGun;

		mockDuelContext.opponentData.Dodge_ratio		= MOCK_OPPONENT_DODGE;
		mockDuelContext.opponentData.Stand_state_duration_min = 0.95d;
		mockDuelContext.opponentData.Stand_state_duration_max = 2.85d;
	}
	
	//Note: call this function after MockUserContext for temp ally client ID
	public static void MockGangContext() {
		// Builds a successful gang info response and feeds it to the message handler as if it came
		// from the server.
		GangInfoResponseMessage mockMessg = new GangInfoResponseMessage();
		mockMessg.Result_code 	= GANG_INFO_CODE.SUCCESS;
		mockMessg.Desc 			= "Could go to gang hideout";
		
		TGang mockGangInfo		= new TGang();
		mockGangInfo.Id			= 1000;
		mockGangInfo.Name		= "The Apple Dumping Gang";
		mockGangInfo.Tag		= "TADG";
		mockGangInfo.Motto		= "never turn your back on a brick \"o gold!\"";
		mockGangInfo.Gold_bars	= 200000;
		
		mockMessg.Gang_data		= mockGangInfo;
		mockGangInfo.Members 	= new List<TPlayer>();

		// The local player is added first, then online players until the list holds 12, so there
		// are at most 12 members.
		mockGangInfo.Members.Add(UserContext.instance.me);
		//add fake members
		foreach(HNPlayer player in UserContext.instance.onlinePlayers.Values) {
			if (mockGangInfo.Members.Count < 12) {
				mockGangInfo.Members.Add(player);
			} else {
				break;
			}
		}
		
		HNMessageHandler.instance.OnGangInfoResponseMessage(mockMessg);
	}

	/// <summary>
	/// Returns 16 mock items in a fixed order. Each item's parameter table uses its own keys:
	/// "time" for the first three and the lasso, "points" and "quantity" for the dynamite,
	/// "no_damage_possibility" for armor, "ratio" for teeth and "factor" for bullets. The fourth
	/// constructor argument is false for the first seven items and true for the armor, teeth and
	/// bullets items.
	/// </summary>
	public static List<ItemDescription> MockItems() {
		List<ItemDescription> ret = new List<ItemDescription>();

		Hashtable bsp_flour = new Hashtable();
		bsp_flour["time"] = 4.0f;
		ItemDescription bsp_flour_item = new ItemDescription("Flour", "blind_1", "flour",
			false, 0, bsp_flour, null);
		
		Hashtable bsp_salt = new Hashtable();
		bsp_salt["time"] = 6.0f;
		ItemDescription bsp_salt_item = new ItemDescription("Salt", "blind_2", "salt", 
			false, 0, bsp_salt, null);
		
		Hashtable bsp_jalapeno = new Hashtable();
		bsp_jalapeno["time"] = 10.0f;
		ItemDescription bsp_jalapeno_item = new ItemDescription("Jalapeno", "blind_3", "jalapeno", 
			false, 0, bsp_jalapeno, null);

		Hashtable bsp_dynamite_1 = new Hashtable();
		bsp_dynamite_1["points"] = 30f;
		bsp_dynamite_1["quantity"] = 1;
		ItemDescription bsp_dynamite_1_item = new ItemDescription("Dynamite", "dynamite_1", string.Empty,
			false, 0, bsp_dynamite_1, null);
		
		Hashtable bsp_dynamite_2 = new Hashtable();
		bsp_dynamite_2["points"] = 50f;
		bsp_dynamite_2["quantity"] = 2;
		ItemDescription bsp_dynamite_2_item = new ItemDescription("Double", "dynamite_2", string.Empty,
			false, 0, bsp_dynamite_2, null);
		
		Hashtable bsp_dynamite_3 = new Hashtable();
		bsp_dynamite_3["points"] = 70f;
		bsp_dynamite_3["quantity"] = 3;
		ItemDescription bsp_dynamite_3_item = new ItemDescription("Triple", "dynamite_3", string.Empty, 
			false, 0, bsp_dynamite_3, null);

		Hashtable bsp_lasso = new Hashtable();
		bsp_lasso["time"] = 4;
		ItemDescription bsp_lasso_item = new ItemDescription("Lasso", "lasso_1", string.Empty, 
			false, 0, bsp_lasso, null);

		Hashtable bsp_armor1 = new Hashtable();
		bsp_armor1["no_damage_possibility"] = 0.2f;
		ItemDescription bsp_armor1_item = new ItemDescription("Armor 1", "armor_1", string.Empty,
			true, 0, bsp_armor1, null);
		
		Hashtable bsp_armor2 = new Hashtable();
		bsp_armor2["no_damage_possibility"] = 0.3f;
		ItemDescription bsp_armor2_item = new ItemDescription("Armor 2", "armor_2", string.Empty, 
			true, 0, bsp_armor2, null);
		
		Hashtable bsp_armor3 = new Hashtable();
		bsp_armor3["no_damage_possibility"] = 0.6f;
		ItemDescription bsp_armor3_item = new ItemDescription("Armor 3", "armor_3", string.Empty, 
			true, 0, bsp_armor3, null);

		Hashtable bsp_teeth1 = new Hashtable();
		bsp_teeth1["ratio"] = 0.7f;
		ItemDescription bsp_teeth1_item = new ItemDescription("Teeth 1", "teeth_1", string.Empty,
			true, 0, bsp_teeth1, null);
		
		Hashtable bsp_teeth2 = new Hashtable();
		bsp_teeth2["ratio"] = 0.5f;
		ItemDescription bsp_teeth2_item = new ItemDescription("Teeth 2", "teeth_2", string.Empty, 
			true, 0, bsp_teeth2, null);
		
		Hashtable bsp_teeth3 = new Hashtable();
		bsp_teeth3["ratio"] = 0.2f;
		ItemDescription bsp_teeth3_item = new ItemDescription("Teeth 3", "teeth_3", string.Empty, 
			true, 0, bsp_teeth3, null);

		Hashtable bsp_bullets1 = new Hashtable();
		bsp_bullets1["factor"] = 1.05f;
		// These slugs start with "bullets_", so IsBulletsItem returns true for them.
		ItemDescription bsp_bullets1_item = new ItemDescription("Bullets 1", "bullets_1", string.Empty,
			true, 0, bsp_bullets1, null);
		
		Hashtable bsp_bullets2 = new Hashtable();
		bsp_bullets2["factor"] = 1.12f;
		ItemDescription bsp_bullets2_item = new ItemDescription("Bullets 2", "bullets_2", string.Empty, 
			true, 0, bsp_bullets2, null);
		
		Hashtable bsp_bullets3 = new Hashtable();
		bsp_bullets3["factor"] = 1.20f;
		ItemDescription bsp_bullets3_item = new ItemDescription("Bullets 3", "bullets_3", string.Empty, 
			true, 0, bsp_bullets3, null);		
		
		ret.Add(bsp_flour_item);
		ret.Add(bsp_salt_item);
		ret.Add(bsp_jalapeno_item);
		ret.Add(bsp_dynamite_1_item);
		ret.Add(bsp_dynamite_2_item);
		ret.Add(bsp_dynamite_3_item);
		ret.Add(bsp_lasso_item);
		ret.Add(bsp_armor1_item);
		ret.Add(bsp_armor2_item);
		ret.Add(bsp_armor3_item);
		ret.Add(bsp_teeth1_item);
		ret.Add(bsp_teeth2_item);
		ret.Add(bsp_teeth3_item);
		ret.Add(bsp_bullets1_item);
		ret.Add(bsp_bullets2_item);
		ret.Add(bsp_bullets3_item);
		
		return ret;
	}


	/// <summary>
	/// Needs MockDuelContext to have run first; otherwise DuelContext.instance.myData is not set.
	/// </summary>
	private static void MockMyWeapon() {
		Gun playerGun = new Gun();
		playerGun.Weapon_type 				= WEAPON_TYPE.RIFLE;
		playerGun.Slug						= "rifle";
		playerGun.Bullet_count				= 2;
		playerGun.Bullets_per_shoot			= 1;
		playerGun.Pellets_per_bullet		= 1;
		playerGun.Pellet_spread_radius		= 0;
		playerGun.Damage_shoot				= 21.0f;
		playerGun.Damage_head_shoot			= 39.0f;
		playerGun.Shoot_interval			= 1.0f;

		DuelContext.instance.myData.Weapon 		= playerGun;
	}
	#endregion
	
	#region Tools for dealing with HN1 port data
	/// <summary>
	/// Turns caret-delimited tags into HTML. Each "&lt;...&gt;" span is replaced lazily, so every
	/// tag is handled separately. For example
	/// "a&lt;^color^{0,0,0,1}^&gt;b&lt;^color^{1,0,0,1}^&gt;c&lt;^br^&gt;" becomes a&lt;font
	/// color=\"#000\"&gt;b&lt;/font&gt;c&lt;br/&gt;, with its quotes escaped. Null or empty input
	/// gives an empty string.
	/// </summary>
	public static string DecodeHN1DecsStringToHtmlString(string hn1String) {
		if (string.IsNullOrEmpty(hn1String)) {
			return string.Empty;
		}
		
		needEndTag = false;
		string htmlString = Regex.Replace(hn1String, "<.+?>", new MatchEvaluator(ConvertMatchedStringToHtmlString));
		// Runs after tag replacement, so the quotes inside the generated font tag are
		// backslash-escaped too.
		htmlString = htmlString.Replace("\"", "\\\"");
		
		// A black font tag left open at the end of the input is closed here.
		if (needEndTag) {
			htmlString += "</font>";
		}
		
		return htmlString;
	}
	
	private static string ConvertMatchedStringToHtmlString(Match match)
	{
		// Tags are lowercased before comparison, so matching ignores case.
		string val = match.ToString().ToLower();
		if (val == "<^br^>")
			return "<br/>";
		else if (val.Contains("color"))
		{
			// Only this exact black color tag opens a font tag. Any other color tag closes an open
			// font, and is dropped if none is open.
			if (val == "<^color^{0,0,0,1}^>")
			{
				needEndTag = true;
				return "<font color=\"#000\">";		
			}	
			else if (needEndTag)
			{
				needEndTag = false;
				return "</font>";
				
			}
		}
		
		// Unrecognised tags, and color tags with nothing to close, are removed.
		return string.Empty;
	}
	#endregion
	
	#region Utility functions 
	/// <summary>
	/// Splits on '&amp;' and then '='. Pairs without '=' are skipped, only the text between the
	/// first and second '=' is used as the value, and a repeated key keeps its last value. Only
	/// values are unescaped, and '+' is not turned into a space: "x=1&amp;y=a%20b&amp;z" gives
	/// {x:"1", y:"a b"}. A null query throws.
	/// </summary>
	public static Hashtable GetQueryParameters(string query) {
        Hashtable ret = new Hashtable();
		Array devidedQuery = query.Split("&".ToCharArray());
		for (int i = 0; i < devidedQuery.Length; ++i) {
			Array a = devidedQuery.GetValue(i).ToString().Split("=".ToCharArray());
			if (a.Length < 2) {
				continue;
			}
			ret[a.GetValue(0).ToString()] = Uri.UnescapeDataString(a.GetValue(1).ToString());
		}
		return ret;
	}
	
	// This method to determine fittable part of store item to avatar
	public static string GetDressingCategory(string slug) {
		// The weapon check comes first: "rusty-revolver" gives "weapon". Otherwise the second
		// underscore segment is used when there are at least three segments and it is a known
		// category, so "male_hair_la01_01_preset02" gives "hair". Anything else gives an empty
		// string, and a null slug throws.
		string category = string.Empty;
		// weapon 
		if (slug.EndsWith("revolver") || 
			slug.EndsWith("rifle") ||
			slug.EndsWith("shotgun") ||
			slug.EndsWith("scope"))
		{
			category = AVATAR_INFO_WEAPON_KEY;
		}
		else {	
			string[] components = slug.Split('_');
			if (components.Length >= 3) {
				category = components[1];
				if (!GameUtils.DRESSING_CATEGORIES.Contains(category)) {
					category = String.Empty;
				}
			}
		}
		
		return category;
	}
	
	/// <summary>
	/// Returns true for two specific device names and false for all others.
	/// </summary>
	private static bool CheckAvatarShaderShouldFallback() {
		switch (SystemInfo.graphicsDeviceName) {
		case "Adreno 205":
		case "Adreno 200": return true;
		default: return false;
		}
	}
	
	public static bool IsBulletsItem(string slug) {
		// A null slug gives false rather than throwing.
		return slug != null && slug.StartsWith("bullets_");
	}
	
	/// <summary>
	/// Extract floats from a string, will skip chars which is not legal to be a part 
	/// of float format.
	/// </summary>
	/// <returns>
	/// an array of float.
	/// </returns>
	/// <param name='input'>
	/// Input string
	/// </param>
	public static float[] ExtractFloatsFromString(string input) {
		// Matches an optional sign followed by either a fractional number (".5", "1.5") or an
		// integer. The fractional form is tried first, so "1.5" is one match, not two. "{0,0,0,1}"
		// gives [0,0,0,1], and "v-2.5x3" gives [-2.5, 3]. No match gives null rather than an empty
		// array.
		Regex regex = new Regex("[-+]?(\\d*\\.\\d+|\\d+)");
		MatchCollection matches = regex.Matches(input);
		if (matches.Count == 0) {
			return null;
		}
		float[] result = new float[matches.Count];
		for (int i=0; i<matches.Count; i++) {
			// Invariant culture keeps '.' as the decimal separator whatever the device locale.
			result[i] = float.Parse(matches[i].Value, CultureInfo.InvariantCulture);
		}
		return result;
	}
	
	/// <summary>
	/// Uses the object's y scale, except when a UILabel is attached, in which case the label's text
	/// height is used.
	/// </summary>
	public static float GetWidgetHeight(GameObject go) {
		float ret = go.transform.localScale.y;
		if (go.GetComponent<UILabel>() != null) {
			ret = GetTextSize(go.GetComponent<UILabel>()).y;
		}
		
		return ret;
	}
	
	/// <summary>
	/// The label's relative size is scaled by its font size, or by 12 when it has no font.
	/// </summary>
	public static Vector2 GetTextSize(UILabel l) { 
	    if (l.font)
			return l.relativeSize * l.font.size;
	    else
			return l.relativeSize * 12;
	}

	/// <summary>
	/// Logs whether Unity's cache was cleared and the real time in seconds the call took.
	/// </summary>
	public static void CleanCache ()
	{
		float t0 = Time.realtimeSinceStartup;
		bool cleaned = Caching.CleanCache();
		float t1 = Time.realtimeSinceStartup;
		HNDebug.Log("[GameUtils CleanCache] cleaned? " + cleaned + ", time consumed: " + (t1-t0));
	}
	
	public static void LogCachingStatus() {
		StringBuilder builder = new StringBuilder();
		
		builder.Append("Caching status: {");
		builder.Append("enabled:"+Caching.enabled);
		builder.Append("spaceOccupied:"+Caching.spaceOccupied);
		builder.Append("}");
		
		HNDebug.Log(builder.ToString());
	}

	/// <summary>
	/// Adds two bundle names per dressing slug to the caller's set: the full slug and the slug with
	/// its last underscore segment dropped. The free dressings of both genders and the wildcat
	/// dressing are collected into a set first, so shared slugs are listed once.
	/// </summary>
	public static void PopulateNecessaryAssets(HashSet<string> assets)
	{
		HashSet<string>	slugs = new HashSet<string>();
		foreach (bool female in new bool[]{true, false}) {
			foreach (string slug in GameUtils.GetFreeDressing(female).Values) {
				slugs.Add(slug);
			}
		}
		foreach (string slug in GameUtils.GetWildcatDressing().Values) {
			slugs.Add(slug);
		}

		foreach (string slug in slugs) {
			assets.Add(slug + ".assetbundle");
			// Because \w also matches '_', the final "_segment" is dropped whenever there are at
			// least four segments: "male_hair_la01_01_preset02" gives "male_hair_la01_01", and
			// "female_head_normal_001" gives "female_head_normal". With fewer segments nothing
			// matches, the slug is unchanged, and the set absorbs the duplicate.
			string basic = Regex.Replace(slug, @"(\w+_\w+_\w+)_\w+", "$1");
			assets.Add(basic + ".assetbundle");
		}
	}
	
	/// <summary>
	/// Serves a two-level FAQ tree keyed by exact, case-sensitive strings. A "list" table holds a
	/// title plus child keys, and each child key can itself be passed back here: "FAQ" leads to
	/// list1 and list2, list1 to list11 through list18, and list2 to list21 and list22. A "content"
	/// table holds a title and text. Any other key gives an empty table.
	/// </summary>
	public static Hashtable GetFAQContents(string key) {
		Hashtable ret = new Hashtable();
		
		if (key == "FAQ") {
			ret.Add("type", "list");
			ret.Add("title", HNStrings.Get(HNString.FAQ_TITLE));
			ret.Add("list1", HNStrings.Get(HNString.FAQ_1_TITLE));
			ret.Add("list2", HNStrings.Get(HNString.FAQ_2_TITLE));						
		} else if (key == "list1") {
			ret.Add("type", "list");		
			ret.Add("title", HNStrings.Get(HNString.FAQ_1_TITLE));		
			ret.Add("list11", HNStrings.Get(HNString.FAQ_1_1_TITLE));
			ret.Add("list12", HNStrings.Get(HNString.FAQ_1_2_TITLE));
			ret.Add("list13", HNStrings.Get(HNString.FAQ_1_3_TITLE));
			ret.Add("list14", HNStrings.Get(HNString.FAQ_1_4_TITLE));
			ret.Add("list15", HNStrings.Get(HNString.FAQ_1_5_TITLE));
			ret.Add("list16", HNStrings.Get(HNString.FAQ_1_6_TITLE));
			ret.Add("list17", HNStrings.Get(HNString.FAQ_1_7_TITLE));
			ret.Add("list18", HNStrings.Get(HNString.FAQ_1_8_TITLE));
		} else if (key == "list11") {
			ret.Add("type", "content");		
			ret.Add("title", HNStrings.Get(HNString.FAQ_1_1_TITLE));		
			ret.Add("content", HNStrings.Get(HNString.FAQ_1_1_CONTENT));
		} else if (key == "list12") {
			ret.Add("type", "content");		
			ret.Add("title", HNStrings.Get(HNString.FAQ_1_2_TITLE));		
			ret.Add("content", HNStrings.Get(HNString.FAQ_1_2_CONTENT));
		} else if (key == "list13") {
			ret.Add("type", "content");		
			ret.Add("title", HNStrings.Get(HNString.FAQ_1_3_TITLE));		
			ret.Add("content", HNStrings.Get(HNString.FAQ_1_3_CONTENT));
		} else if (key == "list14") {
			ret.Add("type", "content");		
			ret.Add("title", HNStrings.Get(HNString.FAQ_1_4_TITLE));		
			ret.Add("content", HNStrings.Get(HNString.FAQ_1_4_CONTENT));
		} else if (key == "list15") {
			ret.Add("type", "content");		
			ret.Add("title", HNStrings.Get(HNString.FAQ_1_5_TITLE));		
			ret.Add("content", HNStrings.Get(HNString.FAQ_1_5_CONTENT));
		} else if (key == "list16") {
			ret.Add("type", "content");		
			ret.Add("title", HNStrings.Get(HNString.FAQ_1_6_TITLE));		
			ret.Add("content", HNStrings.Get(HNString.FAQ_1_6_CONTENT));
		} else if (key == "list17") {
			ret.Add("type", "content");		
			ret.Add("title", HNStrings.Get(HNString.FAQ_1_7_TITLE));		
			ret.Add("content", HNStrings.Get(HNString.FAQ_1_7_CONTENT));
		} else if (key == "list18") {
			ret.Add("type", "content");		
			ret.Add("title", HNStrings.Get(HNString.FAQ_1_8_TITLE));		
			ret.Add("content", HNStrings.Get(HNString.FAQ_1_8_CONTENT));
		} else if (key == "list2") {
			ret.Add("type", "list");		
			ret.Add("title", HNStrings.Get(HNString.FAQ_2_TITLE));		
			ret.Add("list21", HNStrings.Get(HNString.FAQ_2_1_TITLE));
			ret.Add("list22", HNStrings.Get(HNString.FAQ_2_2_TITLE));
		} else if (key == "list21") {
			ret.Add("type", "content");		
			ret.Add("title", HNStrings.Get(HNString.FAQ_2_1_TITLE));		
			ret.Add("content", HNStrings.Get(HNString.FAQ_2_1_CONTENT));
		} else if (key == "list22") {
			ret.Add("type", "content");		
			ret.Add("title", HNStrings.Get(HNString.FAQ_2_2_TITLE));		
			ret.Add("content", HNStrings.Get(HNString.FAQ_2_2_CONTENT));
		}
		
		return ret;
	}
	#endregion
}
