/*
 * Builds the ladder screen from the Hashtable that LadderScene passes to LoadData. Awake finds the
 * child labels of each tab and title by object name and unchecks all five checkboxes. Start runs a
 * coroutine that keeps the scroll panel disabled for three frames while the background is sized
 * and the content clipped. LoadData relabels the tabs and filter buttons, destroys the previous
 * rows except the two title objects, instantiates one LadderItem row per entry and sets
 * needsReposition. Update applies the table layout and centres on the viewed player's row only
 * once the panel is enabled, so data arriving during the start-up frames is laid out afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class LadderSceneViewController : HNViewController
{

    public UILabel nameLabel;
    
    public UICheckbox nearbyButton;
    private UILabel nearbyButtonLabel;
    private UILabel nearbyButtonTitleLabel;
    public UICheckbox shitlistButton;
    private UILabel shitlistButtonLabel;
    private UILabel shitlistButtonTitleLabel;
    public UICheckbox worldwideButton;    
    private UILabel worldwideButtonLabel;
    private UILabel worldwideButtonTitleLabel;
    
    public UICheckbox mostWantedButton;
    public UICheckbox mostWealthyButton;
    public UIButton nearbyBottomButton;
    private UILabel mostWantedButtonLabel;
    private UILabel mostWealthyButtonLabel;    
    private UILabel nearbyBottomButtonLabel;
    
    public UISprite ladderBg;
    public GameObject fullBg;
    
    public UITable ladderTable;    
    public Object rowPrefab;
    
    public GameObject topTitle;    
    private UILabel topRewardLabel;
    public GameObject rankingTitle;
    private UILabel rankingRewardLabel;
    public UILabel topRewardText;
    
    /// <summary>
    /// Row of the viewed player, set while rows are generated; when both sections contain that
    /// player, the later ladder row wins.
    /// </summary>
    private GameObject focusedPlayer;
    private UIDraggablePanel draggablePanel;
    private UIPanel mainPanel;

    /// <summary>
    /// Set by LoadData and cleared by Update once the layout has run, so the layout happens once
    /// per load.
    /// </summary>
    private bool needsReposition = false;

    private Color LABEL_COLOR_CHECKED = new Color(0.0f, 0.0f, 0.0f, 1.0f);
    private Color LABEL_COLOR_UNCHECKED = new Color(0.35f, 0.35f, 0.51f, 1.0f);
    
    private void Update()
    {   
        if (needsReposition == true) {
            // While the start-up coroutine keeps the panel disabled, the flag stays set, so the
            // layout runs on the first frame after the panel is shown.
            if (!mainPanel.enabled) {
                return;
            }
            // The table is laid out first, then the scroll position is reset, then it is moved so
            // the viewed player's row is centred.
            ladderTable.Reposition();
            draggablePanel.ResetPosition();
            CenterOnSelected();
            needsReposition = false;
        }
    }

    private void Start()
    {
        StartCoroutine(RepositionConstrains());
    }
    
    private IEnumerator RepositionConstrains()
    {
        mainPanel.enabled = false; // Hide anything until all components are ready.       
        // Waiting for repositioning actual drawing space of ladder table.
        yield return 0;
        yield return 0;
        yield return 0;
                
        if(ladderBg != null && fullBg != null) {
            // these two constant values '74f' and '96f' derive from LadderScene.prefab.
            // 74f is the magic number which is the title bar's height.
            // 96f is the sum of Prefab-title of Ladders' height + Label - button's height: (48.0f + 48.0f).
            float ladderBgHeight = fullBg.transform.localScale.y - 74f - 96f;                                   
                                                                
            Vector3 scale = ladderBg.gameObject.transform.localScale;   
            ladderBg.gameObject.transform.localScale = new Vector3(scale.x, ladderBgHeight, scale.z);
        }
        
        // Clip the content.
        UIPanelScalableCliping panelScale = draggablePanel.gameObject.GetComponent<UIPanelScalableCliping>();       
        panelScale.ClipToConstrains();

        mainPanel.enabled = true;
    }
    
    public override void Awake()
    {
        base.Awake();
        
        // Loaded once here and cloned for every row by GenerateRowsForSection.
        rowPrefab = Resources.Load("NGUI/LadderItem");
        
		// These lookups use child object names in the prefab. If a child is renamed, Find returns
		// null and the GetComponent call throws.
		topRewardLabel = topTitle.transform.Find("Reward").GetComponent<UILabel>();
		rankingRewardLabel = rankingTitle.transform.Find("Reward").GetComponent<UILabel>();
        
        nearbyButtonLabel = nearbyButton.transform.Find("Label").GetComponent<UILabel>();
        nearbyButtonTitleLabel = nearbyButton.transform.Find("Label-Title").GetComponent<UILabel>();
        shitlistButtonLabel = shitlistButton.transform.Find("Label").GetComponent<UILabel>();
        shitlistButtonTitleLabel = shitlistButton.transform.Find("Label-Title").GetComponent<UILabel>();
        worldwideButtonLabel = worldwideButton.transform.Find("Label").GetComponent<UILabel>();
        worldwideButtonTitleLabel = worldwideButton.transform.Find("Label-Title").GetComponent<UILabel>();
        
        mostWantedButtonLabel = mostWantedButton.transform.Find("Label - Text").GetComponent<UILabel>();
        mostWealthyButtonLabel = mostWealthyButton.transform.Find("Label - Text").GetComponent<UILabel>();
        
        nearbyBottomButtonLabel = nearbyBottomButton.transform.Find("Label").GetComponent<UILabel>();
        
        // The table's parent carries the draggable panel and its UIPanel, which the start-up
        // coroutine, Update and CenterOnSelected all drive.
        draggablePanel = ladderTable.gameObject.transform.parent.GetComponent<UIDraggablePanel>();
        mainPanel = draggablePanel.gameObject.GetComponent<UIPanel>();

        HNLocalizationUtils.SetUILabelText(nameLabel, string.Empty);
        
        // All tabs start unchecked and unselected in colour; UpdateTopSection and UpdateFilter
        // check the ones that match the first data.
        nearbyButton.isChecked = false;
        shitlistButton.isChecked = false;
        worldwideButton.isChecked = false;
        mostWantedButton.isChecked = false;
        mostWealthyButton.isChecked = false;
        
        nearbyButtonTitleLabel.color = LABEL_COLOR_UNCHECKED;
        shitlistButtonTitleLabel.color = LABEL_COLOR_UNCHECKED;
        worldwideButtonTitleLabel.color = LABEL_COLOR_UNCHECKED;
        mostWantedButtonLabel.color = LABEL_COLOR_UNCHECKED;
        mostWealthyButtonLabel.color = LABEL_COLOR_UNCHECKED;
        
        // The bottom area button stays hidden until the data says the range is local or national.
        NGUITools.SetActive(nearbyBottomButton.gameObject, false);        
    }

    public override void LoadData(Hashtable data) 
      {
        draggablePanel.ResetPosition();
        int count = 1;
        HNPlayer player = data["player"] as HNPlayer;
        List<TPlayerLadderInfo> theLadder = data["ladder"] as List<TPlayerLadderInfo>;
        List<TPlayerLadderInfo> theTopPlayers = data["topPlayers"] as List<TPlayerLadderInfo>;
        
        // The range arrives boxed as a LADDER_RANGE and is compared as its integer value.
        int rankSelected  = System.Convert.ToInt32(data["range"]);
        bool isShitList = (rankSelected == (int)LADDER_RANGE.LADDER_RANGE_SHITLIST);
        
        // SHITLIST ladders get no top-players title and, further down, no top-player rows.
        NGUITools.SetActive(topTitle, !isShitList);
        
        UpdatePlayer(data);
        UpdateTopSection(data);
        UpdateFilter(data);
		
        List<GameObject> children = new List<GameObject>();
		
        // Children are copied to a list first so the hierarchy is not changed while it is being
        // enumerated. The two title objects are kept and every earlier row is destroyed.
        foreach (Transform child in ladderTable.transform) 
		{
            children.Add(child.gameObject);
        }
		
        children.ForEach((child => 
		{
            if (child != topTitle && child != rankingTitle) 
			{
                Destroy(child);
            }
        }));
		
        Transform tableTransform = ladderTable.transform;
	    // count runs on from the top section into the ladder, so row names and even/odd striping
	    // continue across both. With 10 top players, the first ladder row gets count 11 and the
	    // name "999011-PlayerDetails".
	    if (!isShitList)
		{			
	        count = GenerateRowsForSection("topPlayers", data, tableTransform, count);
		}
	    count = GenerateRowsForSection("ladder", data, tableTransform, count);
		
        needsReposition = true;
    }
    
    // Update player name
    private void UpdatePlayer(Hashtable data) {        
        HNPlayer player = data["player"] as HNPlayer;
        HNLocalizationUtils.SetUILabelText(nameLabel, player.Name);
    }
    
    // Update the button labels and make the default checkbox checked.
    private void UpdateTopSection(Hashtable data) {
        int theWorldRank = System.Convert.ToInt32(data["worldRank"]);
        string theCountryName = data["countryName"].ToString();
        int theShitlistRank = System.Convert.ToInt32(data["shitlistRank"]);
        int theAreaRank = System.Convert.ToInt32(data["areaRank"]);
        int theNationalRank = System.Convert.ToInt32(data["nationalRank"]);
        // currentRankArea arrives as a bool that is true for the local area. It decides between
        // two layouts: the nearby tab shows the area rank with the nearby title and the bottom
        // button shows the country name, or the tab shows the national rank titled with the
        // country and the bottom button shows the nearby title.
        bool currentRankAreaIsArea = System.Convert.ToBoolean(data["currentRankArea"]);
        bool showNearbyButton = System.Convert.ToBoolean(data["showNearbyButton"]);

        HNLocalizationUtils.SetUILabelText(worldwideButtonLabel, getANumberToDisplay(theWorldRank));
        if (currentRankAreaIsArea)
        {
            HNLocalizationUtils.SetUILabelText(nearbyButtonLabel, getANumberToDisplay(theAreaRank));
            HNLocalizationUtils.SetUILabelText(nearbyButtonTitleLabel, HNStrings.Get(HNString.LB_NEARBY_RANKING));
            HNLocalizationUtils.SetUILabelText(nearbyBottomButtonLabel, theCountryName);
        }
        else
        {
        	HNLocalizationUtils.SetUILabelText(nearbyButtonLabel, getANumberToDisplay(theNationalRank));
            HNLocalizationUtils.SetUILabelText(nearbyButtonTitleLabel, theCountryName);
            HNLocalizationUtils.SetUILabelText(nearbyBottomButtonLabel, HNStrings.Get(HNString.LB_NEARBY_RANKING));
        }
        HNLocalizationUtils.SetUILabelText(shitlistButtonLabel, getANumberToDisplay(theShitlistRank));
        NGUITools.SetActive(nearbyBottomButton.gameObject, showNearbyButton);
        
        // Local and national ranges both select the nearby tab; the label texts set above decide
        // which of the two it describes.
        LADDER_RANGE theLadderRange = (LADDER_RANGE)data["range"];
        if (theLadderRange == LADDER_RANGE.LADDER_RANGE_WORLD) {
            worldwideButton.isChecked = true;
            CheckWorldwide();
        } else if (theLadderRange == LADDER_RANGE.LADDER_RANGE_SHITLIST) {
            shitlistButton.isChecked = true;
            CheckShitlist();
        } else {
            nearbyButton.isChecked = true;
            CheckNearby();
        }
        
    }
    
    private void UpdateFilter(Hashtable data) {
        LADDER_FILTER theFilter  = (LADDER_FILTER)data["filter"];
        // Any filter other than money is shown as most wanted, with bounty headings.
        bool isMostWealthy = (theFilter == LADDER_FILTER.LADDER_FILTER_BY_MONEY);
        mostWealthyButton.isChecked = isMostWealthy;
        mostWantedButton.isChecked = !isMostWealthy;
        
        if (isMostWealthy) {
            CheckWealthy();
            HNLocalizationUtils.SetUILabelText(topRewardLabel, HNStrings.Get(HNString.LB_HOME_BUTTON_REWARD));
            HNLocalizationUtils.SetUILabelText(rankingRewardLabel, HNStrings.Get(HNString.LB_HOME_BUTTON_REWARD));
            HNLocalizationUtils.SetUILabelText(topRewardText, HNStrings.Get(HNString.LB_HOME_BUTTON_REWARD));            
        } else {
            CheckWanted();
            HNLocalizationUtils.SetUILabelText(topRewardLabel, HNStrings.Get(HNString.LB_HOME_BUTTON_BOUNTY));
            HNLocalizationUtils.SetUILabelText(rankingRewardLabel, HNStrings.Get(HNString.LB_HOME_BUTTON_BOUNTY));
            HNLocalizationUtils.SetUILabelText(topRewardText, HNStrings.Get(HNString.LB_HOME_BUTTON_BOUNTY));            
        }
    }

    private string getANumberToDisplay(int num)
    {
        // Ranks of 0, which the scene keeps until a response lists the player, and negative values
        // are shown as "--".
        if (num <= 0) {
            return "--";
        }

        return Misc.NumberToOrdinal(Convert.ToUInt64(num));
    }

    private int GenerateRowsForSection(string dataCell, Hashtable data, Transform tableTransform, int currentCount) {
        HNPlayer player = data["player"] as HNPlayer;
        var theLadder = data[dataCell] as List<TPlayerLadderInfo>;
        LADDER_FILTER filter  = (LADDER_FILTER)data["filter"];
        
        // Holds the viewed player's id converted to int; rows for that player or for the local
        // user (myId) are highlighted.
        int myLocalRankIndex = System.Convert.ToInt32(player.Id);
        int myId = System.Convert.ToInt32(data["myId"]);
       
        int theRange = System.Convert.ToInt32(data["range"]);
        
        foreach (var entry in theLadder) {          
          GameObject entryGO = Instantiate(rowPrefab) as GameObject;            
          // Remove old UIPanel in the origin prefabricated NGUI templates
          // will cause double NGUI drawcall.
          UIPanel rowScrollviewPanel = entryGO.GetComponent<UIPanel>();
          if(rowScrollviewPanel) {
            Destroy(rowScrollviewPanel);
          }

          // Parent, scale and position are reset so the row sits in the table at its own scale;
          // the table layout places it later.
          entryGO.transform.parent = tableTransform;
          entryGO.transform.localScale = Vector3.one;
          entryGO.transform.localPosition = Vector3.zero;
          // The "999" prefix puts every ladder row after the top rows when names are compared as
          // text, for example "999001" after "010". The part after '-' is what
          // LadderScene.HandleUIEventWithObject turns into OnPlayerDetails.
          entryGO.name = (dataCell == "ladder" ? "999" : string.Empty) 
                         + string.Format("{0:000}", currentCount)
                         + "-PlayerDetails";
          
          if (entry.Id == myLocalRankIndex) {
            focusedPlayer = entryGO;
          }
          
          // Every box collider in the row gets the click handler, so a click on any of them is
          // handled.
          Component[] colliders = entryGO.GetComponentsInChildren<BoxCollider>();
          foreach (var collider in colliders) {
            UIEventListener.Get(collider.gameObject).onClick = OnClickWithObject;
          }
		  
          LadderItem entryListItem = entryGO.GetComponent<LadderItem>();
          entryListItem.playerId = System.Convert.ToInt32(entry.Id);
          entryListItem.LadderIndex = entry.Rank;
          entryListItem.PlayerName = entry.Name;
          entryListItem.Level = entry.Level;
          // The reward column shows bounty for the bounty filter and money for any other filter.
          entryListItem.Reward = Misc.NumberToMoneyFormat(filter == LADDER_FILTER.LADDER_FILTER_BY_BOUNTY? entry.Bounty : entry.Money);
          // Striping follows the running count, so the first row, count 1, is odd.
          entryListItem.IsEven = (currentCount % 2 == 0);
          entryListItem.IsPlayer = (entry.Id == myLocalRankIndex || entry.Id == myId);

          currentCount++;
        }
        return currentCount;
      }
    
    private void CenterOnSelected() {
      // Nothing is centred when there is no panel or when it cannot scroll vertically.
      if (draggablePanel == null || !draggablePanel.shouldMoveVertically) {
        return;
      }
      // The clip offset is added to the panel position to find the visible centre, which is then
      // expressed in the panel's local space.
      Vector4 clip = draggablePanel.panel.clipRange;
      Transform panelTransform = draggablePanel.panel.cachedTransform;
      Vector3 localPosition = panelTransform.localPosition;
      localPosition.x += clip.x;
      localPosition.y += clip.y;
      localPosition = panelTransform.parent.TransformPoint(localPosition);
      Vector3 panelCenter = panelTransform.InverseTransformPoint(localPosition);
      Vector3 theImportantGO = panelCenter;
      
      // Without a focused row the delta is zero, and only the bounds restriction below applies.
      if (focusedPlayer != null) {
        theImportantGO = panelTransform.InverseTransformPoint(focusedPlayer.transform.position);
      }
      
      Vector3 delta = theImportantGO - panelCenter;
      // Axes the panel cannot be dragged along are left unmoved.
      if (draggablePanel.scale.x == 0) {
          delta.x = 0;
      }
      if (draggablePanel.scale.y == 0) {
          delta.y = 0;
      }
      if(draggablePanel.scale.z == 0) {
          delta.z = 0;
      }
      // The panel moves by -delta while the clip moves by +delta, so the content shifts under a
      // clip window that stays in place. RestrictWithinBounds then pulls the content back if that
      // overshoots its edges.
      panelTransform.localPosition -= delta;
      clip.x += delta.x;
      clip.y += delta.y;
      draggablePanel.panel.clipRange = clip;

      draggablePanel.RestrictWithinBounds(true);
    }

    /// <summary>
    /// Only the title label colours change here; the caller sets the isChecked state.
    /// </summary>
    private void CheckNearby()
    {
        nearbyButtonTitleLabel.color = LABEL_COLOR_CHECKED;
        shitlistButtonTitleLabel.color = LABEL_COLOR_UNCHECKED;
        worldwideButtonTitleLabel.color = LABEL_COLOR_UNCHECKED;
        
    }

    private void CheckShitlist()
    {
        nearbyButtonTitleLabel.color = LABEL_COLOR_UNCHECKED;
        shitlistButtonTitleLabel.color = LABEL_COLOR_CHECKED;
        worldwideButtonTitleLabel.color = LABEL_COLOR_UNCHECKED;
    }

    private void CheckWorldwide()
    {
        nearbyButtonTitleLabel.color = LABEL_COLOR_UNCHECKED;
        shitlistButtonTitleLabel.color = LABEL_COLOR_UNCHECKED;
        worldwideButtonTitleLabel.color = LABEL_COLOR_CHECKED;
    }
    
    /// <summary>
    /// Only the filter label colours change here; UpdateFilter sets the isChecked state.
    /// </summary>
    private void CheckWanted()
    {
        mostWantedButtonLabel.color = LABEL_COLOR_CHECKED;
        mostWealthyButtonLabel.color = LABEL_COLOR_UNCHECKED;
    }

    private void CheckWealthy()
    {
        mostWantedButtonLabel.color = LABEL_COLOR_UNCHECKED;
        mostWealthyButtonLabel.color = LABEL_COLOR_CHECKED;
    }
    
}
