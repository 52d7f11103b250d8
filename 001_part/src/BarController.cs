/*
 * Shows a speed-up offer for a building job. LoadData reads the CityBuildingState and, optionally,
 * a JSON "req" whose buy_out table describes a crew-busy job; it fills the labels, takes the
 * diamond cost from either the building's speed-up requirements or buy_out, greys the diamond
 * button when the player cannot afford it, and starts one of two one-second countdowns. TimerTick
 * follows the building's own timer, TimerTickNoWorker the buy_out timer, and both redraw the
 * slider and time label each tick. OnClick dispatches taps by GameObject name and sends speed-up,
 * reselect or boost messages through SocketsManager, closing the window first.
 */
using System;
using System.Collections;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;

public class BarController : CityViewController
{
	public static BarController instance;
	
	public GameObject ojDiamondButton;
	public GameObject ojCloseButton;
	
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
	
	public override void Start()
	{
		base.Start();
		
		InitUIEventListener();
	}
	
	string window_type = string.Empty;
	
	/// <summary>
	/// window_type becomes "noworker" when the incoming type is "worker"; later branches test only
	/// "noworker". A null cbs stops here, so no timer starts and the labels keep their prefab text.
	/// </summary>
	public override void LoadData(Hashtable data)
	{
		if (data == null) {
			return;	
		}
		
		if (data.ContainsKey ("cbs") && data ["cbs"] != null) {
			HNDebug.Log ("we set cbs");
			cbs = (CityBuildingState)data ["cbs"];
			
			HNDebug.Log ("we set cbs :" + cbs);
		
		}
		
		if(data.ContainsKey("type") && data["type"] != null && (data["type"] as string).Equals("worker"))
		{
			window_type = "noworker";
		}
		
		if (cbs == null) {
			return;	
		}

		HNLocalizationUtils.SetUILabelText (labelBuildingName, HNStrings.Get(cbs.Slug));
	
		HNLocalizationUtils.SetUILabelText (labelDesc,cbs.State + " in progress...");

		
		HNDebug.Log ("   HHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHHH");

		// Both tables start empty so the ContainsKey checks below work when no req was passed;
		// with req, buy_out must be a nested object in the JSON or hs_buy_out becomes null.
		hashdata = new Hashtable ();
		hs_buy_out = new Hashtable ();
		
		if (data.ContainsKey ("req") && data ["req"] != null) {
			hashdata = MiniJSON.JsonDecode(data ["req"] as string) as Hashtable;
			hs_buy_out = hashdata ["buy_out"] as Hashtable;
			
		}
		
		if(data.ContainsKey("type") && data["type"] != null && (data["type"] as string).Equals("worker"))
		{
			HNLocalizationUtils.SetUILabelText (labelBuildingName, "SPEED UP EXPANSION");
			
			string hs_slug = string.Empty;
			if(hs_buy_out.Contains("slug"))
			{
				hs_slug = hs_buy_out["slug"] as string;
			}
			
			HNLocalizationUtils.SetUILabelText (labelDesc,"Your crew is busy, speed up the " + HNStrings.Get(hs_slug) + " job?");
		}
		
		// Each requirement is its own JSON string; only entries whose type is "diamonds" set the
		// cost, and with several such entries the last one wins. Empty strings are skipped before
		// decoding.
		if (cbs.Json_speedup_requirements != null && cbs.Json_speedup_requirements.Count != 0) {
			foreach (var json in cbs.Json_speedup_requirements) {
				HNDebug.Log ("SPDUP:" + json);
				if (json == null || json.Equals (string.Empty)) {
					continue;
				}
				var ht = (MiniJSON.JsonDecode (json) as Hashtable);
				if (ht ["type"].ToString ().Equals ("diamonds")) {
					var diamondObj = ht ["diamonds"].ToString ();
					HNLocalizationUtils.SetUILabelText (labelDiamond, diamondObj);
					nDiamondCost = long.Parse (string.Format ("{0}", diamondObj));
					
					// Only the sprites are greyed; the button stays clickable and FinishButton
					// repeats the check to open the purchase screen.
					if(UserContext.instance.City_state.Diamonds < nDiamondCost){
						bgDiamondBtn.spriteName = "button_gray_bg";
						iconDiamond.spriteName = "diamond_gray_icon";
					}
				}
			}
		}
		
		if (window_type == "noworker") {
			// Cancelling first keeps a second LoadData call from stacking another repeating
			// invoke; the first tick comes one second later.
			CancelInvoke ("TimerTickNoWorker");
			InvokeRepeating ("TimerTickNoWorker", 1, 1);
			
			string diamondObj = nDiamondCost.ToString ();
			if(hs_buy_out.ContainsKey("diamonds") && hs_buy_out["diamonds"] != null)
			{
				diamondObj = hs_buy_out["diamonds"].ToString ();
			}
			
		
				nDiamondCost = long.Parse (string.Format ("{0}", diamondObj));
				
				if(UserContext.instance.City_state.Diamonds < nDiamondCost){
					bgDiamondBtn.spriteName = "button_gray_bg";
					iconDiamond.spriteName = "diamond_gray_icon";
				}
				
				HNLocalizationUtils.SetUILabelText (labelDiamond, diamondObj);
				
			if(hs_buy_out.ContainsKey("time_left") && hs_buy_out["time_left"] != null)
			{
				
				HNDebug.Log("b   " + hs_buy_out["time_left"] + "/" + hs_buy_out["time_all"]);
				// time_left and time_all are parsed as int from the buy_out values; e.g. 30 left
				// of 120 gives a slider value of 0.25.
				time_left = int.Parse(string.Format("{0}",hs_buy_out["time_left"]));
				time_all = int.Parse (string.Format("{0}",hs_buy_out["time_all"]));
				
				HNDebug.Log("b   " + time_left + "/" + time_all);
				
				timeSlider.sliderValue = time_left * 1.0f / (time_all * 1.0f);
				
				string timeStr = Misc.ProcedueSecToString (time_left);
				HNLocalizationUtils.SetUILabelText (timeLabelNum, timeStr);
			}
			
			
		} else if (cbs.Time_left > 0) {
			CancelInvoke ("TimerTick");
			InvokeRepeating ("TimerTick", 1, 1);
			time_left = cbs.Time_left;
			time_all = cbs.Time_all;
			
			timeSlider.sliderValue = time_left * 1.0f / time_all;
			if (timeSlider.sliderValue < 0.0f) {
				timeSlider.sliderValue = 0.0f;
			}
			string timeStr = Misc.ProcedueSecToString (time_left);
			HNLocalizationUtils.SetUILabelText (timeLabelNum, timeStr);
		}
		
	}
	
