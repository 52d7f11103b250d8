/*
 * Runs the wampum purchase screen: it logs entry, shows the current balance, builds product rows
 * and reacts to purchase results. Open reuses the existing scene object when there is one;
 * otherwise it instantiates the prefab and pushes a Google IAB subclass. In the editor the rows
 * come from a static fake list. Elsewhere, product and purchase results arrive through
 * "ProductsEvent" and are routed by method name. The scene stays disabled until the product list
 * is built or an error arrives, and GetWampumProductsSucceeded turns rows into buttons once after
 * computing each row's free bonus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PurchaseScene : HNNGUIScene {
	public	static	GameObject	go;
	public	bool	initWithOutOfWampum;
	
	protected	bool	addedWampumButtons;
	protected	List<Hashtable>	products	= new List<Hashtable>();
	private		static	ArrayList	fakeProducts;
	/// <summary>
	/// Editor runs use fake rows and never subscribe to "ProductsEvent". OnDestroy checks the same
	/// flag to skip unsubscribing, so the two must stay in step.
	/// </summary>
	private		static	bool		useFakeProducts	= Application.isEditor;
	
	public virtual void Start() {
		Enable				= false; // disable it until webservice responds with wampum data
		HNPlayerStateManager.MarkBusy();
		initData();
		needMyDetailTab		= true;
	}
	
	public	void	initData(){
		LogSystem.LogPurchaseStage(LogSystem.PURCHASE_STAGE._1_BROWSE_WAMPUMS_PAGE);

		// log UI impression
		if (UserContext.isFirstTimeOutOfWampum) {
			LogSystem.LogTutorialStage(
				LogSystem.TUTORIAL_STAGE._1_BASIC,
				LogSystem.TUTORIAL_SUBSTAGE._26_4th_time_outofwampumscene,
				LogSystem.TUTORIAL_ACTION._2_ui_impression,
				LogSystem.TUTORIAL_CLICK_TYPE._NULL
			);
		}

		
		Hashtable	data			= new Hashtable();
		data["outOfWampum"]		= this.initWithOutOfWampum;
		data["myWampum"]		= Misc.NumberToMoneyFormat(UserContext.instance.me.Wampum);
		viewController.LoadData(data);
		
		// fetch wampum products
		if (useFakeProducts) {
			// use fake wampum data for testing
			PopulateFakeProducts();
		} else {
			// Events on this channel carry a handler method name plus a string, which
			// HandleProductsEvent dispatches.
			Messenger.AddListener<string, string>("ProductsEvent", HandleProductsEvent);
		}
		// The base ProductsDataIsReady always returns true, so the buttons are built at once. An
		// override that returns false makes the scene ask the product helper to load data instead.
		if (useFakeProducts || ProductsDataIsReady()) {
			GetWampumProductsSucceeded(null);
		} else {
			AppController.instance.wProductHelper.InitProductsData();
		}
		// This requires the view controller to be a PurchaseSceneViewController; the same cast is
		// used for loading products and updating the balance.
		backButton = (viewController as PurchaseSceneViewController).backBtn.transform;
	}
	
	private	static	void	PopulateFakeProducts()
	{
		// The fake list is built once and shared by all instances.
		if (PurchaseScene.fakeProducts != null)	return;
		
		var	fakeProducts	= new ArrayList();
		fakeProducts.Add(new Hashtable{
			{"index",		1},
			{"wid",			"0"},
			{"wampumNum",	50},
			{"dollarNum",	"$30.00"}
		});
		fakeProducts.Add(new Hashtable{
			{"index",		2},
			{"wid",			"1"},
			{"wampumNum",	150},
			{"dollarNum",	"$60.00"}
		});
		fakeProducts.Add(new Hashtable{
			{"index",		3},
			{"wid",			"2"},
			{"wampumNum",	600},
			{"dollarNum",	"$128.00"}
		});
		fakeProducts.Add(new Hashtable{
			{"index",		4},
			{"wid",			"3"},
			{"wampumNum",	1300},
			{"dollarNum",	"$198.00"}
		});
		fakeProducts.Add(new Hashtable{
			{"index",		5},
			{"wid",			"4"},
			{"wampumNum",	2500},
			{"dollarNum",	"$328.00"}
		});
		fakeProducts.Add(new Hashtable{
			{"index",		6},
			{"wid",			"5"},
			{"wampumNum",	5000},
			{"dollarNum",	"$648.00"}
		});
		fakeProducts.Add(new Hashtable{
			{"index",		7},
			{"wid",			"6"},
			{"wampumNum",	12500},
			{"dollarNum",	"$1148.00"}
		});
		PurchaseScene.fakeProducts = fakeProducts;
	}
	
	public void OnDestroy() {
		if (!useFakeProducts) {
			Messenger.RemoveListener<string, string>("ProductsEvent", HandleProductsEvent);
		}
		HNPlayerStateManager.UnmarkBusy();
	}
/*
||
|||||||||||||||||||||
#### Store Related
||
||*/
	protected	virtual bool	ProductsDataIsReady() {
		// The base class accepts every product and has no store price. Subclasses override these
		// three.
		return true;
	}
	
	protected	virtual	bool	IsValidProduct(string wid) {
		return true;
	}
	
	protected	virtual	string	GetPriceInStore(string wid) {
		return string.Empty;
	}
