/// <summary>
/// Gathers the shared constants for the level-up screen. These are the keys used to read level-up
/// data, the prefab paths, the layout distances for its entries, separators and button, and the
/// keys for the store pages. All prefab paths but one are built from the same folder prefix, so a
/// change to PREFAB_PATH moves all of them at once.
/// </summary>
public class LevelUpConstants
{
    // level up data key
    public const string DATA_LEVEL_KEY = "level";
    public const string DATA_HP_KEY = "hp_key";
    public const string DATA_UNLOCKED_ITEMS_KEY = "unlocked_items";
    public const string DATA_UNLOCKED_DRESSSES_KEY = "unlocked_dresses";
    public const string DATA_UNLOCKED_FUNCS_KEY = "unlocked_funcs";
    public const string DATA_FUNCS_TO_LOCALIZE_KEY = "funcs_to_localize";

    // prefabs
    private const string PREFAB_PATH = "NGUI/LevelUp/";
    public const string LEVEL_UP_PREFAB_PATH = PREFAB_PATH + "LevelUpPrefab";
    public const string LEVEL_UP_GIFT_PREFAB_PATH = PREFAB_PATH + "Gift";
    /// <summary>
    /// This path does not use PREFAB_PATH. It is a folder under Store rather than a single prefab
    /// name.
    /// </summary>
    public const string LEVEL_UP_GIFT_ITEM_PREFAB_PATH = "Store/WeaponsAndGeneralItems/";
    public const string FUNC_GROUP_PREFAB_PATH = PREFAB_PATH + "FuncGroupPrefab";
    public const string GENERAL_GROUP_PREFAB_PATH = PREFAB_PATH + "GeneralGroupPrefab";
    public const string GENERAL_PREFAB_PATH = PREFAB_PATH + "GeneralPrefab";
    public const string FUNC_PREFAB_PATH = PREFAB_PATH + "FuncPrefab";

    public const float SEGMENT_VERTICAL_PADDING = 40;
    public const float FUNC_ENTRY_HEIGHT = 131; 								
    public const float FUNC_ENTRY_START_POS_Y = -80;
    public const float FUNC_ENTRY_VERTICAL_PADDING = 120;
    public const float SEPARATOR_VERTICAL_PADDING = 124;				
	
    // yee haw button	
    public const float YEE_HAW_BUTTON_PADDING_BOTTOM = 40;
    public const float YEE_HAW_BUTTON_HEIGHT = 72;    

    // pages key
	public const string PAGE_GENERAL_STORE = "general-store";
	public const string PAGE_WESTERN_WEAR = "western-wear";
	public const string PAGE_GUN_SHOP = "gun-shop";
	public const string PAGE_INDIAN_TRADING_POST = "indian-trading-post";
}