	/// <summary>
	/// Closes the window and stores the building id in CityScene's ReopenDialogId once the
	/// countdown ends.
	/// </summary>
	void DoWhenConntToZero()
	{
		this.OnDestroy ();
		CityScene.instance.ReopenDialogId = cbs.Building_id;
		CancelInvoke ("TimerTick");
	}
 
	/// <summary>
	/// Invoked once per second; time_left is clamped to 0 when it runs out, and the slider divides
	/// by cbs.Time_all rather than time_all, e.g. 45 left of 180 shows 0.25.
	/// </summary>
	void TimerTick()
	{
		if (cbs == null) {
			return;	
		}
		time_left--;
		
		// After DoWhenConntToZero closes the window, this tick still draws the final 0 state.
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
	
	/// <summary>
	/// Stops only when time_left goes below zero, so "0" is shown for one tick before the window
	/// closes; if buy_out has no time_left the counter still decreases but the slider and label are
	/// left unchanged.
	/// </summary>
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
	/// Keeps two units at most: 59 gives "59s", 600 gives "10m", 7260 gives 7260/3600 = 2 and
	/// (7260/60)%60 = 121%60 = 1, so "2h1m". Two-unit results are joined without zero padding, e.g.
	/// 3660 gives "1h1m".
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
	/// The ticked side is stored in nChoose, which ChangeButton and DoneButton later send as Param
	/// after subtracting one.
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
	/// instance is overwritten by the newest controller; all active FingerGestures stay off until
	/// OnDestroy turns them back on.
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
	/// Called directly by the close paths and again by Unity when the object is destroyed; it reads
	/// HNSceneManager.instance.currentScene without checks, so both must exist whenever the window
	/// closes.
	/// </summary>
	public void OnDestroy()
	{
		ScaleDestroy();
		instance = null;
		FingerGestures[] gestures = NGUITools.FindActive<FingerGestures> ();
		foreach (var gesture in gestures) {
			gesture.enabled = true;
		}
		HNSceneManager.instance.currentScene.Unblock ();
	}
	
	void InitUIEventListener()
	{
		HNDebug.Log ("CLK CLK CLK INIT");
		// Every child BoxCollider is routed to OnClick, so a new button needs a collider and a
		// name that OnClick recognises.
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
		} else if(src.name == "FinishButton"){
			OnDestroy ();
			if(UserContext.instance.City_state.Diamonds < nDiamondCost){
				PurchaseScene.Open(true);
				return;
			}
			CityBuildingSpeedUpMessage msg = new CityBuildingSpeedUpMessage();
			msg.Building_id = cbs.Building_id;
			// In noworker mode the target building comes from buy_out's building_id; a negative
			// value keeps the cbs id.
			if (window_type == "noworker") {
				long building_id = -1;
				building_id = long.Parse (string.Format("{0}",hs_buy_out["building_id"]));
				if (building_id >= 0) {
					msg.Building_id = building_id;
				}
			}
			
			
			SocketsManager.instance.Send (msg);
			
			// ReopenDialogId gets the id actually sent, so after a noworker speed-up it names the
			// buy_out building.
			CityScene.instance.ReopenDialogId = msg.Building_id;
			CancelInvoke ("TimerTick");
		}
		
		// ChangeButton needs remsg, the public reselect response, to supply the building id; it is
		// sent with Param 0 for left or 1 for right.
		if (src.name == "ChangeButton") {
			OnDestroy ();
			
			GangBuildingReselectMessage msg = new GangBuildingReselectMessage ();
			
			if (remsg == null) {
				HNDebug.Log ("remsg is null");
				return;	
			}
			
			msg.Building_id = remsg.Building_id;
			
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
			// The window closes and hoverDialogName is cleared before these checks, so a missing
			// cbs or a missing pick ends the dialog with nothing sent.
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
	/// Static so other code can close the popup without a reference; with none open it does
	/// nothing.
	/// </summary>
	public static void DestroyInstance ()
	{
		if (instance != null) {
			Destroy (instance.gameObject);
			instance = null;
		}
	}
}
