/*
 * Displays one requirement row in the building-taking window. LoadData decodes the requirement
 * JSON and marks the row complete or incomplete from its "match?" flag. It then writes a
 * description with a matching icon: a localized building name with its level, or the amount of
 * creds, products or followers. Awake fills the labels lookup and hides every icon first, so a row
 * whose data lacks a type stays blank. RefreshToReady uses the parent window stored by LoadData to
 * close it and send the collect-ready message, and the write-only properties update their labels
 * only when the value changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TakingBuildingsItemController : HNViewController
{
    private const float updateTime = 0.1f;
    
    public int playerId;
    
    private int level;
    private int ladderIndex;
    private string playerName = string.Empty;
    private string reward;
    private bool isEven;
    private bool isPlayer;
    
    /// <summary>
    /// Maps label names to the label fields; Awake adds four entries and the Level and Reward
    /// setters read from it.
    /// </summary>
    private Dictionary<string, UILabel> labels = new Dictionary<string, UILabel>();
    
    public UILabel descriptionLabel;
    public UISprite buildingSprite;
    public UISprite credSprite;
    public UISprite follSprite;
    public UISprite prodSprite;
    public UISprite compSprite;
    public UISprite bgSprite;

    public UILabel slugLabel;

    public UISprite iconCredSprite;
    public UISprite iconFollSprite;
    public UISprite iconProdSprite;

    public UILabel rewardLabel;
    
    public UISlider timeSlider;
    public GameObject timeObjSlider;
    public UILabel timeLabelNum;
    

    public GameObject evenBackground;
    public GameObject oddBackground;
    public UISprite evenBackgroundSprite;
    public UISprite oddBackgroundSprite;
    public GameObject playerBackground;
    
    // Tag Colors
    private static readonly Color DEFAULT_COLOR = new Color(93.0f / 255, 69.0f / 255, 28.0f / 255);
    private static readonly Color OWN_COLOR = new Color(132.0f / 255, 64.0f / 255, 33.0f / 255);



    #region dependant

    public UILabel levelLabel;
    
    public UILabel playerNameLabel;
    
    public UILabel rankLabel;
    public UIAnchor rankLabelAnchor;
    public UIAnchor arrowAnchor;
    #endregion
    
    private Transform transformCache;

	/// <summary>
	/// Parent window, set by LoadData from "listController"; RefreshToReady depends on it.
	/// </summary>
	public TakingBuildingsController theWholeWindow;

    public void Awake()
    {
        transformCache = transform;
        
        labels.Add("levelLabel", levelLabel);
        labels.Add("playerNameLabel", playerNameLabel);
        labels.Add("rewardLabel", rewardLabel);
        labels.Add("rankLabel", rankLabel);
        
        isEven = false;
		
		this.buildingSprite.enabled = false;
		this.credSprite.enabled = false;
		this.follSprite.enabled = false;
		this.prodSprite.enabled = false;

		this.compSprite.enabled = false;

        // Rows start as incomplete until LoadData reads "match?".
        this.bgSprite.spriteName = "number_bg";
    }


    /// <summary>
    /// Shows the icon for building, creds, products or followers and hides the rest; unknown types
    /// hide all four.
    /// </summary>
    public void ShowIcon(string type)
    {
		this.buildingSprite.enabled = false;
        credSprite.enabled = false;
        follSprite.enabled = false;
        prodSprite.enabled = false;

		if(type.Equals("building"))
		{
			this.buildingSprite.enabled = true;
		}else if(type.Equals("creds"))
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

    private string buildingCollectInfo = null;
    
	public override void LoadData(Hashtable data)
	{
		if(data == null)
			return;
		
		if(data.Contains("listController")) 
		{
			this.theWholeWindow = data["listController"] as TakingBuildingsController;
        }


        if(!data.Contains("buildingInfo"))
			return; 

		this.buildingCollectInfo = data["buildingInfo"] as string;

        HNDebug.Log("Item4JsonReq:"+this.buildingCollectInfo);
        Hashtable hashReq = MiniJSON.JsonDecode(this.buildingCollectInfo) as Hashtable;
        
        // Without a type the row keeps the blank state set in Awake.
        if(!hashReq.ContainsKey("type"))
            return;

		HNDebug.Log("ITEM TYPE: " + (string)hashReq["type"]);



		// A missing or false "match?" counts as incomplete: the complete sprite is hidden and the
		// background stays number_bg.
		if(hashReq.ContainsKey("match?") 
		   && (bool)hashReq["match?"])
		{
			this.compSprite.enabled = true;
            this.bgSprite.spriteName = "task_bg";
        }
        else
		{
			this.compSprite.enabled = false;
            this.bgSprite.spriteName = "number_bg";
            this.compSprite.spriteName = "incomplete_icon";
        }


        // Each branch needs both the type and the key named by it, so {"type":"creds","creds":500}
        // shows "500" with the creds icon, while a creds type without a creds key shows nothing.
        if (((string)hashReq["type"]).Equals("building") && hashReq.ContainsKey("slug"))
        {
            string strContent = string.Empty+HNStrings.Get((string)hashReq["slug"]);
            // A level of 3 appends " Lv3" to the localized name.
            if(hashReq.ContainsKey("level"))
                strContent += " Lv"+hashReq["level"];
            
            HNLocalizationUtils.SetUILabelText(descriptionLabel, strContent);
            
            ShowIcon((string)hashReq["type"]);
        }
        else if (((string)hashReq["type"]).Equals("creds") && hashReq.ContainsKey("creds"))
        {
            string strContent = string.Empty+hashReq["creds"];

            HNLocalizationUtils.SetUILabelText(descriptionLabel, strContent);

            ShowIcon((string)hashReq["type"]);

        }
        else if (((string)hashReq["type"]).Equals("products") && hashReq.ContainsKey("products"))
        {
            string strContent = string.Empty+hashReq["products"];

            HNLocalizationUtils.SetUILabelText(descriptionLabel, strContent);
            ShowIcon((string)hashReq["type"]);

        }
        else if (((string)hashReq["type"]).Equals("followers") && hashReq.ContainsKey("followers"))
        {
            string strContent = string.Empty + hashReq["followers"];

            HNLocalizationUtils.SetUILabelText(descriptionLabel, strContent);
            ShowIcon((string)hashReq["type"]);
        }
    }



	/// <summary>
	/// Hides the timer, shows "OK!" and closes the whole window.
	/// </summary>
	public void RefreshToReady()
	{

        NGUITools.SetActive(timeObjSlider, false);

        this.rewardLabel.enabled = true;
        HNLocalizationUtils.SetUILabelText(rewardLabel, "OK!");

		// Delete Damn window
		GameObject.Destroy(this.theWholeWindow.gameObject);

		// Unity destroys the window at the end of the frame, so this call still reaches it; the
		// window's flag lets only the first ready row send.
		this.theWholeWindow.ResendBuildingCollectReadyMessage();
	}

    #region Modify Data

    /// <summary>
    /// Write-only; the label updates only on change, and level starts at 0, so setting 0 first
    /// leaves the label as it is in the prefab.
    /// </summary>
    public int Level
    {
        set
        {
            if (level == value)
            {
                return;
            }
            
            UILabel label = labels["levelLabel"];;
            HNLocalizationUtils.SetUILabelText(label, string.Format(HNStrings.Get(HNString.PLAYER_LEVEL), value.ToString()));
            level = value;
        }
    }
    
    /// <summary>
    /// LadderIndex and PlayerName share UpdatePlayerLabel, which rewrites both labels whenever
    /// either changes.
    /// </summary>
    public int LadderIndex
    {
        set
        {
            if (ladderIndex == value)
            {
                return;
            }
            
            ladderIndex = value;
            UpdatePlayerLabel();
        }
    }
    
    public string PlayerName
    {
        set
        {
            if (playerName == value)
            {
                return;
            }
            
            playerName = value;
            UpdatePlayerLabel();
        }
    }
    

    private void UpdatePlayerLabel()
    {
        HNLocalizationUtils.SetUILabelText(playerNameLabel, playerName);
        HNLocalizationUtils.SetUILabelText(rankLabel, ladderIndex.ToString());
    }
    
    /// <summary>
    /// reward starts null, so the first non-null value always writes the label.
    /// </summary>
    public string Reward
    {
        set
        {
            if (reward == value)
            {
                return;
            }
            
            UILabel label = labels["rewardLabel"];
            HNLocalizationUtils.SetUILabelText(label, value);
            reward = value;
        }
    }
    
    /// <summary>
    /// isEven starts false from Awake, so setting false first switches nothing; true shows the even
    /// background and re-anchors the rank label and arrow to it.
    /// </summary>
    public bool IsEven
    {
        set
        {
            if (isEven == value)
            {
                return;
            }
            
            isEven = value;
            NGUITools.SetActive(evenBackground, isEven);
            NGUITools.SetActive(oddBackground, !isEven);
            SetAnchorContainer(isEven ? evenBackgroundSprite : oddBackgroundSprite);
        }
    }
    
    private void SetAnchorContainer(UISprite activeBgSprite)
    {
        rankLabelAnchor.widgetContainer = activeBgSprite;
        arrowAnchor.widgetContainer = activeBgSprite;
    }

    
    #endregion
}
