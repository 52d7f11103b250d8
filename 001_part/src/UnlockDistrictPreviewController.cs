/*
 * Shows a preview window for unlocking a city district layer and decides whether the unlock can go
 * ahead. LoadData takes a requirements message from the data table and decodes each JSON
 * requirement string. From these it fills a gang count label and up to two resource rows, and it
 * greys out or enables the look of the unlock button. Clicks on child colliders go to OnClick,
 * which either sends a layer unlock message for the current layer or steps CityScene's layer back
 * by one, then tears the window down. Awake turns off active finger gestures and OnDestroy turns
 * them back on, unblocks the current scene and scales the window away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnlockDistrictPreviewController : CityViewController 
{
	/// <summary>
	/// Hides the base class instance; Awake sets it and OnDestroy and DestroyInstance clear it.
	/// </summary>
	public static new UnlockDistrictPreviewController instance;
	
	public UILabel labelWindowTitle;
	public UILabel gangLabel;
	public UILabel labelTakeTime;
	public UILabel currGenerate;
	public UISprite credSprite;
	public UISprite follSprite;
	public UISprite prodSprite;
	public UILabel labelExpansions;
	public UILabel labelBuildingReady;
	public UILabel labelCreds;
	public UILabel labelProducts;
	public UILabel labelFollowers;
	public UILabel labelBtnCollect;
	public UIPanel clippingPanel;
	public UISprite bgUnlockBtn;

	public Object rowPrefab;
	GameObject itemPrefab;
	

	List<string>	requirements;
	LayerRequirementsMessageResponseMessage currMessage;
	CityBuildingState cbs;
	
	public GameObject requirementOne;
	public UISprite checkSpriteOne;
	public UISprite iconSpriteOne;
	public UILabel valueLabelOne;
	public UISprite bgOne;
	
	public GameObject requirementTwo;
	public UISprite checkSpriteTwo;
	public UISprite iconSpriteTwo;
	public UILabel valueLabelTwo;
	public UISprite bgTwo;
	/// <summary>
	/// This field persists across LoadData calls. It is true only when the requirement list is
	/// non-empty and every gang requirement and every shown resource requirement has "match?" true.
	/// </summary>
	bool canUnlock = false;
	
	// number of collectable items that can be created per frame
	private static readonly int ITEMS_PER_FRAME = 20;

	// item parameters
	private static readonly float ITEM_X = 320f;
	private static readonly float FIRST_ITEM_Y = -252f;
	private static readonly float ITEM_DISTANCE_Y = 70f;
	private static readonly float VIEW_MORE_GROUP_OFFSET_Y = 30f;

	// tab labels alphas
	private static readonly float TAB_LABEL_ALPHA_SELECTED = 1f;
	private static readonly float TAB_LABEL_ALPHA_UNSELECTED = 0.6509804f;
	
	// store a transform associated with each item by item favorBuildingId that it's currently displaying

	Dictionary<long, Transform> itemTransforms = new Dictionary<long, Transform>();

	public override void Start()
	{
		base.Start();
		
		InitUIEventListener();
		LoadPrefabs();
	}

	/// <summary>
	/// itorItem 0 picks the first requirement row and 1 picks the second; any other value is
	/// ignored. A match shows the checkmark over a "task_bg" background, otherwise the checkmark is
	/// hidden over "number_bg".
	/// </summary>
	void setIconCheck(bool check, int itorItem)
	{
		if(itorItem != 0 && itorItem != 1)
		{
			return;
		}
		UISprite icon = null;
		UISprite bgIcon = null;
		if(itorItem == 0)
		{
			icon = checkSpriteOne;
			bgIcon = bgOne;
		}
		else
		{
			icon = checkSpriteTwo;
			bgIcon = bgTwo;
		}
		if(check)
		{
			icon.enabled = true;
			bgIcon.spriteName = "task_bg";
		}
		else
		{
			icon.enabled = false;
			bgIcon.spriteName = "number_bg";
		}
	}
	void setIconValue(string name, int itorItem)
	{
		if(name == null
		|| name.Equals(string.Empty) )
		{
			return;
		}
		if(itorItem != 0 && itorItem != 1)
		{
			return;
		}
		
		UILabel text = null;
		if(itorItem == 0)
		{
			text = valueLabelOne;
		}
		else
		{
			text = valueLabelTwo;
		}
		// A non-numeric amount string makes long.Parse throw a FormatException here.
		long res = long.Parse(string.Format("{0}", name));
		
		HNLocalizationUtils.SetUILabelText(text,
				(Misc.NumberToMoneyFormat(res)));
	}
	
	void makeItemAvailable(int itorItem)
	{
		if(itorItem != 0 && itorItem != 1)
		{
			return;
		}
		if(itorItem == 0)
		{
			requirementOne.SetActive(true);
		}
		if(itorItem == 1)
		{
			requirementTwo.SetActive(true);
		}
	}
	
	/// <summary>
	/// Maps a requirement type to its sprite and a fixed scale; an unrecognised type leaves the
	/// icon as it was.
	/// </summary>
	void setIconSprite(string name, int itorItem)
	{
		if(name == null
		|| name.Equals(string.Empty) )
		{
			return;
		}
		if(itorItem != 0 && itorItem != 1)
		{
			return;
		}
		UISprite icon = null;
		if(itorItem == 0)
		{
			icon = iconSpriteOne;
		}
		else
		{
			icon = iconSpriteTwo;
		}
		if(name.Equals("followers") )
		{
			icon.spriteName = "followers_icon";
			icon.transform.localScale = new Vector3(23f, 34f, 1f);
		}
		else if(name.Equals("creds"))
		{
			icon.spriteName = "credits_icon";
			icon.transform.localScale = new Vector3(33f, 35f, 1f);
		}
		else if(name.Equals("products"))
		{
			icon.spriteName = "bag_icon";
			icon.transform.localScale = new Vector3(33f, 35f, 1f);
		}
	}
	
	void LoadPrefabs()
	{
	}
	
	/// <summary>
	/// Truncating integer division picks the two largest units. For example 125 gives "2m", 3725
	/// gives "1h2m" and 90061 gives "1d1h", since 90061/86400 = 1 and (90061/3600) % 24 = 1.
	/// </summary>
	public string ProcedueSecToString(long nSecTime)
	{
		string strResult = string.Empty;
		
		if(nSecTime <= 0)
		{
			strResult += "0";
			return strResult;
		}
		
		if(nSecTime < 60)			// < 60s, use "s"
		{
			strResult += nSecTime;
			strResult += "s";
			
			return strResult;
		}
		else if(nSecTime < 3600)	// >= 60s but < 60m, use "m"
		{
			strResult += nSecTime / 60;
			strResult += "m";
			
			return strResult;
		}
		else if(nSecTime < 86400)	// >= 60m but < 24h, use "h" and "m"
		{
			strResult += nSecTime / 60 / 60;
			strResult += "h";
			strResult += (nSecTime / 60) % 60;
			strResult += "m";
			
			return strResult;
		}
		else if(nSecTime >= 86400)	// >= 3600 * 24, use "d" and "h"
		{
			strResult += nSecTime / 60 / 60 / 24;
			strResult += "d";
			strResult += (nSecTime / 60 / 60) % 24;
			strResult += "h";
			
			return strResult;
		}
		
		return "--";
	}
	
	public void ShowIcon(string type)
	{
		// All three icons are hidden first, so an unrecognised type leaves none shown.
		credSprite.enabled = false;
		follSprite.enabled = false;
		prodSprite.enabled = false;
		
		if(type.Equals("creds"))
		{
			credSprite.enabled = true;
		}
		else if(type.Equals("products"))
		{
			prodSprite.enabled = true;
		}
		else if(type.Equals("followers"))
		{
			follSprite.enabled = true;
		}
	}
	
	public override void LoadData(System.Collections.Hashtable data)
	{
		if(data == null || data.Count == 0)
		{
			return;
		}
		HNDebug.Log("TKING itemPrefab load");

		// if data table contains the requirements message, then display it
		if (data.ContainsKey("message") && data["message"] != null)
		{
			currMessage = (LayerRequirementsMessageResponseMessage)data["message"];
		}
		// If data has no "message" entry, currMessage keeps whatever an earlier LoadData stored.
		requirements = currMessage.Json_requirements;
		// Without a gang requirement both counts stay 0, and the label reads "0/0".
		int exist = 0;
		int cnt = 0;
		int row = 0;
		// An empty list leaves canUnlock as it was, which is false on first load.
		if(requirements.Count > 0)
		{
			canUnlock = true;
		}
		foreach(string j in requirements)
		{
			HNDebug.Log("----i----"+j);
			// Each entry must decode to an object with "type" and a boolean "match?". The casts
			// and int.Parse throw if a field is missing or has another type.
			Hashtable es = MiniJSON.JsonDecode(j) as Hashtable;
			string currType = es["type"].ToString();
			if(currType.Equals("gang"))
			{
				cnt = int.Parse(string.Format("{0}", es["count"]));
				HNDebug.Log("--i--"+cnt);
				exist = int.Parse(string.Format("{0}", es["exist"]));
				HNDebug.Log("--i--"+exist);
				if(!(bool)es["match?"])
				{
					canUnlock = false;
				}
			}
			else if(currType.Equals("creds") || currType.Equals("products") || currType.Equals("followers") )
			{
				// Only the first two resource requirements fill rows 0 and 1. Any later ones are
				// neither shown nor checked for a match.
				if(row <= 1)
				{
					string iconType = string.Empty;// icon
					iconType = currType;
					bool check = false;// check icon
					
					check = (bool)es["match?"];
					makeItemAvailable(row);// run out an item
					
					setIconSprite(iconType, row);// add icon
					// The amount is read under the key named by the type. For example,
					// {"type":"creds","creds":500,"match?":true} turns on row 0 with the credits
					// icon, the formatted 500 and a checkmark.
					setIconValue(es[iconType].ToString(), row);// add index
					
					setIconCheck(check, row);// set check icon with matched
					row++;
					if(!(bool)es["match?"])
					{
						canUnlock = false;
					}
				}
			}
		}
		// Only the button sprite changes here; OnClick reads canUnlock again to choose what to do.
		if(!canUnlock)
		{
			bgUnlockBtn.spriteName = "button_gray";
		}
		else
		{
			bgUnlockBtn.spriteName = "collect_button";
		}
		HNLocalizationUtils.SetUILabelText(gangLabel,
			string.Empty + exist + "/" + cnt);
	}

	// make an item to display
	void MakeAnItem(GameObject itemPrefab, string buildingCollectInfo, int index)
	{
		// instantiate the item and position it
		Transform item = NGUITools.AddChild(clippingPanel.gameObject, itemPrefab).transform;	
		// Rows stack downward from FIRST_ITEM_Y; index 2, for example, sits at y = -252 - 70 * 2 =
		// -392.
		item.localPosition = new Vector3(ITEM_X, FIRST_ITEM_Y - ITEM_DISTANCE_Y * index, -1);
		
		// don't want to panel on item controller as it could mess up clipping testing order
		Destroy(item.gameObject.GetComponent<UIPanel>());
		
		// get the item controller component, set the item data, and start it running
		TakingBuildingsItemController controller = item.gameObject.GetComponent<TakingBuildingsItemController>();
		// The row's parity is passed as "Even" or "Odd" so alternate rows can be told apart.
		controller.LoadData(new Hashtable(){
			{"buildingInfo", buildingCollectInfo}, {"listController", this}, {"EvenOrOdd", (index % 2 == 0 ? "Even" : "Odd")}
		});
	}

	public void Awake () 
	{
		instance = this;
		
		rowPrefab = Resources.Load("NGUI/LadderItem");
		// The gesture components found here are cached and turned off while the window is open.
		gestures = NGUITools.FindActive<FingerGestures>();
		foreach(FingerGestures fg in gestures)
		{
			fg.enabled = false;
		}
		
		BoxCollider parentClollider = this.gameObject.GetComponent<BoxCollider>();

	}

	public void OnDestroy () 
	{
		instance = null;
		// Gestures are searched for again rather than taken from the cached array.
		foreach(FingerGestures fg in NGUITools.FindActive<FingerGestures>())
		{
			fg.enabled = true;
		}
		
		HNSceneManager.instance.currentScene.Unblock();
		
		// Runs the base class's scaled teardown after gestures and the scene block are restored.
		base.ScaleDestroy();
	}

	void InitUIEventListener()
	{
		HNDebug.Log("CLK CLK CLK INIT");
		foreach (var v in gameObject.GetComponentsInChildren<BoxCollider>())
		{
			// Every child BoxCollider routes its click to OnClick, which tells buttons apart by
			// GameObject name.
			UIEventListener.Get(v.gameObject).onClick = OnClick;
		}
	}
	
	bool alreadyResendBuildingCollectReadyMessage = false;
	public void ResendBuildingCollectReadyMessage()
	{
		// don't allow it if it's already been sent since first open
		if ( alreadyResendBuildingCollectReadyMessage )
			return;
		
		alreadyResendBuildingCollectReadyMessage = true;
			
		BuildingCollectReadyMessage readyMessage = new BuildingCollectReadyMessage();
		// The request carries Building_id -1 rather than a specific building.
		readyMessage.Building_id = -1;
		SocketsManager.instance.Send(readyMessage);
	}

	FingerGestures[] gestures;
	public void OnClick (GameObject src)
	{
		
		HNDebug.Log("CLK CLK CLK"+src.name);
		if(src.name == "CloseButton")
		{
			// The window is torn down before the scene layer is stepped back by one.
			OnDestroy();
			CityScene.instance.Layer -= 1;
		}
		
		if(src.name == "UnlockButton") // unlock 
		{
			if(!canUnlock) // district can't be unlocked
			{
				// When requirements are unmet, pressing unlock only steps back a layer and sends
				// nothing.
				CityScene.instance.Layer -= 1;
			}
			else// send to sever and open a new district
			{
				LayerUnlockActionMessage lum = new LayerUnlockActionMessage();
				// The unlock request names the layer CityScene is currently showing.
				lum.Layer_level = CityScene.instance.Layer;
				SocketsManager.instance.Send(lum);
			}
			OnDestroy();
		}
		
		else if (src.name.ToLower().Contains("mask"))
		{
			OnDestroy();
			CityScene.instance.Layer -= 1;
		}
	}

	public void UpdateBarWithCredsProdFollowers(int nCreds, int nProd, int nFoll)
	{
	}

	int nShowCred;
	int nShowProd;
	int nShowFoll;

	public void RefreshAppearance()
	{
	}
	

	/// <summary>
	/// Calls OnDestroy directly, which restores gestures, unblocks the scene and starts the
	/// teardown, and then clears the static reference.
	/// </summary>
	public static new void DestroyInstance () 
	{
		if(instance != null)
		{
			instance.OnDestroy ();
			instance = null;
		}
	}
}
