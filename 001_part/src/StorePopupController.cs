/*
 * Drives a store item detail popup: Show moves it on screen, fills it from a Hashtable through
 * LoadDataCo and scales it in, while Hide destroys the item's 3D displayer or image loader and
 * scales it out. Both transitions end in tween callbacks that wait two frames and then clear
 * isTweening. After showing, the callback enables the buy or use button and the close button;
 * after hiding, it moves the popup off screen and resets labels, buttons and scales. For weapons,
 * LoadDataCo also sends a detail request, and the reply fills the weapon stats table. Items whose
 * slug starts with "safe" get a countdown label that refreshes every 0.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Because of ExecuteInEditMode, Update also runs in the editor, so the first-frame layout below is
/// applied there too.
/// </summary>
[ExecuteInEditMode]
public class StorePopupController : HNViewController {
    /// <summary>
    /// X position used while the popup is visible; HIDE_POSITION_X parks it off screen once the
    /// hide tween ends.
    /// </summary>
    const float SHOW_POSITION_X = 128;
    const float HIDE_POSITION_X = 1000;
    /// <summary>
    /// Target scale for the hide tween, and the Y scale given to itemImage when a 3D displayer
    /// replaces the flat image.
    /// </summary>
    const float HIDE_SCALE = 0.01f;
    const float TEXT_LEFT_INDENT = 302;
    const float TEXT_MID_INDENT = 152;
    const float R_L_TEXT_MID_INDENT = 140;
    const float TOP_MARGIN_BG = 10;
    const float TOP_MARGIN_BG_SHADOW = 2;
    const float TOP_MARGIN_UPPER_TABLE = 17;
    const float TOP_MARGIN_QTY = 40;
    const float BOTTOM_MARGIN_LOWER_TABLE = 70;
    const float TIMER_LABEL_Y_OFFSET = 24;
    const float TWEEN_DURATION = 0.2f;
    const string UPDATE_TIMER_FUNCTION = "UpdateTimer";
    const string FLASH_QTY_LABEL_FUNCTION = "StartFlashQtyLabel";
    const int MAX_PRICE_LABEL_WIDTH = 120;
    const int STD_BUY_LABEL_WIDTH = 88;
    const int BUY_BTN_RIGHT_POS_X = 135;
    const int VERTICAL_LINE_DISTANCE_FROM_PRICE = 15;
    const int NARROW_VERTICAL_LINE_DISTANCE_FROM_PRICE = 10;
    
    /// <summary>
    /// Set true by Show and cleared only two frames after the hide tween ends, so Hide before then
    /// still sees it as showing.
    /// </summary>
    private bool isShowing = false;
    public bool IsShowing{
        get{ return isShowing;}
    }
    /// <summary>
    /// Blocks Show and Hide while a scale tween runs; it is cleared in OnShowCompleteCo or
    /// OnHideCompleteCo.
    /// </summary>
    private bool isTweening = false;
    private bool firstUpdate = true;
    private bool isFlashingQty = false;
    
    public StoreViewController    outerViewController;
    
    // other children gui elements
    public UITable      upperTable;
    public UITable      lowerTable;
    
    public UISprite     background;
    public UISprite     backgroundShadow;
    
    public UILabel      nameLabel;
    public UILabel                  effectDescLabel;
    public UILabel      descLabel;
    public UILabel                  descRightLabel;
    public UILabel                  descRightPlaceHolder;
    public UILabel      desc2Label;
    public UILabel                  saleLabel;
    public UILabel                  saleLinkLabel;
    public UILabel      levelLabel;
    
    public UILabel      priceLabel;
    public UISprite     verticalLine;
    public UISprite     buyButtonBackground;
    public UILabel      buyLabel;
    
    public UITexture    itemImage;
    
    /// <summary>
    /// -1 means no original scale has been recorded, so ResetContents restores a Y scale only after
    /// LoadDataCo has saved one.
    /// </summary>
    private float topPlaceHolderOriginalYScale = -1;
    private float itemImageOriginalYScale = -1;
    
    public CustomUIButton               useButton;
    public CustomUIButton               buyButton;
    public CustomUIButton               closeButton;
    
    public GameObject                   qtyRoot;
    public UILabel                      qtyLabel;
    
    public UIRoot       uiRoot;
    
    public UILabel      topPlaceHolder;
    public UILabel      timerLabel;
    
    private bool isLoadingData = false;
    public bool IsLoadingData{
        get{ return isLoadingData;}
    }
    
    private StoreItemImageLoader imageLoader;
    private Store3DItemDisplayer itemDisplayer;
    
    private Texture defaultImageTexture;
    
    /// <summary>
    /// Decided by ShowBuyOrUseBtn but applied later, when the show tween completes or after a
    /// purchase, so the buttons stay in their reset state during the tween.
    /// </summary>
    private bool enableBuyUseBtnAtStart = false;
    
    // for item detail ask
    private string slug;
    public string Slug{
        get { return slug;}
    }
    
    private bool isWeapon;
    public GameObject   GangLogos;
    public GameObject   GeneralTable;
    public GameObject   WeaponTable;
    public UILabel      WeaponName;
    public UILabel      WeaponMagazine;
    public UILabel      WeaponDamage;
    public UILabel      WeaponHeadshotDamage;
    public UILabel      WeaponRPM;
    public UILabel      WeaponRadius;
    public UILabel      WeaponDescription;
    
    public GameObject   EpicLogo;
    
    /// <summary>
    /// True when the critical info has a positive Wampum price; it tints weapon names, shows
    /// EpicLogo and controls colour-tag removal in the weapon stats.
    /// </summary>
    private bool isDiamond = false;
    
    public void Start() {
        base.ShouldResponse = false;
        
        defaultImageTexture = itemImage.mainTexture as Texture2D;
        addEventListener();
    }
    
    /// <summary>
    /// Sizes everything once, from uiRoot.manualHeight. For example, with a height of 640 the
    /// background Y scale becomes 620 and the shadow 636. The upper table goes to y 303, the
    /// quantity root to 280, the lower table to -250, and the timer label to 620 / 2 - 24 = 286.
    /// </summary>
    public void Update() {
        if(firstUpdate) {
            firstUpdate = false;
            
            // resize items
            Vector3 bgScale = background.transform.localScale;
            bgScale.y = uiRoot.manualHeight - 20;
            background.transform.localScale = bgScale;
            
            Vector3 bgShadowScale = backgroundShadow.transform.localScale;
            bgShadowScale.y = uiRoot.manualHeight - 4;
            backgroundShadow.transform.localScale = bgShadowScale;

            Vector3 upperTablePos = upperTable.transform.localPosition;
            upperTablePos.y = uiRoot.manualHeight / 2 - TOP_MARGIN_UPPER_TABLE;
            upperTable.transform.localPosition = upperTablePos;
            
            Vector3 qtyPos = qtyRoot.transform.localPosition;
            qtyPos.y = uiRoot.manualHeight / 2 - TOP_MARGIN_QTY;
            qtyRoot.transform.localPosition = qtyPos;
            
            Vector3 lowerTablePos = lowerTable.transform.localPosition;
            lowerTablePos.y = BOTTOM_MARGIN_LOWER_TABLE - uiRoot.manualHeight / 2;
            lowerTable.transform.localPosition = lowerTablePos;
            
            Vector3 timerLabelPos = timerLabel.transform.localPosition;
            // This reads the background scale set a few lines above, so it has to run after that
            // assignment.
            timerLabelPos.y = background.transform.localScale.y / 2 - TIMER_LABEL_Y_OFFSET;
            timerLabel.transform.localPosition = timerLabelPos;
            
        }
    }
    
    /// <summary>
    /// Pairs with the listener added in Start, so the popup stops receiving the category event
    /// while disabled.
    /// </summary>
    public void OnDisable() {
        removeEventListener();
    }
    
    private void addEventListener() {
        Messenger.AddListener(MessengerEventType.ALL_CATEGORY_GENERATED, OnAllCategoryGenerated);
    }

    private void removeEventListener() {
        Messenger.RemoveListener(MessengerEventType.ALL_CATEGORY_GENERATED, OnAllCategoryGenerated);
    }    
    
    private void OnAllCategoryGenerated() {
        StartCoroutine(EnableCloseButtonCo());
    }
    
    /// <summary>
    /// For 3D items, the close button is enabled only after the displayer reports
    /// popupShowComplete; this loop polls that flag once per frame. Without a displayer, it logs
    /// and leaves the button as it is.
    /// </summary>
    private IEnumerator EnableCloseButtonCo() {
        if(null == itemDisplayer) {
            HNDebug.Log( string.Format( "[StoreViewController itemDisplayer is not set]" ) );
            yield break;
        }
        
        while(!itemDisplayer.popupShowComplete) {
            yield return null;
        }
        HNDebug.Log("[StorePopupController] enable PopupController close button");
        RefreshCloseButton(true);
    }
    
    /// <summary>
    /// Counts down to the player's safe expiry time, started and stopped by name, and hides the
    /// label when the time runs out. From one day up, it shows whole days: for example, 90061
    /// seconds gives daysLeft 1 and the singular suffix. Below one day, it shows hours, minutes and
    /// seconds: for example, 3725 seconds gives 1, 2 and 5.
    /// </summary>
    IEnumerator UpdateTimer() {
        double safeStatusTime = UserContext.instance.me.Money_in_safe_expire_time;
        NGUITools.SetActive(timerLabel.gameObject, true);
        
        while(true) {
            double safeStatusTimeLeft = SafeBoxController.CalculateTimeSpanToNow(safeStatusTime);
            if(safeStatusTimeLeft <= 0) {
                NGUITools.SetActive(timerLabel.gameObject, false);
                yield break;
            } else {
                if(safeStatusTimeLeft >= 24 * 60 * 60) {
                    // The cast binds before the division, so the seconds are truncated to an int
                    // and then divided as integers.
                    int daysLeft = (int)safeStatusTimeLeft / (24 * 60 * 60);
                    string daySuffix = daysLeft > 1 ? 
                        HNStrings.Get(HNString.PAY_DAYS_LEFT_DURATION_PREFIX) :
                        HNStrings.Get(HNString.PAY_DAY_LEFT_DURATION_PREFIX);
                    HNLocalizationUtils.SetUILabelText(
                        timerLabel,
                        string.Format(HNStrings.Get(HNString.INFO_FORMAT_SAFE_DAYS_LEFT_BUY_FOR_DAY), daysLeft, daySuffix)
                    );
                } else {
                    string timerTextFormat = HNStrings.Get(HNString.INFO_FORMAT_SAFE_LIFETIME_BUY_FOR_HOUR);
                    int hoursLeft = (int)(safeStatusTimeLeft / (60 * 60));
                    int minsLeft = (int)(safeStatusTimeLeft % (60 * 60)) / 60;
                    int secsLeft = (int)(safeStatusTimeLeft % 60);
                    
                    HNLocalizationUtils.SetUILabelText(
                        timerLabel,
                        string.Format(
                            timerTextFormat,
                            hoursLeft,
                            minsLeft,
                            secsLeft
                        )
                    );
                }
            }
            // Refreshes at the tween duration, five times a second; the loop ends only through the
            // zero check or StopCoroutine.
            yield return new WaitForSeconds(TWEEN_DURATION);
        }
    }
    
    /// <summary>
    /// Shows exactly the GangLogos children whose upper-cased object name maps to the given gang,
    /// and hides the rest. EpicLogo appears only for a diamond-priced weapon.
    /// </summary>
    private void UpdateGangLogo(StoreClothesGang gang) {
        for (var i = 0; i < GangLogos.transform.childCount; i++) {
            GangLogos.transform.GetChild(i).gameObject.SetActive(StoreClothesGangGetter.GetClothesGangFromString(GangLogos.transform.GetChild(i).gameObject.name.ToUpper()) == gang);
        }
        EpicLogo.SetActive (isDiamond && isWeapon);
    }
    
    #region LOAD_DATA
    
    /// <summary>
    /// Requests weapon details for the current slug, with quantity 0; the reply arrives in
    /// OnItemTransactionResponseMessage, which fills the weapon labels.
    /// </summary>
    private IEnumerator AskForItemDetails() {
        ItemTransactionMessage msg = new ItemTransactionMessage();
        msg.Slug = slug;
        msg.Qty = 0;
        SocketsManager.instance.Send(msg);
        
        yield return 0;
    }
    
    /// <summary>
    /// The Hashtable must hold itemCriticalInfo, itemInfo, onlyOne, wearing, dressingCategory and
    /// itemDisplayer, and also placeHolderSize when a displayer is given. The bool and string casts
    /// make a missing key fail here.
    /// </summary>
    public override IEnumerator LoadDataCo (System.Collections.Hashtable data)
    {   
        isLoadingData = true;   // loading
        
        TItem criticalInfo = data["itemCriticalInfo"] as TItem;
        
        // Set before PopulateBasicInfo, because that method reads isDiamond for the weapon name
        // colour and the epic logo.
        isDiamond = ((criticalInfo != null) && (criticalInfo.Wampum > 0));
        
        PopulateBasicInfo(data["itemInfo"] as StoreItemInfo);                       // basic item infos

        StartCoroutine(PopulatePrice(criticalInfo));
        Debug.Log ("AHOJ!!!! " + (criticalInfo != null ? criticalInfo.Required_level.ToString() : "null"));
        // A negative required level also marks the item as single-owned; PopulatePrice shows the
        // absolute value of that level.
        bool onlyOne = (bool)data["onlyOne"] || (criticalInfo != null && criticalInfo.Required_level < 0);
        int qty = PopulateQty(criticalInfo, onlyOne);                               // player already owns how much of them
        bool wearing = (bool)data["wearing"];                                       // player is wearing this
        ShowBuyOrUseBtn(qty, onlyOne, wearing, (string)data["dressingCategory"]);   // show which btn
        
        itemDisplayer = data["itemDisplayer"] as Store3DItemDisplayer;
        
        // With a 3D displayer, the flat image is collapsed and the top placeholder is stretched to
        // reserve space for the model. The original Y scales are saved so ResetContents can
        // restore them.
        if ((bool)itemDisplayer) {
            itemImageOriginalYScale = itemImage.transform.localScale.y;
            Vector3 tmp = itemImage.transform.localScale;
            tmp.y = HIDE_SCALE;
            itemImage.transform.localScale = tmp;
            
            topPlaceHolderOriginalYScale = topPlaceHolder.transform.localScale.y;
            tmp = topPlaceHolder.transform.localScale;
            tmp.y = (float)data["placeHolderSize"];
            topPlaceHolder.transform.localScale = tmp;
        } else {
            // Flat items get their picture from an image loader, which calls OnItemImageSet when
            // the texture arrives.
            InitializeImageLoader((data["itemInfo"] as StoreItemInfo).slug);  // only non-3d item has image loader
        }
        
        if (!string.IsNullOrEmpty(slug) && slug.StartsWith("safe")) {
            StartCoroutine(UPDATE_TIMER_FUNCTION);
        }
        
        // Reposition runs two frames after the content was set, by which time PopulatePrice has
        // finished its own one-frame wait and price layout.
        yield return 0;
        yield return 0;
        Reposition();
        
        isLoadingData = false;  // load over
    }
    
    /// <summary>
    /// Refreshes quantity and buttons after a purchase. Unlike LoadDataCo, onlyOne here comes only
    /// from the data, and wearing is passed as true.
    /// </summary>
    public void UpdateDataAfterBuy(System.Collections.Hashtable data) {
        bool onlyOne = (bool)data["onlyOne"];
        TItem criticalInfo = data["itemCriticalInfo"] as TItem;
        int qty = PopulateQty(criticalInfo, onlyOne);
        
        if (qty > 0 && !onlyOne) {
            isFlashingQty = true;
            // Stopping by name before restarting keeps only one flash running. This works only
            // because both coroutines are started with the same string name.
            StopCoroutine(FLASH_QTY_LABEL_FUNCTION);
            StartCoroutine(FLASH_QTY_LABEL_FUNCTION);
        }
        
        ShowBuyOrUseBtn(qty, onlyOne, true, (string)data["dressingCategory"]);
        UpdateBuyUseBtnStatus(enableBuyUseBtnAtStart);
        
        if (!string.IsNullOrEmpty(slug) && slug.StartsWith("safe")) {
            StopCoroutine(UPDATE_TIMER_FUNCTION);
            StartCoroutine(UPDATE_TIMER_FUNCTION);
        }
    }
    
    /// <summary>
    /// Ping-pongs the quantity root between its current scale and 0.7 every 0.35 seconds. It stops
    /// after 1.4 seconds, which is four legs or two shrink-and-grow cycles, and then resets the
    /// scale to one.
    /// </summary>
    private IEnumerator StartFlashQtyLabel() {
        float flashTime = 0.35f;
        iTween.ScaleTo(qtyRoot, iTween.Hash(
            "scale",        0.7f * Vector3.one, 
            "looptype",     iTween.LoopType.pingPong,
            "time",         flashTime,
            "easetype",     iTween.EaseType.linear
        ));
        
        yield return new WaitForSeconds(flashTime * 4);
        
        StopFlashQtyLabel();
    }
    
    /// <summary>
    /// The isFlashingQty guard makes this a no-op when nothing is flashing, so ResetContents can
    /// call it unconditionally.
    /// </summary>
    private void StopFlashQtyLabel() {
        if (isFlashingQty) {
            isFlashingQty = false;
            iTween.Stop(qtyRoot);
            qtyRoot.transform.localScale = Vector3.one;
        }
    }

    
    /// <summary>
    /// An item counts as a weapon when gunClass is non-empty; that choice switches between the
    /// weapon table and the general table. Optional labels are activated only when their text
    /// exists, and ResetContents deactivates them again.
    /// </summary>
    private void PopulateBasicInfo(StoreItemInfo itemInfo) {
        slug = itemInfo.slug;
        isWeapon = !string.IsNullOrEmpty(itemInfo.gunClass);
        GeneralTable.SetActive(!isWeapon);
        WeaponTable.SetActive(isWeapon);
        
        if (isWeapon) {
            HNLocalizationUtils.SetUILabelText(WeaponName, string.IsNullOrEmpty(itemInfo.title) ? string.Empty : itemInfo.title);
            
            if (!string.IsNullOrEmpty(itemInfo.desc)) {
                HNLocalizationUtils.SetUILabelText(WeaponDescription, itemInfo.desc);
            }
            
            // Only shotgun slugs show the spread-radius line.
            if (Slug.Contains("shotgun")) {
                NGUITools.SetActive(WeaponRadius.gameObject, true);
            } else {
                NGUITools.SetActive(WeaponRadius.gameObject, false);
            }
            if (isDiamond) {
                WeaponName.color = epicColor;
            } else {
                WeaponName.color = Color.black;
            }
        } else {
            HNLocalizationUtils.SetUILabelText(nameLabel, string.IsNullOrEmpty(itemInfo.title) ? string.Empty : itemInfo.title);
            
            if (!string.IsNullOrEmpty(itemInfo.effectDesc)) {
                NGUITools.SetActive(effectDescLabel.gameObject, true);
                HNLocalizationUtils.SetUILabelText(effectDescLabel, itemInfo.effectDesc);
            }
            
            HNLocalizationUtils.SetUILabelText(descLabel, string.IsNullOrEmpty(itemInfo.desc) ? string.Empty : itemInfo.desc);
            
            if (!string.IsNullOrEmpty(itemInfo.descRight)) {
                NGUITools.SetActive(descRightLabel.gameObject, true);
                NGUITools.SetActive(descRightPlaceHolder.gameObject, true);
                HNLocalizationUtils.SetUILabelText(descRightLabel, itemInfo.descRight);
            }
            
            if (!string.IsNullOrEmpty(itemInfo.desc2)) {
                NGUITools.SetActive(desc2Label.gameObject, true);
                HNLocalizationUtils.SetUILabelText(desc2Label, itemInfo.desc2);
            } else if (!string.IsNullOrEmpty(itemInfo.gunClass)) {
                NGUITools.SetActive(desc2Label.gameObject, true);
                HNLocalizationUtils.SetUILabelText(desc2Label, itemInfo.gunClass);
            }
        }
        
        
        if (isWeapon) {
            StartCoroutine(AskForItemDetails());
        }

        UpdateGangLogo(itemInfo.dressGang);
    }
    
    private static Color GOLD_BUTTON_LABEL_COLOR = new Color(16f/255, 49f/255, 66f/255);    // 经验证的对应正确色
    private static Color WAMPUM_BUTTON_LABEL_COLOR = new Color(1f, 1f, 1f); // 经验证的对应正确色
    
    private static Color epicColor = new Color (0.99609375f, 0.48046875f, 0.06640625f);
    
    /// <summary>
    /// Fills the level and price labels, choosing Wampum or Price by whether Wampum is positive.
    /// After one frame, it places the divider and the buy label from the price text width. The
    /// "#,###" format turns 1500 into "1,500", and turns 0 into an empty string.
    /// </summary>
    private IEnumerator PopulatePrice(TItem criticalInfo) {
        if (null != criticalInfo) {
            HNLocalizationUtils.SetUILabelText(levelLabel, string.Format(HNStrings.Get(HNString.USE_AT_LEVEL_TXT), Mathf.Abs(criticalInfo.Required_level)));
            
            Color labelColor = WAMPUM_BUTTON_LABEL_COLOR;
            if (criticalInfo.Wampum > 0) {
                HNLocalizationUtils.SetUILabelText(priceLabel, criticalInfo.Wampum.ToString("#,###"));
                verticalLine.spriteName = "wampum_line_btn";
                buyButtonBackground.spriteName = "StorePopup_Wampum_btn";
            } else {
                HNLocalizationUtils.SetUILabelText(priceLabel, criticalInfo.Price.ToString("#,###"));
                verticalLine.spriteName = "silver_line_btn";
                buyButtonBackground.spriteName = "StorePopup_Silver_btn";
            }
            
            buyLabel.color      = labelColor;
            priceLabel.color    = labelColor;
            
            // For the button tween targets that are the buy or price label, this overwrites the
            // matching entry in the button's defaultColor buffer, so the stored colour equals the
            // label colour just set.
            for(int i = 0; i < buyButton.tweenTargets.Length; i++) {
                GameObject go = buyButton.tweenTargets[i];
                if(go == buyLabel.gameObject || go == priceLabel.gameObject) {
                    buyButton.defaultColor.buffer[i] = labelColor;
                }
            }
            
            // Waits a frame before reading priceLabel.relativeSize, so the measurement is taken
            // after the new text was set.
            yield return 0;

            priceLabel.shrinkToFit  = true;
            priceLabel.lineWidth    = MAX_PRICE_LABEL_WIDTH;

            // The price width is the rendered width capped at lineWidth. For example, a
            // relativeSize.x of 3.5 at font size 24 gives 84, which is under the cap of 120, so
            // the divider goes to price x + 84 + 15.
            int priceLabelWidth = (int)(priceLabel.relativeSize.x * priceLabel.font.size > priceLabel.lineWidth ? priceLabel.lineWidth : priceLabel.relativeSize.x * priceLabel.font.size);
            
            Vector3 verticalLinePos = verticalLine.transform.localPosition;
            verticalLinePos.x = priceLabel.transform.localPosition.x + priceLabelWidth + VERTICAL_LINE_DISTANCE_FROM_PRICE;
            verticalLine.transform.localPosition = verticalLinePos;
            
            buyLabel.shrinkToFit = true;
            
            // This is the space left between the divider and the button's right edge at 135. For
            // example, with the divider at 60, the space is 75, below 88, so lineWidth becomes 75.
            // The label is centred at the divider's x plus its X scale plus 37.5.
            int availableBuyLabelWidth = (int)(BUY_BTN_RIGHT_POS_X - verticalLine.gameObject.transform.localPosition.x);
            buyLabel.lineWidth = availableBuyLabelWidth < STD_BUY_LABEL_WIDTH ? availableBuyLabelWidth : STD_BUY_LABEL_WIDTH;
            
            Vector3 pos = buyLabel.transform.localPosition;
            pos.x = CalPosX(verticalLine.gameObject) + (availableBuyLabelWidth / 2.0f);
            buyLabel.transform.localPosition = pos;
        }
    }
    
    /// <summary>
    /// Treats the object's X scale as its width, so the result is its right edge in local space.
    /// </summary>
    private float CalPosX(GameObject leftObject) {
        return leftObject.transform.localPosition.x + leftObject.transform.localScale.x;
    }
    
    /// <summary>
    /// Owned quantity plus one extra during tutorial steps 16 to 23. The quantity label is shown
    /// only for multi-owned items with a count; otherwise it stays in the hidden state from
    /// ResetContents.
    /// </summary>
    private int PopulateQty(TItem criticalInfo, bool onlyOne) {
        int qty = 0;
        if (null != criticalInfo) {
            qty = criticalInfo.Owned_qty;
        }
        
        if (TutorialUtils.CurrentFixedStep >= 16 && TutorialUtils.CurrentFixedStep <= 23) {
            qty += 1;
        }
        
        if (qty > 0 && !onlyOne) {
            NGUITools.SetActive(qtyRoot, true);
            HNLocalizationUtils.SetUILabelText(qtyLabel, qty.ToString());
        }
        
        return qty;
    }
    
    /// <summary>
    /// Single-owned and already owned: with a null category, the buy button is shown disabled. If
    /// the item is being worn, the use button is shown disabled; otherwise the use button is shown
    /// enabled. In every other case, the buy button is shown enabled, except when worn,
    /// single-owned and at quantity 0, where the use button is shown disabled.
    /// </summary>
    private void ShowBuyOrUseBtn(int qty, bool onlyOne, bool wearing, string category) {
        if (qty > 0 && onlyOne) {    // one we have -> no buy
            if (null == category) {
                ShowBuyOrUseBtn(true, false);
            } else if (wearing) {
                ShowBuyOrUseBtn(false, false);
            } else {
                ShowBuyOrUseBtn(false, true);
            }
        } else {
            bool showUseBtn = (!wearing || !onlyOne);
            
            ShowBuyOrUseBtn(showUseBtn, showUseBtn);
        }
    }
    
    /// <summary>
    /// Exactly one of the two buttons is activated. The enabled flag is only stored here; it takes
    /// effect through UpdateBuyUseBtnStatus.
    /// </summary>
    private void ShowBuyOrUseBtn(bool buyBtn, bool enabled) {
        NGUITools.SetActive(useButton.gameObject, !buyBtn);
        NGUITools.SetActive(buyButton.gameObject, buyBtn);
        enableBuyUseBtnAtStart = enabled;
    }
    
    #endregion
    
   

    
    /// <summary>
    /// Ignored while a tween runs or the popup is already up. Data loading and the scale-in tween
    /// start in the same frame.
    /// </summary>
    public void Show(System.Collections.Hashtable data) {
        if(isTweening || isShowing) {
            return;
        }
        
        isTweening = true;
        isShowing = true;
        
        Vector3 pos = base.transform.localPosition;
        pos.x = SHOW_POSITION_X;
        base.transform.localPosition = pos;

        StartCoroutine(LoadDataCo(data));
        StartTransition(true);
    }
    
    /// <summary>
    /// Tears down whichever image source this item used: the 3D displayer object or the image
    /// loader component. It then scales out and blocks input until OnHideCompleteCo runs.
    /// </summary>
    public void Hide() {
        
        if(isTweening || !isShowing) {
            return;
        }
        
        isTweening = true;
        
        if(itemDisplayer != null) {
            GameObject.Destroy(itemDisplayer.gameObject);
        } else {
            FinalizeImageLoader();
        }
        
        StartTransition(false);
        
        base.ShouldResponse = false;
        this.outerViewController.EnableBackBtn(false);
    }

    
    #region ZOOMING_TWEENING
    
    private void InitializeImageLoader(string slug) {
        string tmpSlug = slug;
        // Hair and beard images are fetched per colour, by appending the colour selected in the
        // parent StoreViewController to the slug.
        if (slug.Contains("hair") || slug.Contains("beard")) {
            StoreViewController viewControl = NGUITools.FindInParents<StoreViewController>(this.gameObject);
            tmpSlug = slug + "_" + viewControl.SelectedColor;
        }
        imageLoader = this.gameObject.AddComponent<StoreItemImageLoader>();
        imageLoader.small = false;
        imageLoader.Slug = tmpSlug;
        
        imageLoader.name = tmpSlug;
        
        imageLoader.onTextureChanged = OnItemImageSet;
    }
    
    private void FinalizeImageLoader() {
        GameObject.Destroy(imageLoader);
    }
    
    /// <summary>
    /// Stretches the image's Y scale to twice the texture height, relayouts the tables and enables
    /// the close button. The flag records that the image arrived, for OnShowCompleteCo.
    /// </summary>
    private void OnItemImageSet() {
        HNDebug.Log("StorePopupController OnItemImageSet");
        if (itemImage && itemImage.mainTexture) {
            TransformUtils.SetLocalScaleY(itemImage.transform, itemImage.mainTexture.height * 2);
        }
        
        Reposition();
        
        itemImageSetFlag = true;
        
        RefreshCloseButton(true);
    }
    
    /// <summary>
    /// Offsets are added to the current X positions rather than set, after upperTable.Reposition
    /// has laid out its children. Left-to-right languages shift the name and description labels as
    /// well as the middle labels; other reading directions shift only desc2Label, saleLabel and
    /// saleLinkLabel, by a smaller amount.
    /// </summary>
    private void Reposition() {
        upperTable.Reposition();
        
        if (LanguageStrategyManager.instance.GetReadDirection(HNLocalizationUtils.GetCurrentLanguage()) == EReadDirection.ELeftToRight) {
            TransformUtils.IncrementLocalPositionX(nameLabel.transform,     -TEXT_LEFT_INDENT);
            TransformUtils.IncrementLocalPositionX(effectDescLabel.transform, -TEXT_LEFT_INDENT);
            TransformUtils.IncrementLocalPositionX(descLabel.transform,     -TEXT_LEFT_INDENT);
            TransformUtils.IncrementLocalPositionX(descRightLabel.transform, -TEXT_LEFT_INDENT);
            TransformUtils.IncrementLocalPositionX(desc2Label.transform,    -TEXT_MID_INDENT);
            TransformUtils.IncrementLocalPositionX(saleLabel.transform,     -TEXT_MID_INDENT);
            TransformUtils.IncrementLocalPositionX(saleLinkLabel.transform, -TEXT_MID_INDENT);
        } else {
            TransformUtils.IncrementLocalPositionX(desc2Label.transform,    -R_L_TEXT_MID_INDENT);
            TransformUtils.IncrementLocalPositionX(saleLabel.transform,     -R_L_TEXT_MID_INDENT);
            TransformUtils.IncrementLocalPositionX(saleLinkLabel.transform, -R_L_TEXT_MID_INDENT);
        }
        
        lowerTable.Reposition();
    }
    
    private void StartTransition(bool show) {
        // Showing tweens the whole popup to 0.79 scale with ease-out, and hiding tweens it to 0.01
        // with ease-in. The tween then calls OnShowComplete or OnHideComplete on this object by
        // name.
        TweenScale tween = TweenScale.Begin(this.gameObject, TWEEN_DURATION, Vector3.one * (show ? 0.79f : HIDE_SCALE));
        tween.method = show ? UITweener.Method.EaseOut : UITweener.Method.EaseIn;
        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = show ? "OnShowComplete" : "OnHideComplete";
    }
    
    private void OnShowComplete() {
        StartCoroutine(OnShowCompleteCo());
    }
    
    /// <summary>
    /// Two frames after the tween, input is re-enabled and the stored button state is applied. An
    /// energy refill at full energy instead disables the buttons and shows the reason in
    /// levelLabel. The close button is disabled next and re-enabled only if the image already
    /// arrived; 3D items re-enable it through EnableCloseButtonCo.
    /// </summary>
    private IEnumerator OnShowCompleteCo() {
        yield return 0;
        yield return 0;
        
        ShouldResponse = true;
        isTweening = false;
        
        if ("energy_refill" == slug && UserContext.instance.me.Energy == UserContext.instance.me.Max_energy) {
            UpdateBuyUseBtnStatus(false);
            HNLocalizationUtils.SetUILabelText(levelLabel, string.Format(HNStrings.Get(HNString.ERROR_CANNOT_REFILL_ENERGY_BECAUSE_MAX_REASON), new object[]{}));
        } else {
            UpdateBuyUseBtnStatus(enableBuyUseBtnAtStart);
        }
        
        outerViewController.EnableBackBtn(true);
        RefreshCloseButton(false);
        
        if ((bool)itemDisplayer) {
            itemDisplayer.OnPopupShowComplete(topPlaceHolder.transform, GameObject.Find("StoreUICamera").camera);
        } else if (itemImageSetFlag) {
            RefreshCloseButton(true);
            itemImageSetFlag = false;
        }
    }

    /// <summary>
    /// The value is first set to its opposite, so the final assignment always changes isEnabled,
    /// even when it already held the target value.
    /// </summary>
    private void UpdateBuyUseBtnStatus(bool enabled) {
        useButton.isEnabled = buyButton.isEnabled = !enabled;
        useButton.isEnabled = buyButton.isEnabled = enabled;
    }
    
    /// <summary>
    /// Uses the same opposite-then-target assignment as UpdateBuyUseBtnStatus, and also switches
    /// the BoxCollider when one is present.
    /// </summary>
    public void RefreshCloseButton(bool enabled) {
        closeButton.isEnabled = !enabled;
        closeButton.isEnabled = enabled;
        
        BoxCollider closeBtnCollider = closeButton.GetComponent<BoxCollider>();
        if(null != closeBtnCollider) {
            closeBtnCollider.enabled = enabled;
        }
    }
    
    private void OnHideComplete() {
        StartCoroutine(OnHideCompleteCo());
    }
    
    /// <summary>
    /// After two frames, marks the popup hidden, returns input to the outer store view, parks the
    /// popup at x 1000 and resets its contents. Only then does it clear isTweening, so Show stays
    /// blocked until the reset is done.
    /// </summary>
    private IEnumerator OnHideCompleteCo() {
        yield return 0;
        yield return 0;
        
        isShowing = false;
        
        outerViewController.ShouldResponse = true;
        
        TransformUtils.SetLocalPositionX(base.transform, HIDE_POSITION_X);
        ResetContents();
        
        isTweening = false;
        
        outerViewController.EnableBackBtn(true);
    }
    #endregion
    
    /// <summary>
    /// Only 3D items have a displayer; flat items need nothing here.
    /// </summary>
    public void DidAppear() {
        if (itemDisplayer) {
            itemDisplayer.Show();
        }
    }
    
    public void WillDisappear() {
        if (itemDisplayer) {
            itemDisplayer.Hide();
        }
    }
    
    #region RESET
    
    /// <summary>
    /// Returns every widget to its blank state for the next Show: it stops the timer and flash,
    /// restores the default texture and any saved Y scales, and reactivates both buttons.
    /// OnItemImageSet at the end rescales the image to the default texture, leaving
    /// itemImageSetFlag set and the close button enabled.
    /// </summary>
    private void ResetContents() {
        StopCoroutine(UPDATE_TIMER_FUNCTION);
        StopCoroutine(FLASH_QTY_LABEL_FUNCTION);
        StopFlashQtyLabel();
        
        itemImage.gameObject.active = true;
        itemImage.material = null;
        itemImage.mainTexture = defaultImageTexture;
        
        if (topPlaceHolderOriginalYScale > 0) {    
            TransformUtils.SetLocalScaleY(topPlaceHolder.transform, topPlaceHolderOriginalYScale);
        }
        
        if (itemImageOriginalYScale > 0) {
            TransformUtils.SetLocalScaleY(itemImage.transform, itemImageOriginalYScale);
        }
        
        NGUITools.SetActive(timerLabel.gameObject, false);
        
        NGUITools.SetActive(buyButton.gameObject, true);
        NGUITools.SetActive(useButton.gameObject, true);
        UpdateBuyUseBtnStatus(true);
        RefreshCloseButton(false);
        
        NGUITools.SetActive(effectDescLabel.gameObject, false);
        NGUITools.SetActive(descRightLabel.gameObject, false);
        NGUITools.SetActive(descRightPlaceHolder.gameObject, false);
        NGUITools.SetActive(desc2Label.gameObject, false);
        NGUITools.SetActive(qtyRoot, false);
        
        slug = null;
        
        OnItemImageSet();   // just reset itemImage size
        Reposition();       // reposition
    }
    #endregion
    
    private bool itemImageSetFlag = false;
    
    /// <summary>
    /// Fills the weapon stats from the detail reply. Colour tags in each format string are removed
    /// unless the item is diamond-priced and the stat is negative; values are shown as absolute
    /// numbers. Damage is shown as a 90% to 110% range: for example, 50 becomes 45 and 55. RPM is
    /// 60 divided by the shot interval: 0.1 gives 600. The method always returns true.
    /// </summary>
    public bool OnItemTransactionResponseMessage(ItemTransactionResponseMessage msg) {
        if (null != msg.Gun) {
            HNLocalizationUtils.SetUILabelText(
                WeaponMagazine, 
                string.Format(
                    RemoveNGUIColorTags(HNStrings.Get(HNString.eQUIPMENT_POPUP_WEAPON_MAGAZINE), !isDiamond || !(msg.Gun.Bullet_count < 0)), 
                    Mathf.Abs(msg.Gun.Bullet_count)
                )
            );
            HNLocalizationUtils.SetUILabelText(
                WeaponDamage, 
                string.Format(
                    RemoveNGUIColorTags(HNStrings.Get(HNString.eQUIPMENT_POPUP_WEAPON_DAMAGE), !isDiamond || msg.Gun.Damage_shoot >= 0), 
                    Mathf.Abs(Mathf.Round((float) msg.Gun.Damage_shoot * 0.9f)), 
                    Mathf.Abs(Mathf.Round((float) msg.Gun.Damage_shoot * 1.1f))
                )
            );
            HNLocalizationUtils.SetUILabelText(
                WeaponHeadshotDamage, 
                string.Format(
                    RemoveNGUIColorTags(HNStrings.Get(HNString.eQUIPMENT_POPUP_WEAPON_HEADSHOT_DAMAGE), !isDiamond || msg.Gun.Damage_head_shoot >= 0), 
                    Mathf.Abs(Mathf.RoundToInt((float) msg.Gun.Damage_head_shoot * 0.9f)), 
                    Mathf.Abs(Mathf.RoundToInt((float) msg.Gun.Damage_head_shoot * 1.1f))
                )
            );
            HNLocalizationUtils.SetUILabelText(
                WeaponRPM, 
                string.Format(
                    RemoveNGUIColorTags(HNStrings.Get(HNString.eQUIPMENT_POPUP_WEAPON_RPM), !isDiamond || msg.Gun.Shoot_interval >= 0), 
                    Mathf.Abs(Mathf.RoundToInt(60.0f / (float) msg.Gun.Shoot_interval))
                )
            );
            HNLocalizationUtils.SetUILabelText(
                WeaponRadius, 
                string.Format(
                    RemoveNGUIColorTags(HNStrings.Get(HNString.eQUIPMENT_POPUP_WEAPON_RADIUS), !isDiamond || !(msg.Gun.Pellet_spread_radius < 0)), 
                    Mathf.Abs(msg.Gun.Pellet_spread_radius)
                )
            );
        }
        return true;
    }

    
    /// <summary>
    /// Each pass removes the text from the first '[' through the first ']', so "[ff0000]12[-]"
    /// becomes "12". The string is expected to have a ']' after every '['.
    /// </summary>
    private static string RemoveNGUIColorTags(string str, bool shouldRemove) {
        if (!shouldRemove) {
            return str;
        }
        
        while (str.Contains("[")) {
            int startIndex = str.IndexOf('[');
            int endIndex = str.IndexOf(']');
            str = str.Remove(startIndex, endIndex - startIndex + 1);
        }
        
        return str;
    }
    
}
