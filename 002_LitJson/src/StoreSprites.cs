/// <summary>
/// Store sprite name constants in popup, category, color and item groups; the last three each pair
/// a selected background with a plain one. CATEGORY_SELECTED_BG and ITEM_SELECTED_BG hold the same
/// name, and CATEGORY_PREFIX is only a name prefix.
/// </summary>
public class StoreSprites
{
	public const string POPUP_WAMPUM_BACKGROUND = "StorePopup_Wampum_btn";
	public const string POPUP_GOLD_BACKGROUND = "StorePopup_Silver_btn";
	
	public const string POPUP_WAMPUM_VERTICAL_LINE = "wampum_line_btn";
	public const string POPUP_GOLD_VERTICAL_LINE = "silver_line_btn";

	public const string CATEGORY_SELECTED_BG = "wear-selected-bg";
	public const string CATEGORY_BG = "western-border";
	public const string CATEGORY_PREFIX = "category-";
	
	public const string COLOR_SELECTED_BG = "color_selected_bg";
	public const string COLOR_BG = "color_bg";
	
    public const string ITEM_SELECTED_BG = "wear-selected-bg";
    public const string ITEM_BG = "room-items-background";
    public const string ITEM_MARK = "room-items-mark";
    public const string ITEM_QTY = "room-items-quantity";
}
