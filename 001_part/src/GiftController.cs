/*
 * Runs a pop-up that presents a level-up gift. LoadData takes the LevelUpScene and the item slug
 * from the hashtable and starts an asynchronous read of the item strings XML; the callback parses
 * it into itemStrings and picks out the item's title and effect text. Start grows the window in
 * with iTween and wires every child collider to OnClick, which dispatches on the tapped
 * GameObject's name: tapping the box spawns the 3D item displayer and shows the collect button,
 * and Collect tears it down and sets canClickOK on the LevelUpScene. The static instance lives
 * from Awake to OnDestroy, and all active FingerGestures components stay disabled for that time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;

public class GiftController : CityViewController
{
	public static GiftController instance;
	
	public GameObject ojDiamondButton;
	public GameObject ojCloseButton;
	
	public GameObject ojBox;
	public GameObject ojProduct;
	public GameObject ojButtomCollect;
	
	public UILabel labelGiftEffect;
	public UILabel labelGiftDesc;
	public GangBuildingReselectRequirementsMessageResponseMessage remsg;
	public UILabel labelDiamond;
	public UILabel labelBuildingName;
	public UILabel labelDescOne;
	public UILabel labelEffectOne;
	public UILabel labelDescTwo;
	public UILabel labelEffectTwo;
	public UILabel labelExpansions;
	public UILabel labelBuildingReady;
	public UILabel labelCreds;
	public UILabel labelProducts;
	public UILabel labelFollowers;
	
	//images
	public UISprite tickSprite1;
	public UISprite tickSprite2;
	
	// time slider
	public UISlider timeSlider;
	public UILabel timeLabelNum;
	
	public UILabel labelDesc;
	
	Store3DItemDisplayer ret3DDis;
	
	LevelUpScene lus;
	
	bool windowDidAppear;
	
	XmlDocument itemsXml;
	XmlDocument stringsXml;
	
	/// <summary>
	/// Called by name through iTween's oncomplete when the opening scale tween ends; lus must
	/// already be set by LoadData by then, since it is used without a check.
	/// </summary>
	public void ShowTutorialMaskWhenSaloonGuyAtTopMessage()
	{
		windowDidAppear = true;
		HNDebug.Log("   we can see you get here");
		lus.canClickOK = true;
	}
	
	/// <summary>
	/// Reports whether the opening animation has finished; false until the tween's oncomplete has
	/// run.
	/// </summary>
	public bool windowDisAppearNow()
	{
		return windowDidAppear;
	}
	
	public virtual void Start()
	{
		// The first child is shrunk to 1% and tweened back to full size over 0.4 seconds, so that
		// child must be the visible window root.
		transform.GetChild(0).gameObject.transform.localScale = Vector3.one * 0.01f;
		iTween.ScaleTo(transform.GetChild(0).gameObject,
               iTween.Hash("scale", Vector3.one,
                            "time", 0.4f, "oncompletetarget", this.gameObject,
                            "easetype", "easeInSine",
                            "oncomplete", "ShowTutorialMaskWhenSaloonGuyAtTopMessage"));
		
		InitUIEventListener();
		
		// Collect stays hidden until the box tap, which is also where ret3DDis is created, so
		// CollectButton can only be reached after the displayer exists.
		ojButtomCollect.SetActive(false);
		ojProduct.SetActive (false);
	}
	
	string window_type = string.Empty;
	
	string item_slug = "heal_1";
	string shortDesc = string.Empty;
	string itemName = string.Empty;
	
	/// <summary>
	/// Error path of the strings read. In a non-English language the English file is requested
	/// again, passing null as the errback; in English the error is only logged.
	/// </summary>
	void ReadItemStringsXmlErrback1(string error)
	{
		HNDebug.Log ("  -   Unexcepted error");
		if (HNLocalizationUtils.GetCurrentLanguage () != "English") {
			StartCoroutine (FileLoader.ReadFileContext ("StoreItems", "item_strings_English.xml", ReadItemStringsXmlCallback1, null));
		} else {
			
			HNDebug.Log ("Unexcepted error when reading items strings: " + error);
		}
	}
	
	/// <summary>
	/// Parses the whole strings file, then looks up "&lt;slug&gt;_effect_desc" and
	/// "&lt;slug&gt;_title", e.g. slug heal_1 reads heal_1_effect_desc and heal_1_title. A
	/// key that is absent leaves its text null. Assigning itemStrings here is what lets a box tap proceed.
	/// </summary>
	void ReadItemStringsXmlCallback1(string xmlContent)
	{
		HNDebug.Log (" >>XML coroutine to get item _title");
		
		stringsXml = new XmlDocument ();
		stringsXml.LoadXml (xmlContent);
		itemStrings = ParseItemStringsXml (stringsXml);
		
		itemStrings.TryGetValue (item_slug + "_effect_desc", out shortDesc);
		itemStrings.TryGetValue (item_slug  + "_title", out itemName);
		
		HNDebug.Log (" >>XML coroutine got it");
		
		HNLocalizationUtils.SetUILabelText (labelGiftDesc, "Tap to Open");
		HNLocalizationUtils.SetUILabelText (labelGiftEffect, string.Empty);
	}
	
	Dictionary<string, string> itemStrings;
	
	/// <summary>
	/// Maps each string element under the item_strings root to key -&gt; value. Elements missing
	/// either attribute are skipped, and a repeated key keeps its last value in document order. A
	/// null document throws, and a document without the item_strings root makes SelectSingleNode
	/// return null, so the SelectNodes call throws.
	/// </summary>
	static Dictionary<string, string> ParseItemStringsXml (XmlDocument stringsXml)
	{
		var itemStrings = new Dictionary<string, string> ();
		
		if (stringsXml == null)
			throw new Exception ("item strings not available");
		
		XmlNodeList nodes = stringsXml.SelectSingleNode ("item_strings").SelectNodes ("string");
		
		foreach (XmlNode node in nodes) {
			if (node.Attributes["key"] == null ||
			    node.Attributes["value"] ==  null)
				continue;
			
			itemStrings [node.Attributes["key"].Value] = node.Attributes["value"].Value;
		}
		
		return itemStrings;
	}
	
	/// <summary>
	/// Null data leaves the window unchanged. Without a slug no read starts, itemStrings stays null
	/// and box taps are ignored. The labels get the placeholder at once so it shows before the
	/// asynchronous read completes.
	/// </summary>
	public override void LoadData(Hashtable data)
	{
		if (data == null) {
			return;	
		}
		if (data.ContainsKey ("levelupscene") && data ["levelupscene"] != null) {
			lus = data["levelupscene"] as LevelUpScene;
		}
		if (data.ContainsKey ("slug") && data ["slug"] != null) {
			item_slug = data["slug"] as string;
			
			// get name and effect
			StartCoroutine (FileLoader.ReadFileContext ("StoreItems", "item_strings_" + HNLocalizationUtils.GetCurrentLanguage () + ".xml", ReadItemStringsXmlCallback1, ReadItemStringsXmlErrback1));
			HNLocalizationUtils.SetUILabelText (labelGiftDesc, "Tap to Open");
			HNLocalizationUtils.SetUILabelText (labelGiftEffect, string.Empty);
		}
	}
	
	void DoWhenConntToZero()
	{
		this.OnDestroy ();
		CityScene.instance.ReopenDialogId = cbs.Building_id;
		CancelInvoke ("TimerTick");
	}
 
	void TimerTick()
	{
		if (cbs == null) {
			return;	
		}
		time_left--;
		
		if (time_left <= 0) {
			CancelInvoke ("TimerTick");
			time_left = 0;
			DoWhenConntToZero();
		}
		
		timeSlider.sliderValue = time_left * 1.0f / cbs.Time_all;
		if (timeSlider.sliderValue < 0.0f) {
			timeSlider.sliderValue = 0.0f;
		}
		string timeStr = ProcedueSecToString (time_left);
		HNLocalizationUtils.SetUILabelText (timeLabelNum,timeStr);
	}
	
	void TimerTickNoWorker()
	{
		if (cbs == null) {
			return;	
		}
		
		time_left--;
		
		if(hs_buy_out.ContainsKey("time_left") && hs_buy_out["time_left"] != null)
		{
			
			HNDebug.Log("b   " + time_left + "/" + time_all);
			
			if (time_left < 0) {
				CancelInvoke ("TimerTickNoWorker");
				this.OnDestroy ();
			}
			
			timeSlider.sliderValue = time_left * 1.0f / (time_all * 1.0f);
			
			string timeStr = Misc.ProcedueSecToString (time_left);
			HNLocalizationUtils.SetUILabelText (timeLabelNum, timeStr);
		}
		
	}
	
	/// <summary>
	/// Formats seconds with at most two units, truncating the rest: 45 gives "45s", 125 gives "2m"
	/// (seconds dropped), 3725 gives 3725/3600 = 1 and (3725/60)%60 = 62%60 = 2, so "1h2m", and
	/// 90061 gives "1d1h". Zero or negative input gives "0".
	/// </summary>
	public string ProcedueSecToString(long nSecTime)
	{
		string strTime = string.Empty;
		
		
		HNDebug.Log ("nSecTime iiiiiiiis:" + nSecTime);
		
		if (nSecTime <= 0)
		{
			strTime += "0";
			return strTime;
		}
		if (nSecTime < 60)
		{
			strTime += nSecTime;
			strTime += "s";
			return strTime;
		}
		if (nSecTime < 3600)
		{
			HNDebug.Log("here");
			strTime += (nSecTime / 60);
			strTime += "m";
			return strTime;
		}
		if (nSecTime < 86400)
		{
			HNDebug.Log("here hah???");
			strTime += (nSecTime / 60 / 60);
			strTime += "h";
			strTime += ((nSecTime / 60) % 60);
			strTime += "m";
			return strTime;
		}
		if (nSecTime >= 86400)
		{
			strTime += (nSecTime / 60 / 60 / 24);
			strTime += "d";
			strTime += ((nSecTime / 60 / 60) % 24);
			strTime += "h";
			return strTime;
		}
		return "--";
	}
	
	/// <summary>
	/// Handles the left/right pick: -1 clears both ticks, 1 or 2 records nChoose and ticks only
	/// that side, and any other value does nothing. The diamond button replaces the close button
	/// only when playerChoosed is set and itemNumPlayerAlreadyChoosed holds a different earlier
	/// pick.
	/// </summary>
	public void ChooseBoostTick(int choose)
	{
		if (choose == -1) { // init
			tickSprite1.enabled = false;
			tickSprite2.enabled = false;
		}
		else if (choose == 1) //click left
		{
			if (playerChoosed && (itemNumPlayerAlreadyChoosed != -1) && (itemNumPlayerAlreadyChoosed != choose)) {
				ojDiamondButton.SetActive (true);
				ojCloseButton.SetActive (false);
			} else {
				ojDiamondButton.SetActive (false);
				ojCloseButton.SetActive (true);
			}
			
			nChoose = choose;
			tickSprite1.enabled = true;
			tickSprite2.enabled = false;
		}
		else if (choose == 2) //click right
		{
			if (playerChoosed && (itemNumPlayerAlreadyChoosed != -1) && (itemNumPlayerAlreadyChoosed != choose)) {
				ojDiamondButton.SetActive (true);
				ojCloseButton.SetActive (false);
			} else {
				ojDiamondButton.SetActive (false);
				ojCloseButton.SetActive (true);
			}
			
			nChoose = choose;
			tickSprite1.enabled = false;
			tickSprite2.enabled = true;
		}
	}
	
	public UISprite bgDiamondBtn;
	public UISprite iconDiamond;
	
	int nChoose = -1;
	int itemNumPlayerAlreadyChoosed = -1;
	long time_left;
	long time_all;
	long nDiamondCost;
	
	bool playerChoosed = false;
	
	CityBuildingState cbs;
	
	Hashtable hashdata;
	Hashtable hs_buy_out;
	
	/// <summary>
	/// Disabling every active FingerGestures component keeps touches from reaching the scene behind
	/// the popup; OnDestroy re-enables them by searching again rather than through the gestures
	/// field.
	/// </summary>
	public void Awake()
	{
		instance = this;
		gestures = NGUITools.FindActive<FingerGestures> ();
		foreach (var gesture in gestures) {
			gesture.enabled = false;
		}
		
		BoxCollider bc = this.gameObject.GetComponent <BoxCollider>();
	}
	
	/// <summary>
	/// Called directly by the click handlers to close the window, as well as by Unity on
	/// destruction, so its steps can run more than once; the scene manager checks let it run when
	/// no current scene exists.
	/// </summary>
	public void OnDestroy()
	{
		ScaleDestroy();
		instance = null;
		FingerGestures[] gestures = NGUITools.FindActive<FingerGestures> ();
		foreach (var gesture in gestures) {
			gesture.enabled = true;
		}
		
		if(HNSceneManager.instance != null && HNSceneManager.instance.currentScene != null)
		{
			HNSceneManager.instance.currentScene.Unblock ();
		}
		
	}
	
	/// <summary>
	/// Buttons are found by BoxCollider, so a clickable part needs a collider under this object,
	/// and OnClick tells them apart only by GameObject name; renaming a child in the prefab
	/// disconnects it.
	/// </summary>
	void InitUIEventListener()
	{
		HNDebug.Log ("CLK CLK CLK INIT");
		foreach (var boxCollider in this.gameObject.GetComponentsInChildren<BoxCollider>()) {
			UIEventListener.Get (boxCollider.gameObject).onClick = OnClick;
		}
	}
	
	public void OnClick(GameObject src) 
	{
		HNDebug.Log ("CLK CLK CLK GangBuilding->" + src.name);
		
		if (src.name == "CloseButton") {
			this.OnDestroy();
			CityScene.instance.hoverDialogName = string.Empty;
		}else if(src.name == "CollectButton"){
			ret3DDis.OnDisableForGift();
			this.OnDestroy();
			
			// Gifts is cleared only when a stored level-up message exists; lus must be set, as it
			// is used without a check.
			if(UserContext.instance.lastLevelUpMessage != null)
			{
				UserContext.instance.lastLevelUpMessage.Gifts = null;
			}
			
			lus.canClickOK = true;
		}else if (src.name == "UITexture - Box") {
			// Ignores taps until the strings callback has filled itemStrings, so the box cannot
			// open before the name and effect are known.
			if (itemStrings == null) {
				return;	
			}
			
			ojBox.SetActive (false);
			ojProduct.SetActive (true);
			
			ojButtomCollect.SetActive (true);
			
			var gender = "male"; // default use male
			// The prefab path is built from the gender, which is fixed to male here.
			GameObject obj = Instantiate(Resources.Load(Misc.Join(string.Empty,"Store/", gender,"_Store3DItemDisplayer"))) as GameObject;
			ret3DDis = obj.GetComponent<Store3DItemDisplayer>();
			ret3DDis.slug = item_slug;
			
			// adjust some parameter to fit appearance in popup 
			ret3DDis.modelScaleFactor = 8.0f;
			ret3DDis.modelYOffset = 18.0f;
			ret3DDis.ChangeCameraDepthForGift ();
			ret3DDis.ChangePositionForGift ();
			
			ret3DDis.OnPopupShowComplete(null, null);
			ret3DDis.Show();
			
			if (itemName != null) {
				HNLocalizationUtils.SetUILabelText (labelGiftDesc,itemName);
			}
			if (shortDesc != null) {
				HNLocalizationUtils.SetUILabelText (labelGiftEffect,shortDesc);
			}
			
		} else if(src.name == "FinishButton"){
			// The window closes before the affordability check, so a player who cannot pay loses
			// the popup, gets the purchase screen, and no speed-up message is sent.
			OnDestroy ();
			if(UserContext.instance.City_state.Diamonds < nDiamondCost){
				PurchaseScene.Open(true);
				return;
			}
			CityBuildingSpeedUpMessage msg = new CityBuildingSpeedUpMessage();
			msg.Building_id = cbs.Building_id;
			// In noworker mode the buy_out building_id replaces the cbs one when it parses to 0 or
			// more.
			if (window_type == "noworker") {
				long building_id = -1;
				building_id = long.Parse (string.Format("{0}",hs_buy_out["building_id"]));
				if (building_id >= 0) {
					msg.Building_id = building_id;
				}
			}
			
			
			SocketsManager.instance.Send (msg);
			
			CityScene.instance.ReopenDialogId = msg.Building_id;
			CancelInvoke ("TimerTick");
		}
		
		// This is a separate if, not part of the chain above, so it is tested after any branch
		// there; the names differ, so at most one branch acts.
		if (src.name == "ChangeButton") {
			OnDestroy ();
			
			GangBuildingReselectMessage msg = new GangBuildingReselectMessage ();
			
			if (remsg == null) {
				HNDebug.Log ("remsg is null");
				return;	
			}
			
			msg.Building_id = remsg.Building_id;
			
			// nChoose is 1 for left and 2 for right, so Param is 0 or 1; with no pick made nothing
			// is sent, though the window is already closed.
			if (nChoose == -1 || nChoose == 0) {
				return;	
			}
			msg.Param = nChoose - 1 ;
			SocketsManager.instance.Send(msg);
			
			CityScene.instance.hoverDialogName = string.Empty;
		}else if (src.name == "DoneButton") {
			OnDestroy();
			CityScene.instance.hoverDialogName = string.Empty;
			CityBuildingActionMessage msg = new CityBuildingActionMessage ();
			msg.Action = CITYBUILDING_ACTION.BOOST;
			if (cbs == null) {
				return;	
			}
			msg.Building_id = cbs.Building_id;
			msg.Flag = "BoostBtn";
			
			if (nChoose == -1 || nChoose == 0) {
				return;	
			}
			msg.Param = nChoose - 1;
			
			SocketsManager.instance.Send(msg);
		}else if (src.name == "Sprite - AvatarBgRight") {
			HNDebug.Log ("right");
			ChooseBoostTick (2);
		}else if (src.name == "Sprite - AvatarBgLeft") {
			HNDebug.Log ("left");
			ChooseBoostTick (1);
		}
	}
	
	public void UpdateBarWithCredsProdFollowers(int nCreds, int nProd, int nFoll)
	{
	}
	
	public void RefreshAppearance()
	{
	}
	
	
	
	FingerGestures[] gestures;
	
	/// <summary>
	/// Closes the live popup from outside; instance is nulled here as well as in OnDestroy, and
	/// with no popup open the call does nothing.
	/// </summary>
	public static void DestroyInstance ()
	{
		if (instance != null) {
			Destroy (instance.gameObject);
			instance = null;
		}
	}
}
