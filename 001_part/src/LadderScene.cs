/*
 * Runs the ladder screen: Open creates the scene and sets the viewed player, range and filter, and
 * Start registers for socket messages and asks the server for that ladder. Each tab handler goes
 * through ResetAndSendMsgByRangeAndFilter, which records the ladder currently shown, updates range
 * and filter, and sends a LadderMessage only when something changed. OnLadderResponseMessage
 * either restores the recorded state after a refused request, or trims the ladder, updates the
 * viewed player's ranks and hands one Hashtable to the view controller.
 * viewController.ShouldResponse acts as a debounce flag: handlers clear it before sending, and the
 * reply, or a request that needs no message, sets it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class LadderScene : HNNGUIScene {
    
    private LADDER_RANGE range;  // WORLD | LOCAL | SHITLIST | NATIONAL
    private LADDER_FILTER filter;  // BY_BOUNTY | MONEY
    private TPlayer player = null;
    
    private List<TPlayerLadderInfo> ladder;
    private List<TPlayerLadderInfo> top10;

    /// <summary>
    /// Set by Start so that the first request goes out even though Open already stored the range
    /// and filter it asks for.
    /// </summary>
    private bool isFirstTimeSendMsg = false;

    /// <summary>
    /// Most rows kept for a SHITLIST ladder; LimitLengthForShitlist cuts a longer list to a window
    /// of this size around the local user.
    /// </summary>
    static readonly int SHITLIST_LENGTH_LIMIT = 20;
    
    // for update myself's rank
    private int worldRank;
    /// <summary>
    /// Each rank keeps the last value received for its range, so the tab buttons can show ranks for
    /// ranges not currently displayed. They stay 0, which the view displays as "--", until a
    /// response lists the viewed player.
    /// </summary>
    private int areaRank;
    private int shitlistRank;
    private int nationalRank;
    private string countryName;

    // current selected rank range
    private LADDER_RANGE currentRankArea;

    // range, filter and rank range of the ladder shown, kept as the next is asked for and put back if the server refuses it
    private LADDER_RANGE shownRange;
    private LADDER_FILTER shownFilter;
    private LADDER_RANGE shownRankArea;

    public override void Awake()
    {
        base.Awake();

        MissionDialogController.DestroyInstance();

        // ensure nguiScene is having Camera
        HNSceneManager.instance.GetNGUISceneCamera();
    }

    // Use this for initialization
    public void Start()
    {
        HNPlayerStateManager.MarkBusy();
        SocketsManager.instance.RegisterMessageHandler(this);
        
        // Only the local user's own ladder resumes the saved rank area and country; any other
        // player's ladder opens on the national area.
        if(player.Id == UserContext.instance.me.Id)
        {
            currentRankArea = UserContext.instance.currentRankArea;
            countryName = UserContext.instance.countryName;
        }
        else
        {
            currentRankArea = LADDER_RANGE.LADDER_RANGE_NATIONAL;
        } 
        
        if (currentRankArea == LADDER_RANGE.LADDER_RANGE_LOCAL)
        {
            ShowLocationServicesOffAlertDialogIfNeeded();            
        }
        
        // range and filter already hold what Open set, so without this flag the comparisons in
        // ResetAndSendMsgByRangeAndFilter would find no change and no request would go out.
        isFirstTimeSendMsg = true;
        ResetAndSendMsgByRangeAndFilter(range, filter);
    }
    
    public void OnDestroy()
    {
		SocketsManager.instance.UnregisterMessageHandler(this);
        SaloonScene.instance.UpdateRank();
        HNPlayerStateManager.UnmarkBusy();
		
		// Stop sending location streaming when back to saloon from Rank page
		if (TutorialUtils.CurrentFixedStep == (int)TutorialStep.STEP_30_RANK)
		{
			HNLocationManagerController.StopUpdatingLocation();
		}		
    }
    
    public void ResetAndSendMsgByRangeAndFilter(LADDER_RANGE theRange, LADDER_FILTER theFilter)
    {
        // OnLadderResponseMessage restores this state if the server refuses the request. It is
        // taken before range and filter change, and ResetRankAreaAndSendMsgByRangeAndFilter
        // changes currentRankArea only after this call, so all three still describe the previous
        // ladder.
        shownRange = range;
        shownFilter = filter;
        shownRankArea = currentRankArea;
        bool needSendMsg = false;
        if (range != theRange || isFirstTimeSendMsg) {
            range = theRange;
            needSendMsg = true;
        }
        if (filter != theFilter) {
            filter = theFilter;
            needSendMsg = true;
        }
        HNDebug.Log("needSendMsg: " + needSendMsg);
        if (needSendMsg) {
            LadderMessage msg = new LadderMessage();
            msg.Filter = theFilter;
            msg.Player_id = player.Id;
            msg.Range = theRange;

            SocketsManager.instance.Send(msg);
        }
        else {
            // When nothing changed, no reply will come, so the debounce flag is released here
            // instead of in OnLadderResponseMessage.
            viewController.ShouldResponse = true;
        }
        isFirstTimeSendMsg = false;  
    }
    
    public void ResetRankAreaAndSendMsgByRangeAndFilter(LADDER_RANGE theRange, LADDER_FILTER theFilter)
    {
        // Only the local and national ranges are rank areas; any other range returns without a
        // request.
        if(theRange != LADDER_RANGE.LADDER_RANGE_LOCAL && theRange != LADDER_RANGE.LADDER_RANGE_NATIONAL)
        {
            return;
        }
        
        if(player.Id == UserContext.instance.me.Id)
        {
            // The area is persisted only for the local user, so reopening their own ladder resumes
            // it in Start.
            UserContext.instance.currentRankArea = theRange;           
        }       

        ResetAndSendMsgByRangeAndFilter(theRange, theFilter);
        // Updated even when no request went out because range and filter already matched.
        currentRankArea = theRange;
    }

    private void UpdatePlayerStatus(LadderResponseMessage msg)
    {
        // Ranks come from the viewed player's row. If the ladder is missing or lacks that player,
        // the ranks and countryName keep their previous values.
        if (msg.Ladder == null) {
            return;
        }
        TPlayerLadderInfo thePlayerInfo = null;
        foreach (TPlayerLadderInfo playerInfo in msg.Ladder) {
            if (playerInfo.Id == player.Id) {
                thePlayerInfo = playerInfo; // Assume no duplication.
                break;
            }
        }
        if (thePlayerInfo == null) {
            return;
        }
        countryName = msg.Country_name;

        // The shared UserContext ranks follow only the local user's own bounty ladder; money
        // ladders and other players' ladders update only this scene's fields.
        bool shouldUpdateUserContext = (thePlayerInfo.Id == UserContext.instance.me.Id
                                        && filter == LADDER_FILTER.LADDER_FILTER_BY_BOUNTY);
        switch (range) {
            case LADDER_RANGE.LADDER_RANGE_WORLD:
                if (shouldUpdateUserContext)
                {
                    UserContext.instance.worldRank = thePlayerInfo.Rank;
                }
                worldRank = thePlayerInfo.Rank;
                break;
            case LADDER_RANGE.LADDER_RANGE_LOCAL:
                if (shouldUpdateUserContext)
                {
                    UserContext.instance.areaRank = thePlayerInfo.Rank;                    
                }
                areaRank = thePlayerInfo.Rank;
                break;
            case LADDER_RANGE.LADDER_RANGE_SHITLIST:
                if (shouldUpdateUserContext)
                {
                    UserContext.instance.shitlistRank = thePlayerInfo.Rank;
                }			
                shitlistRank = thePlayerInfo.Rank;
                break;
            case LADDER_RANGE.LADDER_RANGE_NATIONAL:
                if (shouldUpdateUserContext)
                {
                    UserContext.instance.nationalRank = thePlayerInfo.Rank;
                }
                nationalRank = thePlayerInfo.Rank;
                break;
            default:
                break;
        }
    }

    private void SendMessageToViewController()
    {        
        // "currentRankArea" is passed as a bool that is true only for the local area, and
        // "showNearbyButton" is true for the local and national ranges.
        Hashtable data = new Hashtable {
            {"myId", UserContext.instance.me.Id},
            {"player", player},
            {"range", range},
            {"filter", filter},
            {"worldRank", worldRank},            
            {"shitlistRank", shitlistRank},
            {"countryName", countryName},
            {"topPlayers", top10},
            {"ladder", ladder},	
            {"areaRank", areaRank},
            {"nationalRank", nationalRank},
            {"currentRankArea", currentRankArea == LADDER_RANGE.LADDER_RANGE_LOCAL},
            {"showNearbyButton", range == LADDER_RANGE.LADDER_RANGE_LOCAL || range == LADDER_RANGE.LADDER_RANGE_NATIONAL}
        };
        
        viewController.LoadData(data);
    }
 
    private List<TPlayerLadderInfo> LimitLengthForShitlist(List<TPlayerLadderInfo> theLadder)
    {
		// A null ladder becomes an empty list, so the view can always iterate it.
		if (theLadder == null)
		{
			return new List<TPlayerLadderInfo>();
		}
		
        // Other ranges, and SHITLIST ladders of 20 rows or fewer, pass through unchanged.
        if (range != LADDER_RANGE.LADDER_RANGE_SHITLIST || theLadder.Count <= SHITLIST_LENGTH_LIMIT)
        {
            return theLadder;
        }
        
        // index is -1 when the local user is absent, which falls into the first case below and
        // keeps the first 20 rows.
        int index = theLadder.FindIndex(info => info.Id == UserContext.instance.me.Id);
        
        // With a limit of 20, the window holds 10 rows before the user and 9 after. For 30 rows:
        // index 3 keeps rows 0–19; index 25 exceeds 30 - 1 - 10 = 19 and keeps the last 20, rows
        // 10–29; index 15 keeps rows 5–24.
        if (index < SHITLIST_LENGTH_LIMIT / 2)
        {
            return theLadder.GetRange(0, SHITLIST_LENGTH_LIMIT);
        }
        
        if (index > theLadder.Count - 1 - SHITLIST_LENGTH_LIMIT / 2)
        {
            return theLadder.GetRange(theLadder.Count - SHITLIST_LENGTH_LIMIT, SHITLIST_LENGTH_LIMIT);
        }

        return theLadder.GetRange(index - SHITLIST_LENGTH_LIMIT / 2, SHITLIST_LENGTH_LIMIT);
    }

    public void OnBack() {
        // Enable is cleared on the first Back, so a second tap before the scene is popped does
        // nothing.
        if(!Enable)
        {
			return;
		}
		Enable = false;
        HNSceneManager.instance.PopScene(this);
    }

    public void OnMostWanted() {
		if(!viewController.ShouldResponse)
		{
			return;
		} 
		// Cleared before the request and set again when the reply arrives, so taps while a ladder
		// is loading are ignored.
		viewController.ShouldResponse = false;
		ResetAndSendMsgByRangeAndFilter(range, LADDER_FILTER.LADDER_FILTER_BY_BOUNTY);
		
    }

    public void OnMostWealthy() {
		if(!viewController.ShouldResponse)
		{
			return;
		} 
        viewController.ShouldResponse = false;
		ResetAndSendMsgByRangeAndFilter(range, LADDER_FILTER.LADDER_FILTER_BY_MONEY);       
    }
    
    public void OnNearby()
    {
        // Re-requests the current rank area: LOCAL if that is the area held, NATIONAL otherwise.
        OnNearbyForRange(currentRankArea == LADDER_RANGE.LADDER_RANGE_LOCAL
                            ? LADDER_RANGE.LADDER_RANGE_LOCAL
                            : LADDER_RANGE.LADDER_RANGE_NATIONAL);
    }
    
    public void OnNearbyBottom()
    {
        // Switches area: NATIONAL goes to LOCAL, and any other area goes to NATIONAL.
        OnNearbyForRange(currentRankArea == LADDER_RANGE.LADDER_RANGE_NATIONAL
                            ? LADDER_RANGE.LADDER_RANGE_LOCAL
                            : LADDER_RANGE.LADDER_RANGE_NATIONAL);
    }
    
    private void OnNearbyForRange(LADDER_RANGE newRange)
    {
        if(!viewController.ShouldResponse)
        {
            return;
        }
        viewController.ShouldResponse = false;

        // The alert check reads the area held before this call: currentRange is LOCAL only when
        // currentRankArea is NATIONAL.
        LADDER_RANGE currentRange = currentRankArea == LADDER_RANGE.LADDER_RANGE_NATIONAL
                                    ? LADDER_RANGE.LADDER_RANGE_LOCAL
                                    : LADDER_RANGE.LADDER_RANGE_NATIONAL;
        
        if (currentRange == LADDER_RANGE.LADDER_RANGE_LOCAL)
        {
            ShowLocationServicesOffAlertDialogIfNeeded();            
        }

        ResetRankAreaAndSendMsgByRangeAndFilter(newRange, filter);
    }
    
    private void ShowLocationServicesOffAlertDialogIfNeeded()
    {
        // The alert is shown only while location services are off, and only on the local user's
        // own ladder.
        if (!HNLocationManagerController.IsServiceEnabled() && UserContext.instance != null && player.Id == UserContext.instance.me.Id)
        {
            AlertDialogModule.Alert(HNStrings.Get(HNString.LOCATION_SERVICES_OFF_POP_UP_TITLE),
                                    HNStrings.Get(HNString.LOCATION_SERVICES_OFF_POP_UP_MSG),
                                    HNStrings.Get(HNString.LB_OK));
        }
    }

    public void OnShitlist() {
        if(!viewController.ShouldResponse)
		{
			return;
		} 
		viewController.ShouldResponse = false;
		ResetAndSendMsgByRangeAndFilter(LADDER_RANGE.LADDER_RANGE_SHITLIST, filter);
    }

    public void OnWorldwide() {
        if(!viewController.ShouldResponse)
		{
			return;
		} 
		viewController.ShouldResponse = false;
		ResetAndSendMsgByRangeAndFilter(LADDER_RANGE.LADDER_RANGE_WORLD, filter);
    }

    public bool OnLadderResponseMessage(LadderResponseMessage msg) {
        if (msg.Code != LADDER_CODE.LADDER_CODE_OK) {
            AlertDialogModule.Alert(string.Empty,
                                    msg.Desc,
                                    HNStrings.Get(HNString.LB_OK));
            // The view is not reloaded on a refusal, so putting back the recorded state keeps
            // range, filter and rank area in line with the ladder still on screen.
            range = shownRange;
            filter = shownFilter;
            currentRankArea = shownRankArea;
            viewController.ShouldResponse = true;  // a refused range leaves the tabs and Back working
            return true;
        }

        ladder = LimitLengthForShitlist(msg.Ladder);
		top10 = msg.Top10;

        // Ranks are read from msg.Ladder rather than the trimmed list, so the viewed player is
        // found even outside the SHITLIST window.
        UpdatePlayerStatus(msg);

        SendMessageToViewController();
        
		// reset debounce flag
		viewController.ShouldResponse = true;	
        return true;
    }
    
    public bool OnGetPlayerResponseMessage(GetPlayerResponseMessage msg) {
        OpponentDetailScene opponentScene = OpponentDetailScene.Open(new HNPlayer(msg.Player),
                                                                     HNSceneManager.SCENE_TRANSITION.NORMAL,
                                                                     false);
        opponentScene.shitlisted = msg.Is_in_shitlist;

        return true;
    }

    public void OnPlayerDetails(GameObject sender)
    {
        LadderItem item = sender.GetComponent<LadderItem>();
        long theId = System.Convert.ToInt64(item.playerId);
        // A click on the viewed player's own row opens nothing.
        if (player.Id == theId) {
            return;
        }
        Enable = false;
        if (theId == UserContext.instance.me.Id)
        {
            MyDetailScene myDetailScene = MyDetailScene.Open(HNSceneManager.SCENE_TRANSITION.NORMAL);
        }
        else
        {
            OpponentDetailScene.PrepareToOpen(theId, HNSceneManager.SCENE_TRANSITION.NORMAL);
        }
    }
				
    public override void HandleUIEventWithObject(string eventName, GameObject sender) {
        // Event names may carry a prefix before the first '-'. Rows are named like
        // "999001-PlayerDetails", so a row click invokes OnPlayerDetails with the row object as
        // sender. Names with no matching public On method are ignored.
        int index = eventName.IndexOf("-");
        eventName = (index == -1 ? eventName : eventName.Substring(index + 1));
        MethodInfo methodInfo = this.GetType().GetMethod("On" + eventName);
        if (methodInfo != null) {
            methodInfo.Invoke(this, new Object[] { sender });
        }
    }

    public static void Open(HNPlayer player,
                            LADDER_RANGE selectedLadderRange,
                            HNSceneManager.SCENE_TRANSITION transition) {
        GameObject go = Instantiate(Resources.Load("NGUI/LadderScene")) as GameObject;
        LadderScene scene = go.GetComponent<LadderScene>();
        // Awake runs inside Instantiate but Start runs only later, so these fields are in place
        // before Start sends the first request.
        scene.range = selectedLadderRange;
        scene.filter = LADDER_FILTER.LADDER_FILTER_BY_BOUNTY;
        scene.player = player;
        HNSceneManager.instance.PushSceneAfterDelay(scene, transition, 0.1f);
    }
}
