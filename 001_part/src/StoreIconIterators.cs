/*
 * Builds NGUI icon grids for the store's categories and colors, all using one selection scheme.
 * The base class maps each key to its icon transform and highlights the selected icon by swapping
 * the sprite name and scale of the child at bgTransformPath; subclasses set those images in Init,
 * which Awake calls. Each LoadDataCo clears the grid, spawns one icon per entry wired to the given
 * onClick, repositions the grid and broadcasts SELECT_EVENT with the key to select, leaving the
 * selection itself to the listener. isLoadingData is true while a load runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreBaseIconGroupViewController : HNViewController
{
    public GameObject singleIconPrefab;
    /// <summary>
    /// Maps a category name or color slug to its icon; Clear empties it through
    /// StoreCommon.ClearTransformDict and drops the selection.
    /// </summary>
    protected Dictionary<string, Transform> singleIconTransformDict = new Dictionary<string, Transform>();
    public string SelectedIconKey
    {
        get { return selectedIconKey; }
    }
    protected string selectedIconKey;

    protected bool isLoadingData = false;
    public bool IsLoadingData
    {
        get { return isLoadingData; }
    }

    // 只是单纯用来找孩子
    public string bgTransformPath;

    protected string selectedImageName;
    protected Vector3 selectedImageScale;
    protected string unselectedImageName;
    protected Vector3 unselectedImageScale;

    public override void Awake()
    {
        Init();
    }

    protected virtual void Init()
    {

    }

    public virtual void Clear()
    {
        StoreCommon.ClearTransformDict(singleIconTransformDict);
        selectedIconKey = null;
    }

    /// <summary>
    /// Returns false and attaches no click handler when the object has no UIButton; the idle color
    /// is fgColor, while hover and pressed are white.
    /// </summary>
    protected virtual bool InitButtonScript(GameObject go, Color fgColor, UIEventListener.VoidDelegate onClick)
    {
        UIButton btnScript = go.GetComponent<UIButton>();

        if (btnScript == null)
        {
            return false;
        }
        btnScript.enabled = true;
        btnScript.defaultColor = fgColor;
        btnScript.hover = btnScript.pressed = Color.white;
        UIEventListener.Get(go).onClick = onClick;

        return true;
    }

    public virtual void SelectIcon(string newKey)
    {
        // A null key or the current key changes nothing.
        if (newKey == null) { return; }
        if (selectedIconKey == newKey) { return; }

        // 之前有选中东西，将选中的东西反选
        if (selectedIconKey != null)
        {
            // The previous icon is unhighlighted before the new key is looked up, so an unknown
            // key leaves nothing highlighted while selectedIconKey keeps its old value.
            SetIconSelected(singleIconTransformDict[selectedIconKey], false);
        }

        if (!singleIconTransformDict.ContainsKey(newKey)) { return; }
        // 现在选中的东西正选
        selectedIconKey = newKey;
        SetIconSelected(singleIconTransformDict[selectedIconKey], true);
    }

    private void SetIconSelected(Transform icon, bool selected)
    {
        // A missing icon, path or background child makes this a silent no-op.
        if (icon == null || bgTransformPath == null || icon.Find(bgTransformPath) == null) { return; }
        UISprite spr = icon.Find(bgTransformPath).gameObject.GetComponent<UISprite>();
        spr.spriteName = selected ? selectedImageName : unselectedImageName;
        spr.transform.localScale = selected ? selectedImageScale : unselectedImageScale;
    }
}

public class StoreCategoriesViewController : StoreBaseIconGroupViewController
{
    public UIGrid rootGrid;

    /// <summary>
    /// Both states use the same scale here, so only the sprite changes on selection.
    /// </summary>
    protected override void Init()
    {
        bgTransformPath = "Background";
        selectedImageName = "wear-selected-bg";
        selectedImageScale = new Vector3(93, 92, 1);
        unselectedImageName = "western-border";
        unselectedImageScale = new Vector3(93, 92, 1);
    }

    /// <summary>
    /// Expects the data keys genderName, needCategories and onClick, plus categoryInfos when
    /// needCategories is true; autoPopupItemSlug is optional.
    /// </summary>
    public override System.Collections.IEnumerator LoadDataCo(System.Collections.Hashtable data)
    {
        isLoadingData = true;
        Clear();
        string genderName = (string) data["genderName"];
        bool needCategories = (bool) data["needCategories"];
        string firstIconKey = "";
        UIEventListener.VoidDelegate onClick = data["onClick"] as UIEventListener.VoidDelegate;
        string autoPopupItemSlug = data.ContainsKey("autoPopupItemSlug") ? (string)data["autoPopupItemSlug"] : null;
        
        // 类别，上、下、裤、首饰
        // 告诉商店生成的大类们
        if (needCategories)
        {
            List<StoreCategoryInfo> categoryInfos = data["categoryInfos"] as List<StoreCategoryInfo>;
            // Defaults to the first category, so categoryInfos must not be empty; a category that
            // contains autoPopupItemSlug replaces it, and the last such category wins.
            firstIconKey = categoryInfos[0].name;

            for (int i = 0; i < categoryInfos.Count; i++)
            {
				StoreCategoryInfo oneCategoryInfo = categoryInfos[i];
                string categoryName = oneCategoryInfo.name;

                if (autoPopupItemSlug != null && oneCategoryInfo.GetItemInfo(autoPopupItemSlug) != null)
                {
                    firstIconKey = categoryName;
                }

                // Index 7 gives a name starting "007-Category"; the zero padding keeps name order
                // equal to list order up to 1000 entries.
                GameObject categoryObj = NGUITools.AddChild(gameObject, singleIconPrefab);
                // 按照从左到右的顺序显示
                categoryObj.name = string.Format("{0:000}-Category{1}", i, Misc.ToTitleCase(categoryName));

                UISprite fg = categoryObj.transform.Find("Foreground").gameObject.GetComponent<UISprite>();
                fg.spriteName = GetCategorySpriteName(genderName, categoryName);
                fg.transform.localScale = unselectedImageScale;
                fg.MakePixelPerfect();

                // Category buttons always rest at white.
                InitButtonScript(categoryObj, Color.white, onClick);
                singleIconTransformDict[categoryName] = categoryObj.transform;
            }
        }

        rootGrid.Reposition();
        isLoadingData = false;
        // Without categories the broadcast key is the empty string.
        Messenger.Broadcast<string, string>(MessengerEventType.SELECT_EVENT, "OnCategory", firstIconKey);
        yield break;
    }

    /// <summary>
    /// ("female", "top") gives "category-female-top", and a null or empty gender gives
    /// "category-top".
    /// </summary>
    private string GetCategorySpriteName(string genderName, string categoryName)
    {
        string spriteName = "category-";
        if (!string.IsNullOrEmpty(genderName))
        {
            spriteName += genderName + "-";
        }
        return spriteName + categoryName;
    }
}

public class StoreColorsViewController : StoreBaseIconGroupViewController
{
    private static int COLOR_NUM_PER_LINE = 3;

    public UIGrid rootGrid;
    public int colorLineNum;

    protected override void Init()
    {
        colorLineNum = 0;
        this.bgTransformPath = "Background";
        this.selectedImageName = "color_selected_bg";
        this.selectedImageScale = new Vector3(103, 57, 1);
        this.unselectedImageName = "color_bg";
        this.unselectedImageScale = new Vector3(92, 48, 1);
    }

    public override System.Collections.IEnumerator LoadDataCo(System.Collections.Hashtable data)
    {
        isLoadingData = true;
        Clear();
        UIEventListener.VoidDelegate onClick = data["onClick"] as UIEventListener.VoidDelegate;

        // An empty list sets colorLineNum to 0 and returns without repositioning or broadcasting.
        List<StoreColorInfo> colorInfos = data["colorInfos"] as List<StoreColorInfo>;

        // 每个类型的衣服要求的颜色数量都不一样，要重新计算生成东西的个数
        if (colorInfos.Count == 0)
        {
            colorLineNum = 0;
            isLoadingData = false;
            yield break;
        }

        // Ceiling division: 7 colors give (7 + 2) / 3 = 3 lines, and 6 colors give 2.
        colorLineNum = (colorInfos.Count + COLOR_NUM_PER_LINE - 1) / COLOR_NUM_PER_LINE ;

        // data must hold selectedColorSlug. When it is empty, the first color's slug is used, and
        // only the first, since the value is no longer empty afterwards.
        string selectedColorSlug = data["selectedColorSlug"].ToString();

        for (int i = 0; i < colorInfos.Count; i++)
        {
            GameObject colorObject = NGUITools.AddChild(gameObject, singleIconPrefab);

            UISprite fg = colorObject.transform.Find("Foreground").gameObject.GetComponent<UISprite>();
            string colorString = colorInfos[i].color;
            fg.color = NGUITools.ParseColor(colorString, 1);

            // 出现第一个颜色值
            string slug = colorInfos[i].slug;
            if (string.IsNullOrEmpty(selectedColorSlug))
            {
                selectedColorSlug = slug;
            }

            colorObject.name = string.Format("{0:000}-Color-{1}", i, slug);
            singleIconTransformDict[slug] = colorObject.transform;

            // The button's idle color is the swatch's own parsed color.
            this.InitButtonScript(colorObject, fg.color, onClick);
        }
        yield return null;
        // 贴色块图片的时候 UISprite 好像需要跑一帧，所以 Reposition 需要跑在下一帧
        rootGrid.Reposition();
        isLoadingData = false;
        // The selection is broadcast only after the one-frame wait and the reposition.
        Messenger.Broadcast<string, string>(MessengerEventType.SELECT_EVENT, "OnColor", selectedColorSlug);
    }
}
