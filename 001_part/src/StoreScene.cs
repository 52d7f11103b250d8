/*
 * Runs the store screen. Start asks the server for the item catalogue if none is cached, waits for
 * a resource label to download, and then builds a 3D avatar of the player. Update attaches that
 * avatar to the main camera and builds the store GUI once both the avatar and the catalogue are
 * ready. UI clicks arrive as strings and are routed to category, item, index-page or reflected On*
 * handlers. Try-on, purchase and revert share StoreCommon.selectedDressing and two scratch
 * dictionaries, while buyClothesStatus tells the avatar's per-category callback how to settle
 * dress/top/bottom/stocking conflicts after each piece finishes loading. Server responses for
 * listings, transactions and username changes update user state, and the exit paths send pending
 * dressing changes before leaving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public class StoreScene : HNNGUIScene
{
	/// <summary>
	/// The avatar is spawned at this far-away world position and only later reparented under the
	/// main camera in Update, so it stays out of the shot while its parts load.
	/// </summary>
	private static Vector3 CHARACTER_INIT_POSITION = new Vector3(1000f, 1000f, 900f);
	//相对摄像机的位置
	private static Vector3 CHARACTER_RELATIVE_POSITION_MALE = new Vector3(-3.6f, -6f, 30f);
	/// <summary>
	/// The female offset sits one unit lower than the male one; Update picks between the two by the
	/// player's Is_female flag at the moment the avatar is attached.
	/// </summary>
	private static Vector3 CHARACTER_RELATIVE_POSITION_FEMALE = new Vector3(-3.6f, -7f, 30f);
	//相对摄像机的旋转
    private static Quaternion CHARACTER_RELATIVE_ROTATION = Quaternion.Euler(-7.8f, -8f, 0f);

	/// <summary>
	/// Overwritten in Awake with the base class's viewController cast to StoreViewController, so
	/// any value assigned in the Inspector is replaced.
	/// </summary>
	public StoreViewController outerViewController;
	public StorePopupController popupController;
	/// <summary>
	/// Static handle set in Awake and cleared in OnDestroy; the static Open uses it when the store
	/// level is already loaded but another scene is on top.
	/// </summary>
	public static StoreScene instance;
	public Transform mainCamera;
	public GameObject HiddingCamera;
	[HideInInspector]
	public StoreCharacter storeCharacter;
	/// <summary>
	/// Becomes true in Update on the first frame the character reports S_LOADED and is attached to
	/// the camera; BeginChangeGender sets it back to false so the replacement character gets
	/// attached too.
	/// </summary>
	private bool showAvatar;

	private bool needCheckTutorial = false;
	/// <summary>
	/// True once UserContext.instance.itemDict exists, either cached before entry or filled by
	/// OnListItemResponseMessage.
	/// </summary>
	private bool itemsHaveBeenListed;
	/// <summary>
	/// Set by Update on the first frame both avatar and items are ready, which triggers a single
	/// InitGUI; RecheckNeedPopUp clears it so the GUI is built again for a new link.
	/// </summary>
	private bool transitionIsOver;
	/// <summary>
	/// Set when a transaction response reports a positive quantity; the exit paths then send a
	/// ListGunMessage and leave only after its response arrives.
	/// </summary>
	private bool isCachedItemsDirty;
	private StoreGenderFreePageInfo genderFreePageInfo;
	/// <summary>
	/// Slug to server item record for the category currently shown, rebuilt by every successful
	/// OnCategory; slugs missing from the item dictionary map to null.
	/// </summary>
	private Dictionary<string, TItem> itemCriticalInfos;
	/// <summary>
	/// Re-entrancy guard for both HandleUIEvent methods; each of their normal return paths resets
	/// it to false.
	/// </summary>
	private bool isProcessingEvent;
	/// <summary>
	/// Category to slug of pieces taken off the avatar during a try-on because they clash with the
	/// tried piece; Revert puts them back, and DressItAndUpdateData removes those categories from
	/// the committed selection.
	/// </summary>
	private Dictionary<string, string> destroyedConflictingCategories = new Dictionary<string, string>();
	/// <summary>
	/// Category to free default piece put on during a try-on so the avatar keeps a top and a
	/// bottom; DressItAndUpdateData writes these into the committed selection.
	/// </summary>
	private Dictionary<string, string> categoriesToAvoidBeingNaked = new Dictionary<string, string>();

	/// <summary>
	/// InitCharacter packs the shadow settings into one Vector3 for CreateAvatar: X carries the
	/// offset and Y carries this alpha.
	/// </summary>
	public const float AVATAR_SHADOW_ALPHA = 0.63529414f;  // 暗值
    public const float AVATAR_SHADOW_OFFSET_X = 0.00323f;   // 阴影偏移
	/// <summary>
	/// Used in halves: BeginChangeGender waits half before resetting showAvatar, and
	/// EndChangeGender waits the other half after stopping the particles before destroying the
	/// effect.
	/// </summary>
	private static float CHANGE_GENDER_PARTICLE_DURATION = 5.0f;  // 动画多久

	/// <summary>
	/// Records which operation started the current asynchronous avatar change, so the
	/// OnCategoryGenerated handlers know what to do when each piece finishes; the handlers return
	/// it to DEFAULT once the piece they wait for has arrived.
	/// </summary>
	private enum BuyClothesStatus
	{
		DEFAULT,
		TRYING_ON,
		TAKING_OFF,
		DRESSING_IT,
		REVERTING
	}

	/// <summary>
	/// Update does nothing until RequestedUpdateWasDone sets this, so the avatar is not built
	/// before the resource label is available.
	/// </summary>
	private bool resourceUpdateDone = false;
	private bool blockedForUpdate = false;
	/// <summary>
	/// Set when an energy refill purchase is sent and cleared when its success response arrives;
	/// OnBuyBtn ignores further refill taps while it is set.
	/// </summary>
	private bool blockedForBuyRefill = false;
	/// <summary>
	/// Static page path set by Open or OnNavigation; it may carry a "-popup" marker and a
	/// "?key=value" tail. For example, "western-wear-popup?item=x" makes Awake set popupItemSlug to
	/// "x" and makes FetchPageInfo look up "western-wear". InitGUI sets it to null after use.
	/// </summary>
	public static string storeItemLink = null;
	private bool needAutoPopup = false;
	private bool autoPopupMark = false;
	private string popupItemSlug;
	/// <summary>
	/// Written just before each purchase message is sent and read when the response arrives, to
	/// pick the diamond or the cash sound and particles.
	/// </summary>
	public static bool itemCostsGold = true;
	public ParticleSystem buyParticleGold;
	public ParticleSystem buyParticleDiamond;
	/// <summary>
	/// Set by the first category opened while an auto popup is pending; CheckReadyToAutoPopup waits
	/// for it so the item lookup runs against a selected category.
	/// </summary>
	private bool categorySelected;

	/// <summary>
	/// Non-null while a gender-change effect is playing; ShowChangeGenderDialog refuses to open
	/// during that time.
	/// </summary>
	private GameObject changeGenderEffect = null;
	/// <summary>
	/// The character being replaced during a gender change, kept alive until EndChangeGender or
	/// DestroyChangeGenderEffect destroys it.
	/// </summary>
	private StoreCharacter oldStoreCharacter;
	private BuyClothesStatus buyClothesStatus = BuyClothesStatus.DEFAULT;
	public SafeBoxController safeBoxController;
	public AudioClip buyOrUseSound_cash;
	public AudioClip buyOrUseSound_diamonds;
	public AudioClip energyRefillSound;
	/// <summary>
	/// When set, the scene starts behind HiddingCamera with the main camera off and input blocked,
	/// until Unhide reverses this.
	/// </summary>
	public static bool startHidden = false;
	/// <summary>
	/// Set by Open depending on which scene was on top; OnBackBtn uses these flags to reopen the
	/// duel or mission result instead of returning to the index page.
	/// </summary>
	public static bool shouldReopenDuelResult = false;
	public static bool shouldReopenMissionResult = false;
	/// <summary>
	/// Refreshed by InitIndexPage from the tutorial unlock state and checked when a locked index
	/// button is tapped.
	/// </summary>
	private bool lockGunShop = false;
	private bool lockIndianTrading = false;
	private bool lockExpressionSchool = false;
	/// <summary>
	/// Set by Open; it changes the exit route in OnBackBtn and OnListGunResponseMessage.
	/// </summary>
	private static bool fromLevelUpPage;

	/// <summary>
	/// Registers this object as the singleton and as the navigation handler, then derives the
	/// auto-popup state from storeItemLink, which Open is expected to have set. The popup slug is
	/// the text after the first '=' in the part after the first '?', so "page-popup?item=hat" gives
	/// "hat".
	/// </summary>
	public override void Awake()
	{
		// The cover camera is shown before base.Awake runs, so nothing from the store is visible
		// while it starts hidden.
		if (startHidden)
			HiddingCamera.SetActive(true);

		instance = this;

		NotificationHandler.openTelegramComposeSceneDelegate = new NotificationHandler.OpenTelegramComposeScene(OpenTelegramComposeScene);

		needMyDetailTab = true;

		base.Awake();

		AppController.instance.SetNavigationHandler(this);

		outerViewController = viewController as StoreViewController;

		needAutoPopup = (storeItemLink.Contains("popup"));
		if (needAutoPopup)
			popupItemSlug = storeItemLink.Split(new char[] { '?' })[1].Split(new char[] { '=' })[1];
	}

	/// <summary>
	/// Reverses the hidden start by turning the main camera back on, hiding the cover camera and
	/// clearing the static flag so later SceneDidAppear calls treat the store as visible.
	/// </summary>
	public void Unhide()
	{
	        mainCamera.GetComponent<Camera>().enabled = true;
		HiddingCamera.SetActive(false);
		startHidden = false;
	}

	/// <summary>
	/// Runs the start-up sequence: item listing, camera setup, resource check (which leads to
	/// InitCharacter) and index page. The view controller stays disabled until Update sees both the
	/// avatar and the item list.
	/// </summary>
	public void Start()
	{
		// A hidden start also blocks input; Unhide is what later turns the main camera back on.
		if (startHidden)
		{
			HiddingCamera.SetActive(true);
			mainCamera.GetComponent<Camera>().enabled = false;
			this.Block();
		}
		else if (TutorialUtils.CurrentFixedStep > 23 && TutorialUtils.CurrentFixedStep < 28)
		{
			// Logged only for tutorial steps 24 to 27 inclusive, the strict range between 23 and
			// 28.
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.START_STORE_SCENE,
                                   LogSystem.TUTORIAL_SUBSTAGE.ENTER_STORE,
                                   LogSystem.TUTORIAL_ACTION.PRESSED,
                                   LogSystem.TUTORIAL_CLICK_TYPE.WAMPUM_ICON);
		}

		if (DuelResult.instance)
			DuelResult.instance.End();

		// The selected dressing is reset here and then replaced with the player's actual dressing
		// once InitCharacter runs.
		StoreCommon.InitSelectedDressing();
		// 试衣旅店，角色不能移动
		HNPlayerStateManager.MarkBusy();

		AskForListingItems();

		Init3DCamera();

		CheckResourceUpdate();

		InitIndexPage();

		// Disabled until Update finds the avatar loaded and the items listed; InitCharacter and
		// Update turn it back on.
		viewController.isEnable = false;

		needCheckTutorial = false;
	}

	void Update()
	{
		
		if (!resourceUpdateDone)
			return;

		// Runs once per character: showAvatar blocks repeats until BeginChangeGender clears it for
		// a replacement character. Parenting to the camera before setting the local position and
		// rotation keeps the avatar fixed in the view.
		if (!showAvatar && storeCharacter != null && storeCharacter.status == CharacterBaseController.Status.S_LOADED)
		{
			showAvatar = true;
			storeCharacter.TransformRef.parent = mainCamera;
            storeCharacter.TransformRef.localPosition = UserContext.instance.me.Is_female ? CHARACTER_RELATIVE_POSITION_FEMALE : CHARACTER_RELATIVE_POSITION_MALE;
			storeCharacter.TransformRef.localRotation = CHARACTER_RELATIVE_ROTATION;
			// Every attached character gets this subscription, so dress conflict handling follows
			// whichever character is current.
			storeCharacter.avatarDressing.onCategoryGenerated += OnCategoryGenerated;
			// After a gender change this removes the old character and the effect; on a first load
			// both are null and the coroutine ends at once.
			StartCoroutine(EndChangeGender());
		}
		// Guarded by transitionIsOver, so InitGUI(false) runs once per transition, and tutorial
		// polling starts only after the GUI exists.
		if (showAvatar && itemsHaveBeenListed && !transitionIsOver)
		{
			this.Enable = true;
			transitionIsOver = true;
			InitGUI(false);
			viewController.isEnable = true;
			needCheckTutorial = true;
		}
		// 有avatar 有itemlist
		if (showAvatar && itemsHaveBeenListed && transitionIsOver)
		{
			// SceneDidAppear switches the view controller off, and this line turns it back on
			// every frame once the store is ready.
			viewController.isEnable = true;
		}
		// autoPopupMark is set before OnItem, so the linked item pops up only once per link.
		if (CheckReadyToAutoPopup())
		{
			autoPopupMark = true;
			OnItem(popupItemSlug);
		}
		// CheckTutorial keeps polling every frame until it finds the object it needs to highlight.
		if (needCheckTutorial)
			CheckTutorial();
	}

	/// <summary>
	/// Every condition must hold: GUI built, avatar loaded and still S_LOADED, a popup requested
	/// and not yet shown, a category picked, the store as the current scene and the category page
	/// finished loading.
	/// </summary>
	private bool CheckReadyToAutoPopup()
	{
		return this.transitionIsOver 
			&& this.showAvatar
			&& this.needAutoPopup
			&& this.categorySelected
			&& !this.autoPopupMark 
			&& this.storeCharacter.status == CharacterBaseController.Status.S_LOADED 
			&& (HNSceneManager.instance.currentScene is StoreScene) 
			&& !this.outerViewController.IsLoading;
	}

	/// <summary>
	/// Undoes the set-up done in Awake and Start: clears the singleton, restores the saloon ambient
	/// volume, removes any leftover gender-change objects, releases the busy mark and unregisters
	/// the navigation handler.
	/// </summary>
	public void OnDestroy()
	{
		instance = null;
		if (null != SaloonAudioController.instance)
		{
			SaloonAudioController.instance.SetVolume(UserContext.instance.ambientSoundsSetting);
		}
		DestroyChangeGenderEffect();
		HNPlayerStateManager.UnmarkBusy();
		AppController.instance.RemoveNavigationHandler();
	}

	public override void SceneWillAppear()
	{
		base.SceneWillAppear();
		
		outerViewController.ResetIndexButtonColor();
	}

	public override void SceneWillDisappear()
	{
		base.SceneWillDisappear();
		popupController.WillDisappear();
	}

	/// <summary>
	/// Runs each time the store is shown again. It re-allows index clicks, refreshes the locks and
	/// the avatar summary, and disables the view controller until Update turns it back on. The
	/// detail tab's colliders stay untouched while the store is hidden.
	/// </summary>
	public override void SceneDidAppear()
	{
		base.SceneDidAppear();
		if (startHidden)
			(mMyDetailTab as MyDetailTab).EnableTouch = false;

		popupController.DidAppear();

		if (!outerViewController.couldClickIndexButton)
			outerViewController.couldClickIndexButton = true;

		InitIndexPage();
		(mMyDetailTab as MyDetailTab).RefreshAppearance();
		viewController.isEnable = false;
		if (!startHidden)
			ForceMyDetailTabColliders(true);
	}

	#region Tutorial

	/// <summary>
	/// Highlights the UI element for the current fixed tutorial step with TutorialMask, using the
	/// StoreUICamera. needCheckTutorial is cleared only when both objects are found, so a missing
	/// object is retried next frame. The mask size comes from the object's local scale: shrunk by
	/// 10 for the store tab and the item, unchanged for buttons, and double width for the back
	/// button.
	/// </summary>
	private void CheckTutorial()
	{
		if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FixedStep.STORE_TUTORIAL_CLICK_KNIFE_STORE)
		{
			GameObject mask = GameObject.Find("Index1_general-store/TextBackground");
			GameObject cam = GameObject.Find("StoreUICamera");

			if (mask != null && cam != null)
			{
				TutorialMask.Instance.Show(mask, cam.camera, TutorialMask.PIVOT.CENTER, mask.transform.localScale.x - 10, mask.transform.localScale.y - 10, false);
				needCheckTutorial = false;
			}
		}
		else if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FixedStep.STORE_TUTORIAL_CLICK_PRICE_DYNAMITE)
		{
			// The dynamite item exists only after the category page has loaded, so this step waits
			// for loading to finish.
			if (!outerViewController.IsLoading)
			{
				GameObject mask = GameObject.Find("000-Item-dynamite_1/Button/ItemImage");
				GameObject cam = GameObject.Find("StoreUICamera");

				if (mask != null && cam != null)
				{
					TutorialMask.Instance.Show(mask, cam.camera, TutorialMask.PIVOT.CENTER, mask.transform.localScale.x - 10, mask.transform.localScale.y - 10, false);
					needCheckTutorial = false;
				}
			}
		}
		else if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FixedStep.STORE_TUTORIAL_CLICK_BUY_DYNAMITE)
		{
			GameObject mask = GameObject.Find("015-BuyBtn/Background");
			GameObject cam = GameObject.Find("StoreUICamera");

			if (mask != null && cam != null)
			{
				TutorialMask.Instance.Show(mask, cam.camera, TutorialMask.PIVOT.RESET, mask.transform.localScale.x, mask.transform.localScale.y, false);
				needCheckTutorial = false;
			}
		}
		else if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FixedStep.STORE_TUTORIAL_CLICK_EXIT_SMALL_POPUP)
		{
			GameObject mask = GameObject.Find("000-CloseBtn/Background");
			GameObject cam = GameObject.Find("StoreUICamera");

			if (mask != null && cam != null)
			{
				TutorialMask.Instance.Show(mask, cam.camera, TutorialMask.PIVOT.CENTER, mask.transform.localScale.x, mask.transform.localScale.y, false);
				needCheckTutorial = false;
			}
		}
		else if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FixedStep.STORE_TUTORIAL_CLICK_BACK_BUTTON || TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FixedStep.STORE_TUTORIAL_CLICK_BACK_BUTTON_AGAIN)
		{
			GameObject mask = GameObject.Find("BackBtn/Background");
			GameObject cam = GameObject.Find("StoreUICamera");

			if (mask != null && cam != null)
			{
				TutorialMask.Instance.Show(mask, cam.camera, TutorialMask.PIVOT.CENTER, mask.transform.localScale.x * 2, mask.transform.localScale.y, false);
				needCheckTutorial = false;
			}
		}
	}

	#endregion

	/// <summary>
	/// Uses the cached item dictionary if there is one; otherwise it blocks input and asks the
	/// server, and OnListItemResponseMessage later fills the dictionary, unblocks and sets
	/// itemsHaveBeenListed.
	/// </summary>
	public void AskForListingItems()
	{
		if (UserContext.instance.itemDict == null)
		{

			itemsHaveBeenListed = false;
			this.Block();
			ListItemMessage message = new ListItemMessage();
			SocketsManager.instance.Send(message);
		}
		else
			itemsHaveBeenListed = true;
	}

	/// <summary>
	/// Called by Open when the store level is loaded but another scene is on top. Clearing
	/// transitionIsOver and the layouts makes Update build the GUI again for the new storeItemLink,
	/// and the popup flags are re-derived the same way Awake does.
	/// </summary>
	private void RecheckNeedPopUp()
	{
		transitionIsOver = false;
		outerViewController.ClearLayouts();
		autoPopupMark = false;
		categorySelected = false;
		needAutoPopup = storeItemLink.Contains("popup");
		if (needAutoPopup)
			popupItemSlug = storeItemLink.Split(new char[] { '?' })[1].Split(new char[] { '=' })[1];
	}

	/// <summary>
	/// Builds the page for storeItemLink. An unknown page sends the view back to the index.
	/// autoPopupItemSlug is only passed when a popup was requested, and needClear is true when
	/// switching pages from an index button.
	/// </summary>
	private void InitGUI(bool needClear)
	{
		safeBoxController.playerInfo = UserContext.instance.me;

		genderFreePageInfo = FetchPageInfo();

		if (genderFreePageInfo == null)
		{
			outerViewController.ReturnToIndexPage();
			return;
		}

		if (needAutoPopup)
			outerViewController.LoadData(new Hashtable{
          {"pageInfo", genderFreePageInfo},
          {"path", storeItemLink},
          {"myLevel", UserContext.instance.me.Level},
          {"autoPopupItemSlug", popupItemSlug},
          {"needClear", needClear}
        });
		else
			outerViewController.LoadData(new Hashtable{
          {"pageInfo", genderFreePageInfo},
          {"path", storeItemLink},
          {"myLevel", UserContext.instance.me.Level},
          {"needClear", needClear}
        });

		// The link is consumed here; callers that rebuild the GUI set it again first, as
		// OnClickIndexButton does.
		storeItemLink = null;
	}

	/// <summary>
	/// Builds the name/money/wampum table from the player's current data, except that the wampum
	/// shown is the value passed in. FetchMyInfo passes the player's actual wampum.
	/// </summary>
	private Hashtable FetchMyInfoWithForcedWampum(int wampumToShow)
	{
		Hashtable myInfo = new Hashtable();
		myInfo.Add("myName", UserContext.instance.me.Name);
		myInfo.Add("myMoney", Misc.NumberToMoneyFormat(UserContext.instance.me.Money));
		myInfo.Add("myWampum", Misc.NumberToMoneyFormat(wampumToShow));

		return myInfo;
	}

	private Hashtable FetchMyInfo()
	{
		return FetchMyInfoWithForcedWampum(UserContext.instance.me.Wampum);
	}

	/// <summary>
	/// Turns the link into a page key by cutting at "-popup" if present, otherwise at the first
	/// '?'. "gun-shop-popup?item=x" and "gun-shop?x" both give "gun-shop", and a link with neither
	/// keeps all its text. It returns null when the page is unknown; otherwise it returns the
	/// page's info for the player's current gender.
	/// </summary>
	private static StoreGenderFreePageInfo FetchPageInfo()
	{
		string storeItemLink_tmp = null;
		if (storeItemLink.Contains("-popup"))
			storeItemLink_tmp = Regex.Split(storeItemLink, "-popup")[0];
		else
			storeItemLink_tmp = Regex.Split(storeItemLink, "\\?")[0];
		StorePageInfo pageInfo = UserContext.storeInfo.GetPageInfo(storeItemLink_tmp);

		if (pageInfo == null)
			return null;

		StoreGenderFreePageInfo genderFreeInfo = pageInfo.GetGenderFreePageInfo(UserContext.instance.me.Is_female);

		return genderFreeInfo;
	}

	private void Init3DCamera()
	{
		Misc.StandarizeCameraWithConstantHorFOV(mainCamera.GetComponent<Camera>());
	}

	/// <summary>
	/// Each lock flag is the negation of the tutorial's unlock check, and the three flags are
	/// pushed to the index page together.
	/// </summary>
	public void InitIndexPage()
	{
		lockGunShop = !TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.GUN_SHOP);
		lockIndianTrading = !TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.INDIAN_TRADING_POST);
		lockExpressionSchool = !TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.EXPRESSITOIN_SCHOOL);
		outerViewController.ConfigIndexPage(lockGunShop, lockIndianTrading, lockExpressionSchool);
	}

    /// <summary>
    /// Coroutine that builds the store avatar one frame after being started. storeCharacter is
    /// assigned at once, so Update can watch its status while it loads. If the saved avatar info
    /// can't be read, or it belongs to the other gender (as after a gender change), the default
    /// dressing for the current gender is used. The dressing actually used becomes the committed
    /// selection.
    /// </summary>
    private IEnumerator InitCharacter()
    {
        yield return 0;
        GameObject characterObj = new GameObject("StoreCharacter");
        characterObj.transform.position = CHARACTER_INIT_POSITION;
        storeCharacter = characterObj.AddComponent<StoreCharacter>();
        long playerId = UserContext.instance.me.Id;
        string avatarType = null;
        string weaponSlug = null;
        Hashtable dressing = null;

        // The fallback keeps the avatar drawable, with "rusty-revolver" as the weapon, when the
        // saved dressing can't be parsed.
        if (!GameUtils.RetrieveAvatarInfo(UserContext.instance.me.Dressing, out avatarType, out weaponSlug, out dressing))
        {
            HNDebug.Log("StoreScene.Awake >> RetrieveAvatarInfo failed, use default info instead. But, pls check.");
            avatarType = UserContext.instance.me.Is_female ? "female" : "male";
            dressing = GameUtils.GetDefaultDressing(UserContext.instance.me.Is_female);
            weaponSlug = "rusty-revolver";
        }
        // Saved dressing of the wrong gender is replaced with that gender's default, but the
        // weapon slug read from the save is kept.
        if (((UserContext.instance.me.Is_female && avatarType == "male") || (!UserContext.instance.me.Is_female && avatarType == "female")))
        {
            avatarType = UserContext.instance.me.Is_female ? "female" : "male";
            dressing = GameUtils.GetDefaultDressing(UserContext.instance.me.Is_female);
            dressing["weapon"] = weaponSlug;
        }

        // The shadow vector carries the offset in X and the alpha in Y; the two labels name the
        // asset groups passed to CreateAvatar.
        AvatarComponents avatarComponents = AvatarAssetManager.Instance.CreateAvatar(avatarType, weaponSlug, dressing,
            new Vector3(AVATAR_SHADOW_OFFSET_X, AVATAR_SHADOW_ALPHA, 0), Color.gray, new string[] { "Shared", "Store" });
        // 关键代码，加载角色
        storeCharacter.Init(playerId, avatarComponents);

        // 关键代码，初始化一开始游戏中人物的装扮
        StoreCommon.selectedDressing = dressing;
        // selectedDressing is the same Hashtable object as dressing, so the weapon entry is
        // written into both.
        StoreCommon.selectedDressing["weapon"] = weaponSlug;

        // Waits half a second after starting the load before enabling the view controller.
        yield return new WaitForSeconds(0.5f);

        viewController.isEnable = true;
    }

	private void CheckResourceUpdate()
	{
		// Tutorial step STORE_0 uses the pre-store label and every other step uses the tutorial
		// label; RequestedUpdateWasDone makes the same choice so the two must stay in step.
		string resName = TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FixedStep.STORE_0 ? HNResourceDelegate.LABEL_BEFORE_STORE : HNResourceDelegate.LABEL_BEFORE_STORE_TUTORIAL;

		// If the label is already up to date, the callback runs at once, which starts building the
		// character in the same frame.
		if (ResourceManager.ResourceUpdateDone(resName))
		{
			RequestedUpdateWasDone(resName, true);
		}
		else
		{
			HNDebug.Log("[Store Scene] " + resName + " needs update");
			ResourceManager.UpdateTopLevelLabel(resName, RequestedUpdateWasDone);
		}
	}

	/// <summary>
	/// Callback for the resource update. The `this == null` test relies on Unity reporting
	/// destroyed objects as null, so a late callback after the scene is gone does nothing.
	/// Callbacks for any label other than the one this step expects are ignored.
	/// </summary>
	public void RequestedUpdateWasDone(string resName, bool success)
	{
		if (this == null)
			return;

		HNDebug.Log("[StoreScene] Resource '" + resName + "' has been downloaded");

		string cResName = TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FixedStep.STORE_0 ? HNResourceDelegate.LABEL_BEFORE_STORE : HNResourceDelegate.LABEL_BEFORE_STORE_TUTORIAL;

		if (resName != cResName)
			return;


		// Unlocks Update and starts building the avatar.
		resourceUpdateDone = true;
		StartCoroutine(InitCharacter());
	}

	public void HandleProductsEvent(string methodName, string param)
	{
		HNDebug.Log("[Store Scene] ======HandleProductsEvent====" + methodName);
	}

	/// <summary>
	/// The three listeners added here are removed in RemoveEventListener in reverse order.
	/// </summary>
	public override void AddEventListener()
	{
		base.AddEventListener();
		Messenger.AddListener<string, string>(MessengerEventType.CHANGE_DRESS_EVENT, HandleChangeDressEvent);
		Messenger.AddListener<string, string>(MessengerEventType.SELECT_EVENT, HandleSelectEvent);
		Messenger.AddListener<string, string>("ProductsEvent", HandleProductsEvent);
	}

	public override void RemoveEventListener()
	{
		Messenger.RemoveListener<string, string>("ProductsEvent", HandleProductsEvent);
		Messenger.RemoveListener<string, string>(MessengerEventType.SELECT_EVENT, HandleSelectEvent);
		Messenger.RemoveListener<string, string>(MessengerEventType.CHANGE_DRESS_EVENT, HandleChangeDressEvent);
		base.RemoveEventListener();
	}

	/// <summary>
	/// Strips a leading "digits-" prefix, so "015-BuyBtn" becomes "BuyBtn", then routes by prefix.
	/// "CategoryTop" goes to OnCategory("top"). "Item-&lt;slug&gt;" goes to OnItem.
	/// "Index1_gun-shop" goes to OnClickIndexButton("gun-shop"). Anything else is looked up as a
	/// public method named "On" plus the event name, such as OnBackBtn.
	/// </summary>
	public override void HandleUIEvent(string eventName)
	{
		if (isProcessingEvent)
			return;

		isProcessingEvent = true;

		eventName = Regex.Replace(eventName, @"^\d*-", string.Empty);

		if (eventName.StartsWith("Category"))
		{
			string categoryName = Regex.Split(eventName, "Category")[1];
			OnCategory(categoryName.ToLower());
			isProcessingEvent = false;
			return;
		}
		else if (eventName.StartsWith("Item-"))
		{
			string itemSlug = Regex.Split(eventName, "Item-")[1];
			// Hair and beard slugs arrive with extra underscore fields, and only the first four
			// fields are kept, so "a_b_c_d_red" becomes "a_b_c_d". Slugs with fewer than four
			// fields would not have the indexes this reads.
			if (itemSlug.Contains("hair") || itemSlug.Contains("beard"))
			{
				string[] str = itemSlug.Split('_');
				OnItem(Misc.Join("_", new string[] { str[0], str[1], str[2], str[3] }));
			}
			else
			{
				OnItem(itemSlug);
			}
			isProcessingEvent = false;
			return;
		}
		else if (eventName.StartsWith("Index"))
		{
			string targetPage = Regex.Split(eventName, "_")[1];
			OnClickIndexButton(targetPage);
			isProcessingEvent = false;
			return;
		}
		else
		{
			if (eventName.StartsWith("Color-"))
			{
				// Color events call OnColor directly; the reflected lookup that follows finds no
				// method for a name containing '-'.
				string colorSlug = Regex.Split(eventName, "Color-")[1];
				OnColor(colorSlug);
			}
			// Type.GetMethod with only a name finds public methods, and the null argument list
			// fits only methods with no parameters.
			MethodInfo m = GetType().GetMethod("On" + eventName);
			if (m != null)
				m.Invoke(this, null);
		}

		isProcessingEvent = false;
	}

	/// <summary>
	/// Only "Lock" is handled here; the sender is the lock icon whose parent is named after the
	/// index page.
	/// </summary>
	public override void HandleUIEventWithObject(string eventName, GameObject sender)
	{
		if (isProcessingEvent)
			return;

		isProcessingEvent = true;

		eventName = Regex.Replace(eventName, @"^\d*-", string.Empty);

		if (eventName == "Lock")
		{
			OnClickLockedIndexButton(sender);
			isProcessingEvent = false;
			return;
		}
		else
		{
			isProcessingEvent = false;
		}
	}

	/// <summary>
	/// The page comes from the parent's name after its first '_', so "Index3_gun-shop" gives
	/// "gun-shop". A prompt is shown only if that page is still locked, and its callback re-allows
	/// index clicks.
	/// </summary>
	private void OnClickLockedIndexButton(GameObject lockObj)
	{
		string targetPage = Regex.Split(lockObj.transform.parent.name, "_")[1];
		outerViewController.ResetIndexButtonColor();
		if (targetPage == "gun-shop" && lockGunShop)
		{
			TutorialUtils.PromptLockedFeatureInStore(TutorialUtils.LOCKED_BUTTONS.GUN_SHOP, LockedStorePromptDialogCallback);
		}
		if (targetPage == "indian-trading-post" && lockIndianTrading)
		{
			TutorialUtils.PromptLockedFeatureInStore(TutorialUtils.LOCKED_BUTTONS.INDIAN_TRADING_POST, LockedStorePromptDialogCallback);
		}
		if (targetPage == "expression" && lockExpressionSchool)
		{
			TutorialUtils.PromptLockedFeatureInStore(TutorialUtils.LOCKED_BUTTONS.EXPRESSITOIN_SCHOOL, LockedStorePromptDialogCallback);
		}
	}
	public void LockedStorePromptDialogCallback()
	{
		outerViewController.couldClickIndexButton = true;
	}

	/// <summary>
	/// "wampum" opens the purchase scene. Any other page switches the store to that page, clearing
	/// the old layout and turning off any pending auto popup. The general-store button also
	/// advances the tutorial when it is the expected click.
	/// </summary>
	private void OnClickIndexButton(string targetPage)
	{
		if (targetPage == "wampum")
		{
			OnGetMoreWampum();
		}
		else
		{
			if (targetPage == "general-store")
			{
				if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FixedStep.STORE_TUTORIAL_CLICK_KNIFE_STORE)
				{
					TutorialMask.Instance.Show(null, null, false);
					TutorialUtils.GoToNextFixedStep();

					LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.STORE_TUTORIAL,
                                   LogSystem.TUTORIAL_SUBSTAGE.PRESS_KNIFE_STORE,
                                   LogSystem.TUTORIAL_ACTION.PRESSED, LogSystem.TUTORIAL_CLICK_TYPE.CLOCK);
					needCheckTutorial = true;
				}
			}
			needAutoPopup = false;
			storeItemLink = targetPage;
			InitGUI(true);
		}
	}

	public void HandleChangeDressEvent(string methodName, string param)
	{
		InvokeMethod(methodName, param);
	}

	public void HandleSelectEvent(string methodName, string param)
	{
		InvokeMethod(methodName, param);
	}

	/// <summary>
	/// Called for messenger events. GetMethod finds only public methods, and the target must take a
	/// single string argument.
	/// </summary>
	private void InvokeMethod(string methodName, string param)
	{
		MethodInfo m = GetType().GetMethod(methodName);
		if (m != null)
			m.Invoke(this, new object[] { param });
	}

	/// <summary>
	/// Called by the avatar each time a dressing piece finishes loading. The four garment
	/// categories need conflict handling, so they get their own handlers. Any other category ends a
	/// pending try-on right away and broadcasts ALL_CATEGORY_GENERATED.
	/// </summary>
	private void OnCategoryGenerated(string category, string element, GameObject go)
	{
		HNDebug.Log("[StoreScene OnCategoryGenerated] Category: " + category + ", Element: " + element);

		switch (outerViewController.SelectedCategory)
		{
			case "dress":
				OnCategoryGeneratedForDress(category, element);
				break;
			case "top":
				OnCategoryGeneratedForTop(category, element);
				break;
			case "bottom":
				OnCategoryGeneratedForBottom(category, element);
				break;
			case "stocking":
				OnCategoryGeneratedForStocking(category, element);
				break;
			default:
				if (buyClothesStatus == BuyClothesStatus.TRYING_ON)
				{
					Messenger.Broadcast(MessengerEventType.ALL_CATEGORY_GENERATED);
				}
				buyClothesStatus = BuyClothesStatus.DEFAULT;
				break;
		}
	}

	/// <summary>
	/// Handles loaded pieces while the dress category is selected. For a tried-on dress, the
	/// current top and bottom are recorded so Revert can restore them, and then removed. In
	/// REVERTING and TAKING_OFF, the handler waits until both top and bottom are present before
	/// removing the dress. TAKING_OFF also commits the free top and bottom into the selection.
	/// </summary>
	private void OnCategoryGeneratedForDress(string category, string element)
	{
		Hashtable freeDressing = GameUtils.GetFreeFemaleDressing();

		switch (buyClothesStatus)
		{
			case BuyClothesStatus.TRYING_ON:
				if (category == "dress")
				{
					// The removal runs even when the category has no selected piece; only existing
					// selections are recorded.
					foreach (string cat in new string[] { "top", "bottom" })
					{
						if (StoreCommon.selectedDressing.ContainsKey(cat))
							destroyedConflictingCategories[cat] = StoreCommon.selectedDressing[cat].ToString();

						storeCharacter.TakeOffDressingElement(cat);
					}
					buyClothesStatus = BuyClothesStatus.DEFAULT;
					Messenger.Broadcast(MessengerEventType.ALL_CATEGORY_GENERATED);
				}
				break;
			case BuyClothesStatus.REVERTING:
				if ((category == "top" && storeCharacter.avatarDressing.categoryRenderers.ContainsKey("bottom"))
					|| (category == "bottom" && storeCharacter.avatarDressing.categoryRenderers.ContainsKey("top")))
				{
					storeCharacter.TakeOffDressingElement("dress");
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;
			case BuyClothesStatus.TAKING_OFF:
				// Reached after TakeOff("dress") has put on the free top and bottom. The second of
				// the two to load finishes the swap.
				if ((category == "top" && storeCharacter.avatarDressing.categoryRenderers.ContainsKey("bottom"))
					|| (category == "bottom" && storeCharacter.avatarDressing.categoryRenderers.ContainsKey("top")))
				{
					StoreCommon.selectedDressing.Remove("dress");
					StoreCommon.selectedDressing["top"] = freeDressing["top"];
					StoreCommon.selectedDressing["bottom"] = freeDressing["bottom"];
					storeCharacter.TakeOffDressingElement("dress");
					outerViewController.UpdateSelectedItem();
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;
			case BuyClothesStatus.DRESSING_IT:
				if (category == "dress")
				{
                    // 试穿dress 淘汰掉有冲突的item
                    if (storeCharacter.avatarDressing.categoryRenderers.ContainsKey("top"))
                    {
                        StoreCommon.selectedDressing.Remove("top");
                        storeCharacter.TakeOffDressingElement("top");
                    }
                    if (storeCharacter.avatarDressing.categoryRenderers.ContainsKey("bottom"))
                    {
                        StoreCommon.selectedDressing.Remove("bottom");
                        storeCharacter.TakeOffDressingElement("bottom");
                    }
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Handles loaded pieces while the top category is selected. For example, trying a top on while
	/// wearing a dress: the top loads without a bottom, so the free bottom is put on and recorded.
	/// That bottom's load then removes the dress and records it as destroyed. On revert, Revert
	/// puts the dress back, and its load removes the top and the bottom.
	/// </summary>
	private void OnCategoryGeneratedForTop(string category, string element)
	{
		Hashtable freeDressing = GameUtils.GetFreeFemaleDressing();

		switch (buyClothesStatus)
		{
			case BuyClothesStatus.TRYING_ON:
				if (category == "top")
				{
					if (!storeCharacter.avatarDressing.categoryRenderers.ContainsKey("bottom"))
					{
						storeCharacter.ToggleDressingElement((string)freeDressing["bottom"]);
						categoriesToAvoidBeingNaked["bottom"] = (string)freeDressing["bottom"];
					}
					else
					{
						buyClothesStatus = BuyClothesStatus.DEFAULT;
						Messenger.Broadcast(MessengerEventType.ALL_CATEGORY_GENERATED);
					}
				}
				else if (category == "bottom")
				{
					storeCharacter.TakeOffDressingElement("dress");
					// Recording the dress lets Revert put it back and lets DressItAndUpdateData
					// drop it from the selection when the top is bought.
					destroyedConflictingCategories["dress"] = (string)StoreCommon.selectedDressing["dress"];
					buyClothesStatus = BuyClothesStatus.DEFAULT;
					Messenger.Broadcast(MessengerEventType.ALL_CATEGORY_GENERATED);
				}
				break;
			case BuyClothesStatus.REVERTING:
				if (category == "dress")
				{
					storeCharacter.TakeOffDressingElement("bottom");
					storeCharacter.TakeOffDressingElement("top");
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;
			// Reached when DressItAndUpdateData put on the free bottom because a top was bought
			// over a dress. The bottom's arrival removes the dress and commits the free bottom.
			case BuyClothesStatus.DRESSING_IT:
				if (category == "bottom")
				{
					storeCharacter.TakeOffDressingElement("dress");
					StoreCommon.selectedDressing["bottom"] = element;
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Mirrors the top handler with top and bottom swapped. It also takes off the stocking when the
	/// tried bottom's third underscore-separated field starts with "long", recording the stocking
	/// so it can be restored.
	/// </summary>
	private void OnCategoryGeneratedForBottom(string category, string element)
	{
		Hashtable freeDressing = GameUtils.GetFreeFemaleDressing();

		switch (buyClothesStatus)
		{
			case BuyClothesStatus.TRYING_ON:
				if (category == "bottom")
				{
					if (!storeCharacter.avatarDressing.categoryRenderers.ContainsKey("top"))
					{
						storeCharacter.ToggleDressingElement((string)freeDressing["top"]);
						categoriesToAvoidBeingNaked["top"] = (string)freeDressing["top"];
					}
					else
					{
						buyClothesStatus = BuyClothesStatus.DEFAULT;
						Messenger.Broadcast(MessengerEventType.ALL_CATEGORY_GENERATED);
					}

					// The element name must have at least three underscore-separated fields for
					// this check.
					if ((element.Split(new char[] { '_' })[2].StartsWith("long")) && StoreCommon.selectedDressing.ContainsKey("stocking"))
					{
						storeCharacter.TakeOffDressingElement("stocking");
						destroyedConflictingCategories["stocking"] = (string)StoreCommon.selectedDressing["stocking"];
					}
				}
				else if (category == "top")
				{
					storeCharacter.TakeOffDressingElement("dress");
					destroyedConflictingCategories["dress"] = (string)StoreCommon.selectedDressing["dress"];
					buyClothesStatus = BuyClothesStatus.DEFAULT;
					Messenger.Broadcast(MessengerEventType.ALL_CATEGORY_GENERATED);
				}
				break;
			case BuyClothesStatus.REVERTING:
				if (category == "dress")
				{
					storeCharacter.TakeOffDressingElement("top");
					storeCharacter.TakeOffDressingElement("bottom");
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;
			case BuyClothesStatus.DRESSING_IT:
				if (category == "top")
				{
					storeCharacter.TakeOffDressingElement("dress");
					StoreCommon.selectedDressing["top"] = element;
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// In TRYING_ON, TryOn first swapped a long bottom for the free one. When that bottom loads,
	/// the popup's stocking is put on, and the stocking's own load ends the try-on.
	/// </summary>
	private void OnCategoryGeneratedForStocking(string category, string element)
	{
		switch (buyClothesStatus)
		{
			case BuyClothesStatus.TRYING_ON:
				if (category == "bottom")
				{
					if (!storeCharacter.ToggleDressingElementWhilePlayingAnimation("stocking", popupController.Slug))
					{
						storeCharacter.ToggleDressingElement(popupController.Slug);
					}
				}
				else if (category == "stocking")
				{
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;
			case BuyClothesStatus.REVERTING:
				buyClothesStatus = BuyClothesStatus.DEFAULT;
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Used when the item is already owned up to its maximum, so it is equipped without a purchase.
	/// </summary>
	private void DressItAndClosePopup(string slug)
	{
		DressItAndUpdateData(slug);
		popupController.Hide();
	}

	/// <summary>
	/// Runs after a successful purchase. It equips the item and then refreshes the popup with the
	/// updated item record and category. popupController.Slug must be a key of itemCriticalInfos,
	/// which holds for items opened from the current category.
	/// </summary>
	private void DressIt(string slug)
	{
		DressItAndUpdateData(slug);

		Hashtable updateDataContext = new Hashtable();
		updateDataContext["onlyOne"] = outerViewController.OnlyOne;
		updateDataContext["itemCriticalInfo"] = itemCriticalInfos[popupController.Slug];
		updateDataContext["dressingCategory"] = CalculateCurrentDressingCategory();

		popupController.UpdateDataAfterBuy(updateDataContext);
    }

	/// <summary>
	/// Commits an item to the avatar and to selectedDressing. Hair and beard get the selected
	/// colour appended. Weapons swap at once. Clothing bought over a dress first puts on the free
	/// counterpart and drops the dress, and the top/bottom handlers then remove the dress in
	/// DRESSING_IT. Afterwards the try-on bookkeeping is applied and cleared: destroyed categories
	/// leave the selection and free fill-in pieces join it. Slugs with no dressing category go
	/// straight to that bookkeeping.
	/// </summary>
	private void DressItAndUpdateData(string slug)
	{
		string dressingCategory = GameUtils.GetDressingCategory(slug);
        if ((dressingCategory == "hair") || (dressingCategory == "beard"))
        {
            slug = slug + "_" + outerViewController.SelectedColor;
        }
        if (dressingCategory == "weapon")
		{
            // 同步刷新stage中显示的角色
            StoreCommon.selectedDressing[dressingCategory] = slug;
			storeCharacter.ToggleWeapon(slug);
        }
		else if (dressingCategory != string.Empty)
		{
			// 衣服
			if (storeCharacter.avatarDressing.categoryRenderers.ContainsKey("dress"))
			{
                if ((dressingCategory == "top") || (dressingCategory == "bottom"))
                {
                    // 开始试穿 dress
                    buyClothesStatus = BuyClothesStatus.DRESSING_IT;
                    // Buying a top over a dress puts on the free bottom, and buying a bottom puts
                    // on the free top.
                    storeCharacter.ToggleDressingElement((string)GameUtils.GetFreeFemaleDressing()[(dressingCategory == "top" ? "bottom" : "top")]);
                    StoreCommon.selectedDressing.Remove("dress");
                }
            }
            // For an owned piece that differs from the selection, the animated toggle is tried
            // first, and the plain toggle plus the confirm animation run only if it declines. An
            // owned piece that is already selected is not toggled again.
            if (UserContext.instance.me.DressDict.ContainsValue(slug))
			{
				if ((string)StoreCommon.selectedDressing[dressingCategory] != slug)
				{
					if (dressingCategory == "dress")
                    {
                        buyClothesStatus = BuyClothesStatus.DRESSING_IT;
                    }
                    if (!storeCharacter.ToggleDressingElementWhilePlayingAnimation(dressingCategory, slug))
					{
						storeCharacter.ToggleDressingElement(slug);
                        // 穿衣动画
                    storeCharacter.PlayConfirmDressingAnimation();
					}
				}
			}
			else
			{
				if (dressingCategory == "dress")
				{
					buyClothesStatus = BuyClothesStatus.DRESSING_IT;
				}
				storeCharacter.ToggleDressingElement(slug);
                // 穿衣动画
                storeCharacter.PlayConfirmDressingAnimation();
            }

			// Recorded even when no toggle happened, so the selection always names the chosen
			// slug.
			StoreCommon.selectedDressing[dressingCategory] = slug;
		}

		// Pieces that the try-on removed because of a conflict are dropped from the committed
		// selection.
		foreach (string cat in destroyedConflictingCategories.Keys)
		{
			StoreCommon.selectedDressing.Remove(cat);
		}
		foreach (string cat in categoriesToAvoidBeingNaked.Keys)
		{
			StoreCommon.selectedDressing[cat] = categoriesToAvoidBeingNaked[cat];
		}
		destroyedConflictingCategories.Clear();
		categoriesToAvoidBeingNaked.Clear();

		outerViewController.UpdateSelectedItem();
	}

	// 试穿
	public bool TryOn(string slug)
	{
		HNDebug.Log("TryOn " + slug);
		string dressingCategory = GameUtils.GetDressingCategory(slug);
		if (dressingCategory == "hair" || dressingCategory == "beard")
		{
			slug = slug + "_" + outerViewController.SelectedColor;
		}
		if (dressingCategory == "weapon")
		{
            storeCharacter.ToggleWeapon(slug);
        }
		else if (dressingCategory != string.Empty && (string)StoreCommon.selectedDressing[dressingCategory] != slug)
		{
			buyClothesStatus = BuyClothesStatus.TRYING_ON;
			// The selected bottom's slug must have at least three underscore-separated fields for
			// the "long" test.
			if (dressingCategory == "stocking" && StoreCommon.selectedDressing.ContainsKey("bottom") && (StoreCommon.selectedDressing["bottom"] as string).Split(new char[] { '_' })[2].StartsWith("long"))
			{
				storeCharacter.ToggleDressingElement(GameUtils.GetFreeFemaleDressing()["bottom"].ToString());
				destroyedConflictingCategories["bottom"] = StoreCommon.selectedDressing["bottom"].ToString();
				categoriesToAvoidBeingNaked["bottom"] = GameUtils.GetFreeFemaleDressing()["bottom"].ToString();
			}
			else if (!storeCharacter.ToggleDressingElementWhilePlayingAnimation(dressingCategory, slug))
			{
				storeCharacter.ToggleDressingElement(slug);
			}
		}
		return true;
	}

	// 试穿后undo
	private bool Revert(string slug)
	{
		string dressingCategory = GameUtils.GetDressingCategory(slug);
		if (dressingCategory == "weapon")
		{
			if (slug != StoreCommon.selectedDressing["weapon"].ToString())
			{
				storeCharacter.ToggleWeapon(StoreCommon.selectedDressing["weapon"].ToString());
			}
		}
		else if (dressingCategory != string.Empty)
		{
			if (StoreCommon.selectedDressing.ContainsKey(dressingCategory))
			{
				if (slug != StoreCommon.selectedDressing[dressingCategory].ToString())
				{

					storeCharacter.ToggleDressingElement(StoreCommon.selectedDressing[dressingCategory].ToString());
				}
			}
			else if (new string[] { "dress", "top", "bottom", "stocking" }.Contains(dressingCategory) && destroyedConflictingCategories.Count > 0)
			{
				buyClothesStatus = BuyClothesStatus.REVERTING;
				if (dressingCategory == "stocking")
				{
					storeCharacter.TakeOffDressingElement(dressingCategory);
				}
			}
			else
			{
				storeCharacter.TakeOffDressingElement(dressingCategory);
			}

			// Puts back each piece that the try-on removed, which triggers the REVERTING handling
			// as each one loads.
			foreach (string cat in destroyedConflictingCategories.Keys)
			{
				storeCharacter.ToggleDressingElement(destroyedConflictingCategories[cat]);
			}
		}
		destroyedConflictingCategories.Clear();
		categoriesToAvoidBeingNaked.Clear();

		return true;
	}

	/// <summary>
	/// Takes a selected category off. Other categories are removed from the selection and the
	/// avatar at once. A dress instead gets the free top and bottom put on under TAKING_OFF, and
	/// OnCategoryGeneratedForDress removes it and commits the free pieces once both have loaded.
	/// Nothing changes if the category is empty or not selected, but the scratch dictionaries are
	/// cleared either way.
	/// </summary>
	public bool TakeOff(string category)
	{
		if (!string.IsNullOrEmpty(category) && StoreCommon.selectedDressing.ContainsKey(category))
		{

			if (category == "dress")
			{
				buyClothesStatus = BuyClothesStatus.TAKING_OFF;
				Hashtable freeDressing = GameUtils.GetFreeFemaleDressing();
				storeCharacter.ToggleDressingElement(freeDressing["top"].ToString());
				storeCharacter.ToggleDressingElement(freeDressing["bottom"].ToString());
			}
			else
			{
				StoreCommon.selectedDressing.Remove(category);
				storeCharacter.TakeOffDressingElement(category);
				outerViewController.UpdateSelectedItem();
			}
		}

		destroyedConflictingCategories.Clear();
		categoriesToAvoidBeingNaked.Clear();

		if (AppController.instance != null)
		{
			AppController.instance.DidReceiveMemoryWarning();
		}

		return true;
	}

	/// <summary>
	/// Buys or equips an item. Unknown slugs raise an alert and return false. Below the owned
	/// maximum, a one-unit ItemTransactionMessage is sent: priced in wampum when the item has a
	/// wampum cost, otherwise in gold. itemCostsGold records which, for the response. At the
	/// maximum, for example 1 owned of max 1, the item is equipped and the popup closes with no
	/// purchase.
	/// </summary>
	public bool TakeIt(string slug)
	{
		HNDebug.Log("TakeIt: " + slug);
		if (!UserContext.instance.itemDict.ContainsKey(slug))
		{
			AlertDialogModule.Alert(null, HNStrings.Get(HNString.ITEM_NOT_FOUND));
			return false;
		}

		TItem itemTobuy = UserContext.instance.itemDict[slug];

		if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FixedStep.STORE_TUTORIAL_CLICK_BUY_DYNAMITE)
		{
			TutorialUtils.GoToNextFixedStep();
			needCheckTutorial = true;
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.STORE_TUTORIAL,
                                   LogSystem.TUTORIAL_SUBSTAGE.PRESS_BUY_BUTTON,
                                   LogSystem.TUTORIAL_ACTION.PRESSED, LogSystem.TUTORIAL_CLICK_TYPE.BUY_BUTTON);
			TutorialMask.Instance.Hide();
		}

		if (itemTobuy.Owned_qty < itemTobuy.Max_owned_qty)
		{
			ItemTransactionMessage message = new ItemTransactionMessage();
			message.Slug = slug;
			message.Qty = 1;
			if (itemTobuy.Wampum > 0)
			{
				message.Wampum_price = itemTobuy.Wampum;
				itemCostsGold = false;
			}
			else
			{
				message.Gold_price = itemTobuy.Price;
				itemCostsGold = true;
			}
			SocketsManager.instance.Send(message);
		}
		else
		{
			DressItAndClosePopup(slug);
		}

		return true;
	}

	/// <summary>
	/// Sends the same pending dressing and gun-list updates as Exit, but keeps the BGM playing and
	/// does not leave; the caller has already opened the level-up scene.
	/// </summary>
	private bool ExitWhenLevelUp()
	{
		if (StoreCommon.HasSelectedDressingChanged())
		{
			HNMessageHandler.instance.SendChangeDressingMessage(StoreCommon.selectedDressing);
		}

		if (isCachedItemsDirty)
		{
			ListGunMessage message = new ListGunMessage();
			SocketsManager.instance.Send(message);
		}
		return true;
	}

	/// <summary>
	/// Stops the store music and sends any dressing change. When items were bought, leaving is
	/// deferred until OnListGunResponseMessage handles the refreshed gun list; otherwise it goes to
	/// the saloon straight away.
	/// </summary>
	private bool Exit()
	{
		SaloonAudioController.instance.StopStoreBGM();

		if (StoreCommon.HasSelectedDressingChanged())
		{
			HNMessageHandler.instance.SendChangeDressingMessage(StoreCommon.selectedDressing);
		}

		if (isCachedItemsDirty)
		{
			ListGunMessage message = new ListGunMessage();
			SocketsManager.instance.Send(message);
		}
		else
		{
			GoToSaloon();
		}

		return true;
	}

	/// <summary>
	/// Destroys the avatar before the short delay in GoToSaloonCo, which unblocks input and loads
	/// PreSaloonScene.
	/// </summary>
	private void GoToSaloon()
	{
		if (storeCharacter)
			Destroy(storeCharacter.gameObject);

		StartCoroutine(GoToSaloonCo());
	}

	private IEnumerator GoToSaloonCo()
	{
		yield return new WaitForSeconds(0.1f);
		this.Unblock(false);
		HNSceneManager.instance.LoadLevel("PreSaloonScene");
	}

	/// <summary>
	/// Flips the gender flag first, so InitCharacter and the effect choice use the new gender. It
	/// spawns the effect at the current character with a fixed offset and keeps that character as
	/// oldStoreCharacter. After building the new character and waiting half the effect time, it
	/// clears showAvatar so Update attaches the new character and runs EndChangeGender.
	/// </summary>
	private IEnumerator BeginChangeGender()
	{
		UserContext.instance.me.Is_female = !UserContext.instance.me.Is_female;
		changeGenderEffect = Instantiate(Resources.Load(UserContext.instance.me.Is_female ? "GenderChange/FX_GenderChangeToFemale" : "GenderChange/FX_GenderChangeToMale"),
         storeCharacter.transform.position, Quaternion.Euler(270.0f, 357.4f, 0.0f)) as GameObject;
		changeGenderEffect.transform.position = changeGenderEffect.transform.position + new Vector3(-0.6863499f, 0, -7.129301f);
		oldStoreCharacter = storeCharacter;

		yield return StartCoroutine(InitCharacter());

		yield return new WaitForSeconds(CHANGE_GENDER_PARTICLE_DURATION / 2);
		// 重新加载
		showAvatar = false;
	}

	/// <summary>
	/// Removes the old character, then stops the particles and waits the second half of the effect
	/// time before destroying the effect.
	/// </summary>
	private IEnumerator EndChangeGender()
	{
		if (oldStoreCharacter)
		{
			oldStoreCharacter.DestroyCharacter();
			oldStoreCharacter = null;
		}

		if (changeGenderEffect)
		{
			changeGenderEffect.GetComponent<ParticleSystem>().Stop();

			yield return new WaitForSeconds(CHANGE_GENDER_PARTICLE_DURATION / 2);
			DestroyChangeGenderEffect();
		}
	}

	/// <summary>
	/// Also called from OnDestroy; each part is null-checked and nulled, so calling it again after
	/// EndChangeGender does nothing.
	/// </summary>
	private void DestroyChangeGenderEffect()
	{
		if (oldStoreCharacter)
		{
			oldStoreCharacter.DestroyCharacter();
			oldStoreCharacter = null;
		}
		if (changeGenderEffect)
		{
			Destroy(changeGenderEffect);
			changeGenderEffect = null;
		}
	}

	public void HidePopUp()
	{
		popupController.Hide();
	}

	/// <summary>
	/// Ignored until the GUI is built, the scene is enabled, the avatar and items are ready, and no
	/// scene is animating. It first advances either back-button tutorial step. Then an open popup
	/// is closed, a sub-page returns to the index, and the index page leaves the store. With a duel
	/// context and no level-up entry, it saves changes and reopens the duel or mission result or
	/// shows the hidden scenes; a pending level-up opens the level-up scene; otherwise Exit runs.
	/// </summary>
	public void OnBackBtn()
	{
		HNDebug.Log("!! 1");
		if (!transitionIsOver)
			return;

		if (!Enable)
			return;

		if (!showAvatar)
			return;

		if (!itemsHaveBeenListed)
			return;

		if (HNSceneManager.instance.animatedScene != null)
			return;

		HNDebug.Log("!! 2");
		if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FixedStep.STORE_TUTORIAL_CLICK_BACK_BUTTON)
		{
			HNDebug.Log("!! 3");
			TutorialUtils.GoToNextFixedStep();
			needCheckTutorial = true;
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.STORE_TUTORIAL,
                                   LogSystem.TUTORIAL_SUBSTAGE.PRESS_EXIT_BUTTON,
                                   LogSystem.TUTORIAL_ACTION.PRESSED, LogSystem.TUTORIAL_CLICK_TYPE.EXIT_BUTTON);
		}
		// Checked after the first step may already have advanced, so a single press can pass both
		// steps if they are consecutive.
		if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FixedStep.STORE_TUTORIAL_CLICK_BACK_BUTTON_AGAIN)
		{
			HNDebug.Log("!! 4");
			TutorialUtils.GoToNextFixedStep();
			needCheckTutorial = true;
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.STORE_TUTORIAL,
                                   LogSystem.TUTORIAL_SUBSTAGE.PRESS_EXIT_BUTTON_AGAIN,
                                   LogSystem.TUTORIAL_ACTION.PRESSED, LogSystem.TUTORIAL_CLICK_TYPE.EXIT_BUTTON);
		}



		if (!resourceUpdateDone)
		{
			Exit();
		}
		else if (popupController.IsShowing)
		{
			OnCloseBtn();
		}
		else if (outerViewController.IsInIndexPage)
		{
			// With a duel context the store stays loaded: pending changes are sent directly
			// instead of through Exit, and control goes back to whichever scene the reopen flags
			// name.
			HNDebug.Log("!! 5");
			// save Dressing
			if (DuelContext.instance != null && !fromLevelUpPage)
			{
				if (StoreCommon.HasSelectedDressingChanged())
				{
					HNDebug.Log("!! 6");
					HNMessageHandler.instance.SendChangeDressingMessage(StoreCommon.selectedDressing);
				}

				if (isCachedItemsDirty)
				{
					HNDebug.Log("!! 7");
					ListGunMessage message = new ListGunMessage();
					SocketsManager.instance.Send(message);
				}

				if (shouldReopenDuelResult)
				{
					HNDebug.Log("!! 8");
					DuelResult.Open(true);
				}
				else if (shouldReopenMissionResult)
				{
					HNDebug.Log("!! 9");
					MissionScene.Open(false);
				}
				else
				{
					HNDebug.Log("!! 10");
					outerViewController.ReturnToIndexPage();
					HNSceneManager.instance.ShowAllNonBaseHiddenScenes();
				}
			}
			else if (shouldReopenDuelResult && UserContext.instance.cachedDuelResultMessage != null && UserContext.instance.cachedDuelResultMessage.NewLevel != null)
			{
				HNDebug.Log("!! 11");
				LevelUpScene.Open(UserContext.instance.cachedDuelResultMessage.NewLevel, LevelUpScene.YeeHawExit.OpenNewScene);
				ExitWhenLevelUp();
			}
			else
			{
				Exit();
			}
		}
		else
		{
			InitIndexPage();
			outerViewController.ReturnToIndexPage();
		}
	}

	public void OnGetMoreWampum()
	{
		PurchaseScene.Open(false);
	}

	/// <summary>
	/// Ignores a click on the category already shown or during loading. It marks the category as
	/// picked for a pending auto popup, rebuilds itemCriticalInfos for the category's items, and
	/// starts the view's category load with the colour taken from the piece currently worn.
	/// </summary>
	public void OnCategory(string categoryName)
	{
        if (categoryName == outerViewController.SelectedCategory)
            return;
        if (outerViewController.IsLoading)
			return;

		if (AppController.instance != null)
		{
			AppController.instance.DidReceiveMemoryWarning();
		}

		if (needAutoPopup)
		{
			if (!categorySelected)
			{
				categorySelected = true;
			}
		}
		// A category missing from the page is logged and leaves the previous category and item
		// records in place.
		StoreCategoryInfo categoryInfo = genderFreePageInfo.GetCategoryInfo(categoryName);//先找到服装类型
		if (categoryInfo == null)
		{
			HNDebug.LogError(string.Format("Cannot find category info '{0}' in page '{1}'", categoryName, genderFreePageInfo.name));
			return;
		}
        
        itemCriticalInfos = GetItemCriticalInfos(categoryInfo.items);
		StartCoroutine(outerViewController.SelectCategory(new Hashtable{
          {"pageName", genderFreePageInfo.name},
          {"categoryName", categoryName},
          {"colorInfos", categoryInfo.colors},
          {"selectedColorSlug", GetSelectedColorSlug(categoryName, categoryInfo.needColors)},
          {"itemInfos", categoryInfo.items},
          {"itemCriticalInfos", itemCriticalInfos},
          {"autoPopUpSlug", popupItemSlug}
        }));
	}

	/// <summary>
	/// Returns the last underscore-separated field of the worn slug for categories that use
	/// colours, so "a_b_red" gives "red". Otherwise, or when nothing is worn in that category, it
	/// returns an empty string.
	/// </summary>
	private static string GetSelectedColorSlug(string categoryName, bool needColors)
	{
        if (StoreCommon.selectedDressing.ContainsKey(categoryName) && needColors)
        {
            return (StoreCommon.selectedDressing[categoryName] as string).Split(new char[] { '_' }).Last<string>();
        }
        else
            return string.Empty;
	}

	/// <summary>
	/// Flattens the item rows into slug to item record, mapping slugs missing from the dictionary
	/// to null. It returns an empty map when no catalogue has been loaded; a slug repeated across
	/// rows keeps one entry.
	/// </summary>
	private static Dictionary<string, TItem> GetItemCriticalInfos(List<List<StoreItemInfo>> itemInfos)
	{
		Dictionary<string, TItem> itemCriticalInfos = new Dictionary<string, TItem>();

		if (UserContext.instance.itemDict == null)
            
            return itemCriticalInfos;

		foreach (List<StoreItemInfo> itemInfoRow in itemInfos)
		{
			foreach (StoreItemInfo itemInfo in itemInfoRow)
			{
				itemCriticalInfos[itemInfo.slug] = null;

                if (UserContext.instance.itemDict.ContainsKey(itemInfo.slug))
                {
                    itemCriticalInfos[itemInfo.slug] = UserContext.instance.itemDict[itemInfo.slug];
                }
            }
		}

		return itemCriticalInfos;
	}

	private void PopupLockedItemAlert(string itemTitle, int level)
	{
		AlertDialogModule.Alert(null, String.Format(HNStrings.Get(HNString.ITEM_LOCKED), level, itemTitle));
	}

	/// <summary>
	/// Handles a click on an item of the selected category. Unknown items and clicks during loading
	/// are ignored, and locked items show the level alert. Items with required level 0 outside the
	/// gun shop and general store act straight away: an empty slug takes the category off, and a
	/// different slug is bought or equipped. Everything else opens the detail popup, with a 3D
	/// model when the item has popup model settings.
	/// </summary>
	public void OnItem(string itemSlug)
	{
		StoreItemInfo itemInfo = genderFreePageInfo.GetCategoryInfo(outerViewController.SelectedCategory).GetItemInfo(itemSlug);

		if (itemInfo == null)
			return;

		if (outerViewController.IsLoading)
			return;

		string dressingCategory = CalculateCurrentDressingCategory();
		int requiredLevel = CalculateItemRequiredLevel(itemSlug);
		if (outerViewController.ItemIsLocked(itemSlug))
		{
			PopupLockedItemAlert(itemInfo.title, requiredLevel);
		}
		else if (requiredLevel == 0 && dressingCategory != "weapon" && genderFreePageInfo.name != "general-store")
		{
			if (string.IsNullOrEmpty(itemSlug))
				TakeOff(dressingCategory);
			else if (itemSlug != outerViewController.SelectedItem)
				TakeIt(itemSlug);
		}
		else
		{
			if (itemSlug.Contains("dynamite") && TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FixedStep.STORE_TUTORIAL_CLICK_PRICE_DYNAMITE)
			{
				TutorialUtils.GoToNextFixedStep();
				LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.STORE_TUTORIAL,
                                   LogSystem.TUTORIAL_SUBSTAGE.BEFORE_BUY_BUTTON,
                                   LogSystem.TUTORIAL_ACTION.PRESSED, LogSystem.TUTORIAL_CLICK_TYPE.DYNAMITE_SHOWN);
				needCheckTutorial = true;
			}

			bool playerIsWearing = IsPlayerWearing(dressingCategory, itemSlug);
			// Requires OnCategory to have built itemCriticalInfos for this category, since the
			// indexer throws for a missing slug.
			TItem itemCriticalInfo = itemCriticalInfos[itemSlug];
			bool needDisplay3DItem = (itemInfo.popupModelAttrs != null);
			Store3DItemDisplayer itemDisplayer = null;
			if (needDisplay3DItem)
			{
				// Items whose slug contains "safe" or energy_1 to energy_4 show the popup without
				// a 3D model even when model settings exist.
				if (
          !itemSlug.Contains("safe") &&
          !itemSlug.Contains("energy_1") &&
          !itemSlug.Contains("energy_2") &&
          !itemSlug.Contains("energy_3") &&
          !itemSlug.Contains("energy_4"))
					itemDisplayer = Init3DItemDisplayer(dressingCategory, itemInfo);
			}
			Hashtable updateDataContext = new Hashtable{
          {"itemInfo", itemInfo},
          {"itemCriticalInfo", itemCriticalInfo},
          {"dressingCategory", dressingCategory},
          {"wearing", playerIsWearing},
          {"itemDisplayer", itemDisplayer},
        };
			if (itemDisplayer)
				updateDataContext["placeHolderSize"] = itemInfo.popupModelAttrs.placeHolderHeight;

			outerViewController.ShowItemDetail(updateDataContext);
		}
	}

	/// <summary>
	/// Instantiates the gender-specific displayer prefab, for example
	/// "Store/female_Store3DItemDisplayer", and copies the item's popup model settings into it.
	/// Hair and beard slugs get the selected colour appended. Only clothing categories get the
	/// store character, so weapons and pages with no category are displayed without it.
	/// </summary>
	private Store3DItemDisplayer Init3DItemDisplayer(string dressingCategory, StoreItemInfo itemInfo)
	{
		string genderKey = UserContext.instance.me.Is_female ? "female" : "male";
		GameObject go = Instantiate(Resources.Load(Misc.Join(string.Empty, new string[] { "Store/", genderKey, "_Store3DItemDisplayer" }))) as GameObject;
		Store3DItemDisplayer itemDisplayer = go.GetComponent<Store3DItemDisplayer>();
		itemDisplayer.dressingCategory = dressingCategory;
		itemDisplayer.modelScaleFactor = itemInfo.popupModelAttrs.modelScaleFactor;
		itemDisplayer.modelYOffset = itemInfo.popupModelAttrs.modelYOffset;
		itemDisplayer.modelXRotate = itemInfo.popupModelAttrs.modelXRotate;
		itemDisplayer.modelYRotate = itemInfo.popupModelAttrs.modelYRotate;
		itemDisplayer.modelZRotate = itemInfo.popupModelAttrs.modelZRotate;
		itemDisplayer.needHairStand = itemInfo.popupModelAttrs.needHairStand;

		itemDisplayer.isFemale = UserContext.instance.me.Is_female;
		itemDisplayer.slug = (dressingCategory == "hair" || dressingCategory == "beard") ? itemInfo.slug + "_" + outerViewController.SelectedColor : itemInfo.slug;
		itemDisplayer.needDoubleSidedShader = itemInfo.popupModelAttrs.needDoubleSidedShader;

		if (!string.IsNullOrEmpty(dressingCategory) && dressingCategory != "weapon")
			itemDisplayer.storeCharacter = storeCharacter;
		return itemDisplayer;
	}

	// 判断该物品是否已经穿戴在当前的角色身上
	private bool IsPlayerWearing(string dressingCategory, string itemSlug)
	{
		if (dressingCategory == null)
			return false;

		if (!StoreCommon.selectedDressing.Contains(dressingCategory))
			return false;

		if (dressingCategory == "beard" || dressingCategory == "hair")
			return (StoreCommon.selectedDressing[dressingCategory] as string).StartsWith(itemSlug);
		else
			return StoreCommon.selectedDressing[dressingCategory].ToString() == itemSlug;
	}

	// 判断当前服饰是什么类型
	private string CalculateCurrentDressingCategory()
	{
        if (genderFreePageInfo.name == "western-wear" || genderFreePageInfo.name == "barber-shop")
            return outerViewController.SelectedCategory;
		else if (genderFreePageInfo.name == "gun-shop")
			return "weapon";
        return null;
	}

	/// <summary>
	/// Returns the item's required level, 0 for the empty "nothing" slug, and -1 for any other slug
	/// missing from the item dictionary.
	/// </summary>
	private static int CalculateItemRequiredLevel(string slug)
	{
		int requiredLevel = -1;
		if (UserContext.instance.itemDict.ContainsKey(slug))
		{
			requiredLevel = UserContext.instance.itemDict[slug].Required_level;
		}
		else if (slug == string.Empty)
		{
			requiredLevel = 0;
		}

		return requiredLevel;
	}

	/// <summary>
	/// Reselecting the current colour and clicks during loading are ignored.
	/// </summary>
	public void OnColor(string colorSlug)
	{
		if (colorSlug == outerViewController.SelectedColor)
			return;

		if (outerViewController.IsLoading)
			return;

		outerViewController.SelectColor(colorSlug);
	}

	/// <summary>
	/// Reverts any try-on of the popup's item before hiding it. At the close-popup tutorial step it
	/// also advances the tutorial and leaves the store through Exit.
	/// </summary>
	public void OnCloseBtn()
	{
		if (popupController.Slug != null && popupController.Slug.Length > 0)
		{
			Revert(popupController.Slug);
		}
		popupController.Hide();

		if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FixedStep.STORE_TUTORIAL_CLICK_EXIT_SMALL_POPUP)
		{
			TutorialUtils.GoToNextFixedStep();
			needCheckTutorial = true;
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.STORE_TUTORIAL,
                                   LogSystem.TUTORIAL_SUBSTAGE.PRESS_CLOSE_BUTTON,
                                   LogSystem.TUTORIAL_ACTION.PRESSED, LogSystem.TUTORIAL_CLICK_TYPE.CLOSE_BUTTON);
			TutorialMask.Instance.Hide();
			Exit();
		}
	}

	/// <summary>
	/// The username and gender slugs open confirmation dialogs instead of buying. Energy refill is
	/// ignored at full energy or while a refill is pending, and otherwise locks further taps until
	/// its response. All other slugs go to TakeIt.
	/// </summary>
	public void OnBuyBtn()
	{
		if (!string.IsNullOrEmpty(popupController.Slug))
		{
			if (popupController.Slug == "change_username")
			{
				ShowChangeUsernameDialog();
			}
			else if (popupController.Slug == "change_gender")
			{
				ShowChangeGenderDialog();
			}
			else if (popupController.Slug == "energy_refill")
			{
				// Ignore the double-tap on Refill button
				if (UserContext.instance.me.Energy == UserContext.instance.me.Max_energy || blockedForBuyRefill)
					return;
				blockedForBuyRefill = true;
				TakeIt(popupController.Slug);
			}
			else
			{
				TakeIt(popupController.Slug);
			}
		}
	}

	/// <summary>
	/// The dialog callback receives the tapped button's title, which OnTryToChangeUsername compares
	/// with the localized OK title.
	/// </summary>
	private void ShowChangeUsernameDialog()
	{
		AlertDialogModule.Alert(new AlertDialogData(null, OnTryToChangeUsername)
      {
        title = HNStrings.Get(HNString.CHANGE_USER_NAME_TITLE),
        message = HNStrings.Get(HNString.CHANGE_USER_NAME_LABEL),
        cancelButtonTitle = HNStrings.Get(HNString.BUTTON_TITLE_CANCEL),
        confirmButtonTitle = HNStrings.Get(HNString.BUTTON_TITLE_OK),
        inputHint = string.Empty,
        keyboardType = UIInput.KeyboardType.Default
      });
	}

	/// <summary>
	/// Only the OK button with non-empty text sends the rename; the response arrives in
	/// OnChangeUsernameResponseMessage.
	/// </summary>
	private void OnTryToChangeUsername(string buttonId, string inputText, object context)
	{
		if (buttonId != HNStrings.Get(HNString.BUTTON_TITLE_OK))
			return;
		if (inputText == null || inputText.Length < 1)
			return;

		HNDebug.Log("inputText: '" + inputText + "'");
		ChangeUsernameMessage msg = new ChangeUsernameMessage();
		msg.Username = inputText;
		itemCostsGold = false;
		SocketsManager.instance.Send(msg);
	}

	/// <summary>
	/// The message names the opposite of the current gender, which is the gender the change would
	/// produce.
	/// </summary>
	private void ShowChangeGenderDialog()
	{
		if (changeGenderEffect != null)
			return;

		AlertDialogModule.Alert(new AlertDialogData(null, OnAlertToChangeGender)
     {
       title = HNStrings.Get(HNString.CHANGE_GENDER_TITLE),
       message = string.Format(HNStrings.Get(HNString.CHANGE_GENDER_LABEL), UserContext.instance.me.Is_female ? HNStrings.Get(HNString.MALE_GENDER) : HNStrings.Get(HNString.FEMALE_GENDER)),
       cancelButtonTitle = HNStrings.Get(HNString.BUTTON_TITLE_CANCEL),
       confirmButtonTitle = HNStrings.Get(HNString.BUTTON_TITLE_YES)
     });
	}

	/// <summary>
	/// Sends the change_gender purchase; on success OnItemTransactionResponseMessage starts
	/// BeginChangeGender.
	/// </summary>
	private void OnAlertToChangeGender(string buttonId, string inputText, object context)
	{
		if (buttonId != HNStrings.Get(HNString.BUTTON_TITLE_YES))
			return;

		ItemTransactionMessage message = new ItemTransactionMessage();
		message.Slug = "change_gender";
		message.Qty = 1;
		itemCostsGold = true;
		SocketsManager.instance.Send(message);
	}

	public void OnUseBtn()
	{
		if (!string.IsNullOrEmpty(popupController.Slug))
		{
			TakeIt(popupController.Slug);
		}
	}

	/// <summary>
	/// Replaces the item dictionary with the listed items keyed by slug, where a later duplicate
	/// slug overwrites an earlier one. It then unblocks input and refreshes the index locks, since
	/// they depend on user state.
	/// </summary>
	public bool OnListItemResponseMessage(ListItemResponseMessage msg)
	{
		Dictionary<string, TItem> itemDict = new Dictionary<string, TItem>();
		for (int i = 0; i < msg.Items.Count; i++)
		{
			TItem item = msg.Items[i];
            itemDict[item.Slug] = item;
        }

		UserContext.instance.itemDict = itemDict;
        itemsHaveBeenListed = true;
		this.Unblock();
		InitIndexPage();
		Debug.Log("DKmksamdkeoifiwinfgnrwngfrw");
		return true;
	}

	/// <summary>
	/// Any positive quantity marks the gun list for refresh on exit, even when the transaction
	/// fails. On success it plays the wampum or cash feedback (cash feedback skipped for slugs
	/// containing "head"), starts a gender change if bought, refreshes money and quantity, and
	/// equips the item. The popup closes once the item is at its maximum or is consumed
	/// immediately.
	/// </summary>
	public bool OnItemTransactionResponseMessage(ItemTransactionResponseMessage msg)
	{
		if (popupController != null && popupController.IsShowing)
		{
			popupController.OnItemTransactionResponseMessage(msg);
		}

		if (msg.Qty > 0)
		{
			isCachedItemsDirty = true;
		}
		HNMessageHandler.instance.OnItemTransactionResponseMessage(msg);

		if (msg.Is_success)
		{
			Debug.Log("Item bought = " + msg.Slug);
			if (!itemCostsGold)
			{
				AudioController.PlaySoundClip(buyOrUseSound_diamonds, AppController.instance.gameObject, true);
				buyParticleDiamond.Play();
			}
			else if (!msg.Slug.Contains("head"))
			{
				AudioController.PlaySoundClip(buyOrUseSound_cash, AppController.instance.gameObject, true);
				buyParticleGold.Play();
			}
			if (msg.Slug == "change_gender")
			{
				StartCoroutine(BeginChangeGender());
			}

			if (mMyDetailTab != null)
			{
				mMyDetailTab.SendMessage("RefreshMoneyAndWampum");
			}
			outerViewController.UpdateItemQty(msg.Slug);

			DressIt(msg.Slug);

			// Read after the message has been handed to HNMessageHandler, so the closing check
			// below uses the item record as it stands after the purchase.
			TItem item = UserContext.instance.itemDict[msg.Slug];

			if (item.Owned_qty == item.Max_owned_qty || ItemIsImmediateConsumable(item))
			{
				popupController.Hide();
			}

			// A completed refill releases the double-tap lock and drops any pending
			// exhausted-energy dialog, both the one queued for the saloon and the one attached to
			// a cached duel result.
			if (msg.Slug == "energy_refill")
			{
				blockedForBuyRefill = false;
				AudioController.PlaySoundClip(energyRefillSound, AppController.instance.gameObject, true);
				// to refresh earlier 
				if (UserContext.instance.dialogToShowInSaloon != null && AlertDialogModule.IsExhaustedMessage(UserContext.instance.dialogToShowInSaloon.Slug))
				{
					UserContext.instance.dialogToShowInSaloon = null;
				}
				if (DuelContext.instance != null && DuelContext.instance.cachedDuelResultMessage != null
				   && DuelContext.instance.cachedDuelResultMessage.Dialog != null
				   && AlertDialogModule.IsExhaustedMessage(DuelContext.instance.cachedDuelResultMessage.Dialog.Slug))
				{
					DuelContext.instance.cachedDuelResultMessage.Dialog = null;
				}
			}
		}
		return true;
	}

	private bool ItemIsImmediateConsumable(TItem item)
	{
		return item.Consume_type == ITEM_CONSUME_TYPE.ICT_IMMEDIATE;
	}

	/// <summary>
	/// Arrives after Exit or OnBackBtn asked for the gun list. It applies the list when items were
	/// bought, then leaves: to the level-up scene when entered from one with a new level cached,
	/// otherwise to the saloon.
	/// </summary>
	public bool OnListGunResponseMessage(ListGunResponseMessage msg)
	{
		if (isCachedItemsDirty)
			HNMessageHandler.instance.OnListGunResponseMessage(msg);

		if (DuelContext.instance == null && !fromLevelUpPage)
		{
			GoToSaloon();
		}
		else if (fromLevelUpPage && UserContext.instance.cachedDuelResultMessage != null && UserContext.instance.cachedDuelResultMessage.NewLevel != null)
		{
			LevelUpScene.Open(UserContext.instance.cachedDuelResultMessage.NewLevel, LevelUpScene.YeeHawExit.OpenNewScene);
		}
		else
		{
			GoToSaloon();
		}
		return true;
	}

	/// <summary>
	/// Feedback and closing the popup happen only on OP_SUCCESS, but the name, money and wampum
	/// from the message are copied into the player data and marked for update in every case.
	/// </summary>
	public bool OnChangeUsernameResponseMessage(ChangeUsernameResponseMessage msg)
	{
		if (msg.Code == GENERIC_CODE.OP_SUCCESS) // Success
		{
			AudioController.PlaySoundClip(buyOrUseSound_diamonds, AppController.instance.gameObject, true);
			buyParticleDiamond.Play();
			popupController.Hide();
		}
		UserContext.instance.me.Name = msg.Username;
		UserContext.instance.me.Money = msg.Money;
		UserContext.instance.me.Wampum = msg.Wampum;
		UserContext.instance.needsUpdate = true;

		return false;
	}

	public void OpenTelegramComposeScene(int opponentId, string opponentName)
	{
		TelegramComposeScene.OpenScene(HNSceneManager.SCENE_TRANSITION.SCENE_TRANSITION_CURTAIN, opponentId, opponentName);
	}

	/// <summary>
	/// A saloon target sets the saloon's opening page and leaves the store. A store target only
	/// replaces the static link; nothing here rebuilds the GUI.
	/// </summary>
	public override void OnNavigation(Hashtable notificationData)
	{
		string targetScene = null;
		string targetItemSlug = null;
		APNS_TYPE notificationType;
		NotificationHandler.ExtractNavigationParameters(notificationData, out notificationType, out targetScene, out targetItemSlug);
		LogSystem.LogClickedNotification(notificationType);
		if (targetScene == null)
			return;

		if (targetScene == "SaloonScene")
		{
			SaloonBaseScene.defaultOpenGUIPageName = targetItemSlug;
			this.GoToSaloon();
		}
		else if (targetScene == "StoreScene")
		{
			StoreScene.storeItemLink = targetItemSlug;
		}
	}

	/// <summary>
	/// Turns every collider under the detail tab on or off and changes the tab's active state to
	/// match.
	/// </summary>
	public void ForceMyDetailTabColliders(bool enabled)
	{
		foreach (Collider col in mMyDetailTab.gameObject.GetComponentsInChildren<Collider>())
		{
			col.enabled = enabled;
		}
		NGUITools.SetActive(mMyDetailTab.gameObject, enabled);
	}

	/// <summary>
	/// Opens the store, or points it at a new link. If the store level is current and on top, it
	/// closes the popup and returns to the index. If the store level is loaded under another scene,
	/// it rebuilds the GUI for the link, notes which result scene to reopen on back, and hides the
	/// scenes above it. Otherwise it loads the level and remembers the hidden flag. Store music
	/// starts unless hidden.
	/// </summary>
	public static void Open(string newStoreItemLink = "", bool hidden = false, bool fromLevelUpPage = false)
	{
		HNDebug.Log("StoreScene.Open : " + newStoreItemLink);

		StoreScene.fromLevelUpPage = fromLevelUpPage;
		StoreScene.storeItemLink = newStoreItemLink;
		StoreScene.startHidden = false;
		if (AppController.instance.currentLevel == "StoreScene")
		{
			if (HNSceneManager.instance.currentScene is StoreScene || HNSceneManager.instance.hidding)
			{
				if (HNSceneManager.instance.currentScene is StoreScene)
				{
					((StoreScene)HNSceneManager.instance.currentScene).OnCloseBtn();
					((StoreScene)HNSceneManager.instance.currentScene).outerViewController.ReturnToIndexPage();
					((StoreScene)HNSceneManager.instance.currentScene).mMyDetailTab.Enable = true;
					((MyDetailTab)((StoreScene)HNSceneManager.instance.currentScene).mMyDetailTab).EnableTouch = true;
				}
			}
			else
			{
				// Clears transitionIsOver, so Update builds the GUI again for the link just
				// stored.
				instance.RecheckNeedPopUp();
				if (HNSceneManager.instance.currentScene is DuelResult || HNSceneManager.instance.currentScene is ExhaustedScene 
					|| HNSceneManager.instance.currentScene is MyDetailScene || HNSceneManager.instance.currentScene is PurchaseScene
					|| HNSceneManager.instance.currentScene is LevelUpScene)
				{
					StoreScene.startHidden = false;
					StoreScene.shouldReopenDuelResult = true;
					// Result-type scenes are hidden and their stack popped; OnBackBtn later
					// reopens the duel result because of shouldReopenDuelResult.
					HNSceneManager.instance.HideAllNonBaseScenes(instance);
					HNSceneManager.instance.PopAllHiddenScenes();
					((MyDetailTab)instance.mMyDetailTab).Enable = true;
					((MyDetailTab)instance.mMyDetailTab).EnableTouch = true;
				}
				else
				if (HNSceneManager.instance.currentScene is MissionScene)
				{
					StoreScene.shouldReopenMissionResult = true;
				}
				else
				{
					StoreScene.shouldReopenMissionResult = false;
					StoreScene.shouldReopenDuelResult = false;
					((MyDetailTab)instance.mMyDetailTab).Enable = true;
					((MyDetailTab)instance.mMyDetailTab).EnableTouch = true;
					HNSceneManager.instance.HideAllNonBaseScenes(StoreScene.instance);
				}
			}
		}
		else
		{
			if (AppController.instance != null)
			{
				AppController.instance.DidReceiveMemoryWarning();
			}
			// A fresh load always starts with both reopen flags cleared.
			StoreScene.shouldReopenMissionResult = false;
			StoreScene.shouldReopenDuelResult = false;
			HNSceneManager.instance.LoadLevel("StoreScene");

			if (AppController.instance != null)
			{
				AppController.instance.DidReceiveMemoryWarning();
			}
			if (hidden)
				StoreScene.startHidden = true;
		}

		if (!hidden)
			SaloonAudioController.instance.PlayStoreBGM();
	}

}
