/*
 * Drives the list screen by sending ShitlistGetSomeMessage requests over SocketsManager and
 * receiving replies in the On...ResponseMessage handlers. Loaded entries are handed to
 * ShitlistViewController's loading coroutine. Enable is cleared whenever a request or a rebuild is
 * pending and set again when a reply arrives or loading completes. The fields isReverse,
 * needViewMore and isFirstTime describe the request in flight, and oppInfos collects every page
 * loaded for the current tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShitlistScene : HNNGUIScene {

    bool isReverse = false;
    bool hasEverFetchedData = false;
    bool needViewMore = false;

    static bool useFakeData = false;

    List<TPlayerInfo> oppInfos = new List<TPlayerInfo>();
    bool isFirstTime = true;

    ShitlistViewController shitlistController;

    public void OnBack() {
        Enable = false;
        HNSceneManager.instance.PopScene(this);
    }

    /// <summary>
    /// Re-selecting the current tab does nothing. Switching tabs turns dragging off until
    /// LoadDataCo decides whether the new content is tall enough to scroll, and isFirstTime makes
    /// the rebuilt list scroll to the top.
    /// </summary>
    public void OnMyShitlist() {
        if (!isReverse) return;
        Enable = false;
        isFirstTime = true;
        isReverse = false;
        shitlistController.EnableDraggablePanel(false);
        shitlistController.UpdateTabLabels(false);
        GetSomeShitlist();
    }

    public void OnReverseShitlist() {
        if (isReverse) return;
        Enable = false;
        isFirstTime = true;
        isReverse = true;
        shitlistController.EnableDraggablePanel(false);
        shitlistController.UpdateTabLabels(true);
        GetSomeShitlist();
    }

    public void OnAddToShitlist() {
        AddFriendScene.Open();
    }

    public override void Awake() {
        base.Awake();
        shitlistController = viewController as ShitlistViewController;
    }

    /// <summary>
    /// Paired with UnmarkBusy in OnDestroy, so the player counts as busy for as long as this scene
    /// object exists.
    /// </summary>
    public void Start() {
    	HNPlayerStateManager.MarkBusy();
    }

    public void OnDestroy() {
    	HNPlayerStateManager.UnmarkBusy();
        SocketsManager.instance.UnregisterMessageHandler(this);
    }

    public override void SceneDidAppear() {
        base.SceneDidAppear();
        // The list is fetched only the first time the scene appears, so coming back from a pushed
        // scene keeps what is already loaded.
        if(!hasEverFetchedData){
            GetSomeShitlist();
        }
    }

    public override void SceneWillDisappear() {
        base.SceneWillDisappear();
    }

    public override void HandleUIEvent (string eventName) {
    	// Every name containing '-' is consumed here and never reaches base.HandleUIEvent. For
    	// example, "42-ShitlistCheckbox" calls OnShitlistCheckbox(42), while a name whose prefix
    	// does not parse as a long is dropped.
    	if (eventName.Contains("-")) {
    		long id;
    		if (long.TryParse(eventName.Split('-')[0], out id)) {
    			if (eventName.EndsWith("-ShitlistItem"))
                    OnOpponent(id);
                else if (eventName.EndsWith("-ShitlistCheckbox"))
                    OnShitlistCheckbox(id);
    		}
    		return;
    	}
        // The add action is raised and the event is still passed on to the base handler.
        if (eventName.Contains("AddGangster")) OnAddToShitlist();
        base.HandleUIEvent(eventName);
    }

    void OnOpponent(long id) {
        Enable = false;

        // Only prepares the detail scene; it is actually opened when OnGetPlayerResponseMessage
        // arrives.
        OpponentDetailScene.PrepareToOpen(id);
    }

    public bool OnGetPlayerResponseMessage(GetPlayerResponseMessage msg) {
        OpponentDetailScene detailScene = OpponentDetailScene.Open(new HNPlayer(msg.Player), HNSceneManager.SCENE_TRANSITION.SLIP_FROM_LEFT, false);
        detailScene.shitlisted = msg.Is_in_shitlist;
        return true;
    }

    void SendShitlistRemovePlayerMessage(long id) {
        ShitlistRemovePlayerMessage msg = new ShitlistRemovePlayerMessage();
        msg.Player_id = id;
        SocketsManager.instance.Send(msg);
    }

    void SendShitlistAddPlayerMessage(long id) {
        ShitlistAddPlayerMessage msg = new ShitlistAddPlayerMessage();
        msg.Player_id = id;
        SocketsManager.instance.Send(msg);
    }

    /// <summary>
    /// Whether to add or remove is decided by UserContext's id set, not by the checkbox state.
    /// Input stays disabled until the matching response handler runs.
    /// </summary>
    void OnShitlistCheckbox(long id) {
        Enable = false;
        if (!UserContext.instance.shitlistIdSet.Contains(id)) {
            SendShitlistAddPlayerMessage(id);
        } else {
            SendShitlistRemovePlayerMessage(id);
        }
    }

    /// <summary>
    /// With needViewMore set, the request offset becomes the number already loaded and the reply is
    /// appended rather than replacing the list. isFirstTime=false keeps the scroll position.
    /// </summary>
    public void OnViewMorePeopleBtn() {
        Enable = false;
        needViewMore = true;
        isFirstTime = false;
        GetSomeShitlist();
    }

    // Remove done
    public bool OnShitlistRemovePlayerResponseMessage(ShitlistRemovePlayerResponseMessage msg) {
        // The row is unchecked only on success. ShitlistViewController.ToggleShitlistChecked
        // itself acts only while the reverse tab is shown.
        if (msg.Code == GENERIC_CODE.GENERIC_OPERATION_SUCCESS) {
            shitlistController.ToggleShitlistChecked(msg.Player_id, false);
        }

        Enable = true;

        return false;
    }

    // Add done
    public bool OnShitlistAddPlayerResponseMessage(ShitlistAddPlayerResponseMessage msg) {
        // Only the reverse tab updates a row. Success checks the row of the returned player;
        // failure sets the requested player's row back to unchecked.
        if (msg.Code == GENERIC_CODE.GENERIC_OPERATION_SUCCESS && isReverse) {
            shitlistController.ToggleShitlistChecked(msg.Shitlist_player.Id, true);
        } else if (isReverse) {
            shitlistController.ToggleShitlistChecked(msg.Player_id, false);
        }

        Enable = true;

        return false;
    }

    public bool OnShitlistGetSomeResponseMessage(ShitlistGetSomeResponseMessage msg) {
        // A reply for the other tab (the user switched tabs while the request was in flight) is
        // ignored, but input is restored.
        if (isReverse != msg.Is_reverse) {
            Enable = true;
            return false;
        }

        if (!needViewMore) {
            oppInfos.Clear();
        }

        // For example, with 20 entries loaded, a view-more reply of 20 brings oppInfos to 40. The
        // view controller then destroys and rebuilds all 40 rows.
        if (msg.Players != null) oppInfos.AddRange(msg.Players);

        StartCoroutine(
            shitlistController.LoadDataCoWithCallback(
                new Hashtable{
                    {"isReverse", isReverse},
                    {"shitlistLeft", msg.Number_left},
                    {"shitlistInfos", oppInfos},
                    {"shitlistSet", UserContext.instance.shitlistIdSet},
                    {"shouldScrollToTop", isFirstTime},
                    {"myHnId", UserContext.instance.me.Hn_id}
                },
                LoadDataCompleted
            )
        );
        
        // Cleared as soon as the coroutine starts, so the next request defaults to a fresh first
        // page. Enable stays false until LoadDataCompleted runs.
        needViewMore = false;

        return true;
    }

    void LoadDataCompleted() {
        Enable = true;
    }

    void GetSomeShitlist() {
        // Set when the request is sent rather than when the reply arrives, so SceneDidAppear will
        // not request again.
        hasEverFetchedData = true;

        // useFakeData is a static flag initialised to false. When set, a one-second Invoke feeds
        // locally generated entries through the normal response handler.
        if (useFakeData) {
            Invoke("FakeDataAndApply", 1f);
        } else {
            ShitlistGetSomeMessage msg = new ShitlistGetSomeMessage();
            if (needViewMore) {
                msg.Offset = oppInfos.Count;
            } else {
                msg.Offset = 0;
            }
            msg.Is_reverse = isReverse;
            SocketsManager.instance.Send(msg);
        }
    }

    void FakeDataAndApply() {
        ShitlistGetSomeResponseMessage msg = new ShitlistGetSomeResponseMessage();
        msg.Is_reverse = isReverse;
        msg.Players = new List<TPlayerInfo>();
        // Builds 50 entries with random ids and reports 2 remaining, so the view-more row is
        // shown.
        for (float i = 0f; i < 50f; i++) {
            TPlayerInfo playerInfo = new TPlayerInfo();
            playerInfo.Name = "Shitlist player";
            playerInfo.Level = 10;
            playerInfo.Bounty = 200;
            playerInfo.Id = UnityEngine.Random.Range(0, int.MaxValue);
            msg.Players.Add(playerInfo);
        }
        msg.Number_left = 2;
        OnShitlistGetSomeResponseMessage(msg);
    }

    /// <summary>
    /// Instantiates the scene prefab from Resources and pushes it on the scene stack; data loading
    /// starts in SceneDidAppear.
    /// </summary>
    public static ShitlistScene Open() {
        GameObject prefab = Instantiate(Resources.Load("NGUI/Social/ShitlistScene")) as GameObject;
        ShitlistScene scene = prefab.GetComponent<ShitlistScene>();
        HNSceneManager.instance.PushScene(scene, HNSceneManager.SCENE_TRANSITION.SLIP_FROM_RIGHT);
        return scene;
    }
}