/*
||
||||||||||||||||||||||
# Event Handling
||
||*/
	public	void	HandleProductsEvent(string methodName, string param) {
		HNDebug.Log("======HandleProductsEvent====" + methodName);
		
		// Looks up a public method named exactly methodName and passes it the string, for example
		// "PurchaseSucceeded" with the new balance. Names with no matching method are ignored.
		var	method	= this.GetType().GetMethod(methodName);
		if (method != null) {
			method.Invoke(this, new System.Object[] { param });
		}
	}
	
	public	void	GetWampumProductsFailed(System.Object errDesc) {
		HNDebug.Log("===GetWampumProductsFailed===");
		Enable	= true;
		
		AlertDialogModule.Alert(
			string.Empty, errDesc.ToString(), // title, message
			HNStrings.Get(HNString._0_ok), // buttonOK
			null, // buttonCancel
			null, null // callback, userdata
		);
		LogSystem.LogPurchaseStage(LogSystem.PURCHASE_STAGE._1_BROWSE_WAMPUMS_PAGE, LogSystem.PURCHASE_ACTION._2_get_sku_failed);
	}
	
	public	void	GetWampumProductsSucceeded(System.Object dummy) {
		HNDebug.Log("===GetWampumProductsSucceeded===");
		// Guards against a second success event adding a duplicate set of buttons.
		if (addedWampumButtons)	return;
		addedWampumButtons	= true;
		
		var	index	= 0;
		if (useFakeProducts) {
			foreach (Hashtable dataRow in fakeProducts) {
				products.Add(dataRow);
			}
		}
		else {
			foreach (TWampum wampomData in AppController.instance.wProductHelper.WProductsList) {
				if (!IsValidProduct(wampomData.Wid))	continue;
				products.Add(new Hashtable(){
					{"index",		++index},
					{"wid",			wampomData.Wid},
					{"wampumNum",	wampomData.Quantity},
					{"dollarNum",	GetPriceInStore(wampomData.Wid)}
				});
			}
		}
		
		// This must run before LoadProductsData, because the buttons read "extraFree".
		CalculateSavingRate();
		
		(viewController as PurchaseSceneViewController).LoadProductsData(products);
		Enable	= true;
		LogSystem.LogPurchaseStage(LogSystem.PURCHASE_STAGE._1_BROWSE_WAMPUMS_PAGE, LogSystem.PURCHASE_ACTION._1_get_sku_ok);
	}
	
	private	void	CalculateSavingRate()
	{
		if (products == null || products.Count == 0) {
			return;
		}
		try {
			int		basicWampumNum		= (int)products[0]["wampumNum"];
			float	basicWampumPrice	= Misc.PriceStringToNumber(products[0]["dollarNum"].ToString());
			// The first row is the baseline. If "$30.00" parses to 30, 50 wampum for 30 gives the
			// per-unit rate.
			float	basicPrice			= basicWampumPrice / basicWampumNum;
			for (int i = 1; i < products.Count; ++i) {
				float	wampumPrice	= Misc.PriceStringToNumber(products[i]["dollarNum"].ToString());
				// The price ratio is truncated. With a $30 baseline, $128 gives 4, so 200 is
				// expected, and 600 wampum yields an extraFree of 400.
				int		expectedNum	= basicWampumNum * (int)(wampumPrice / basicWampumPrice);
				int		wampumNum	= (int)products[i]["wampumNum"];
				int		extraFree	= wampumNum - expectedNum;
				products[i]["extraFree"]	= extraFree;
			}
		} catch {
			// Any failure sets a zero bonus on every row after the first and logs the collected
			// price strings. The button's float.Parse handles both int and float values.
			string price = "";
			for (int i = 1; i < products.Count; ++i) {
				products[i]["extraFree"]	= 0f;
				var p = products[i]["dollarNum"];
				if(p != null){
					price += p.ToString()+"; ";
				}
			}
			LogSystem.LogParseProductPriceInfo(false,price);
		}
	}
	
	public	void	PurchaseSucceeded(System.Object wampum) {
		Enable	= true;
		UpdateWampum(wampum);
	}
	
	public	void	PurchaseFailed(System.Object errDesc) {
		Enable	= true;
		// A null or empty description closes silently.
		if (false == string.IsNullOrEmpty((string)errDesc)) {
			AlertDialogModule.Alert(
				HNStrings.Get(HNString._44_unlock_wampums),// title
				errDesc.ToString(), // message
				HNStrings.Get(HNString._2_dammit), // buttonOkText
				null // buttonCancelText,
			);
		}
	}
	
	public	void	PurchaseWaiting(System.Object dummy) {
		Enable	= true;
	}
	
	private	void	UpdateWampum(System.Object wampum) {
		// The balance arrives as an object and is converted to int.
		UserContext.instance.me.Wampum	= Convert.ToInt32(wampum);
		(viewController as PurchaseSceneViewController).UpdateMyWampum(Misc.NumberToMoneyFormat(UserContext.instance.me.Wampum));
	}
	
	public override void HandleUIEventWithObject(string eventName, GameObject sender) {
		// Splits the event name on '-'. For example, "Product-3" calls OnProduct with "3". A name
		// without '-' passes the whole name as the parameter.
		var	strtList	= eventName.Split('-');
		var	param		= strtList.Last();
		eventName		= strtList.First();
		var	method		= this.GetType().GetMethod("On" + eventName);
		
		if (method != null) {
			var	methodParam	= method.GetParameters();
			// Only one-parameter handlers are invoked. Others, such as OnBack, are logged with the
			// stack trace and not called.
			if (methodParam.Length == 1) {
				method.Invoke(this, new object[] { param });
			} else {
				LogSystem.LogDebugPurposes(StackTraceUtility.ExtractStackTrace(), method.ToString());
			}
		}
	}
	
	//=> product selected
	public	virtual	void	OnProduct(System.Object wid) {
		// purchase event
		if (UserContext.isFirstTimeOutOfWampum) {
			LogSystem.LogTutorialStage(
				LogSystem.TUTORIAL_STAGE._1_BASIC,
				LogSystem.TUTORIAL_SUBSTAGE._26_4th_time_outofwampumscene,
				LogSystem.TUTORIAL_ACTION._2_ui_impression,
				LogSystem.TUTORIAL_CLICK_TYPE._18_purchase_wampums
			);
		}
	}
	
	public	virtual	void	OnWait(System.Object dummy){
		Enable					= false;
		// Closing the scene is always logged as a user cancel.
		HNSceneManager.instance.PopScene(this);
		LogSystem.LogPurchaseStage(LogSystem.PURCHASE_STAGE._4_PURCHASE_CONFIRMED, LogSystem.PURCHASE_ACTION._4_user_canceled);
		
		if (UserContext.isFirstTimeOutOfWampum) {
			UserContext.isFirstTimeOutOfWampum = false; // execute once only
			LogSystem.LogTutorialStage(
				LogSystem.TUTORIAL_STAGE._1_BASIC,
				LogSystem.TUTORIAL_SUBSTAGE._26_4th_time_outofwampumscene,
				LogSystem.TUTORIAL_ACTION._2_ui_impression,
				LogSystem.TUTORIAL_CLICK_TYPE._4_cancel
			);
		}
	}
	
	public	virtual	void	OnBack(){
		OnWait(null);
	}
	
	//=> watch ads for free
	public	virtual	void	OnGetFree(System.Object dummy) {
		// Opens the Tapjoy offer wall for the current user's id.
		HNTapjoyController.instance.ShowOffers(UserContext.instance.me.Id.ToString());
	}
/*
||
||||||||||||||||||||||
# Static Functions
||
||*/
	public	static	void	Open(bool initWithOutOfWampum){
		// An existing scene object is brought to the front with the new flag instead of creating a
		// second one.
		if (PurchaseScene.go != null) {
			PurchaseScene purchaseScene	= PurchaseScene.go.GetComponent<PurchaseScene>();
			if (purchaseScene) {
				purchaseScene.initWithOutOfWampum	= initWithOutOfWampum;
				HNSceneManager.instance.BringSceneToFront(purchaseScene, HNSceneManager.SCENE_TRANSITION.RIGHT_TO_LEFT);
				return;
			} else {
				Destroy(go);
			}
		}
		
		PurchaseScene	newPurchaseScene	= null;
		PurchaseScene.go	= Instantiate(Resources.Load("NGUI/PurchaseScene")) as GameObject;
		// Only the Google IAB subclass is ever attached. When it is disabled, the method returns
		// after instantiating the prefab and pushes no scene.
		if (Settings.enableGoogleIAB) {
			newPurchaseScene	= go.AddComponent<GoogleIABScene>();
		}
		if (newPurchaseScene == null) return;
		
		newPurchaseScene.initWithOutOfWampum	= initWithOutOfWampum;
		HNSceneManager.instance.PushScene(newPurchaseScene, HNSceneManager.SCENE_TRANSITION.RIGHT_TO_LEFT);
	}
}
