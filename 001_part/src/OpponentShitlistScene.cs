/*
 * Lists the two shitlists of another player and lets the user open the detail of any listed
 * player. Start registers the scene for socket replies and marks the player busy; OnDestroy
 * reverses both. Each SceneDidAppear sends PlayerGetAllShitlistsMessage until a reply has arrived.
 * The reply is decoded from JSON and handed to OpponentShitlistViewController, and it sets
 * gotShitlists, which stops further requests. The tab buttons call ChangeTab, and rows reach
 * OnOpponentShitlistItem through HandleUIEventWithObject.
 */
using UnityEngine;
using System.Collections;


public class OpponentShitlistScene : HNNGUIScene
{
	private HNPlayer opponent;
	private bool gotShitlists;
	private bool webViewWasPopulated;

	private OpponentShitlistViewController oppShitlistController;

	public override void Awake ()
	{
		base.Awake();
		oppShitlistController = viewController as OpponentShitlistViewController;
	}
	
	public void Start()
	{
		SocketsManager.instance.RegisterMessageHandler(this);
		
		HNPlayerStateManager.MarkBusy();
	}
	
	void SendMessageToGetShitlists()
	{
		PlayerGetAllShitlistsMessage msg = new PlayerGetAllShitlistsMessage();
		msg.Player_id = this.opponent.Id;
		SocketsManager.instance.Send(msg);
	}
	
	public static OpponentShitlistScene Open(HNPlayer opponent, HNSceneManager.SCENE_TRANSITION transition)
	{
		GameObject go = MonoBehaviour.Instantiate(Resources.Load("NGUI/OpponentShitlist/OpponentShitlistScene")) as GameObject;
		OpponentShitlistScene scene = go.GetComponent<OpponentShitlistScene>();
		scene.opponent = opponent;
		
		HNSceneManager.instance.PushScene(scene, transition);
		
		return scene;
	}
	
	public void OnDestroy()
	{
        HNPlayerStateManager.UnmarkBusy();
		SocketsManager.instance.UnregisterMessageHandler(this);
	}
	
	public void OnBack()
	{
		Enable = false;
		
		HNSceneManager.instance.PopScene(this);
	}

	// A row is named after its tab, "OpponentShitlistItem_opp" or "_reverse" (OpponentShitlistViewController.LoadData), which ChangeTab reads.
	public override void HandleUIEventWithObject(string eventName, GameObject sender)
	{
		// An event name with no underscore passes through whole, because Split then returns the
		// entire string as element 0.
		base.HandleUIEventWithObject(eventName.Split('_')[0], sender);
	}

	public void OnOpponentShitlistItem(GameObject sender)
	{
		Enable = false;

		OpponentShitlistItemViewController control = sender.GetComponent<OpponentShitlistItemViewController>();
		control.OnSelected();

		long playerId = control.playerId;
		// The user's own row opens the own-profile scene; any other id goes through
		// OpponentDetailScene.PrepareToOpen.
		if (playerId == UserContext.instance.me.Id) {
			MyDetailScene.Open(HNSceneManager.SCENE_TRANSITION.IMMEDIATE);
		} else {
			OpponentDetailScene.PrepareToOpen(playerId, HNSceneManager.SCENE_TRANSITION.IMMEDIATE);
		}
	}

    public override void SceneWillAppear()
    {
        base.SceneWillAppear();
        // Before the list has loaded there are no rows to reset. After that, returning to this
        // scene clears the highlight on the row picked earlier.
        if (!gotShitlists)
        {
            return;
        }
        
        (viewController as OpponentShitlistViewController).ResetBackground();
    }
    
    public override void SceneDidAppear()
    {
        base.SceneDidAppear();
        if (!gotShitlists)
        {
            SendMessageToGetShitlists();
        }
    }

	public bool OnPlayerGetAllShitlistsResponseMessage(PlayerGetAllShitlistsResponseMessage msg)
	{
		Hashtable table = MiniJSON.JsonDecodeFromBinary(msg.Shitlists) as Hashtable;
		// A payload that decodes to something other than a table becomes an empty table, which
		// LoadData renders as no rows. oppName is set next because LoadData formats the header
		// with it.
		if (table == null) {
			table = new Hashtable();
		}

		(viewController as OpponentShitlistViewController).oppName = opponent.Name;
		(viewController as OpponentShitlistViewController).LoadData(table);

		gotShitlists = true;

		return true;
	}

	public bool OnGetPlayerResponseMessage(GetPlayerResponseMessage msg)
	{
		// Opens the opponent's detail scene from the player reply and passes along whether that
		// player is on the shitlist.
		OpponentDetailScene scene = OpponentDetailScene.Open(new HNPlayer(msg.Player), HNSceneManager.SCENE_TRANSITION.IMMEDIATE, false);
		scene.shitlisted = msg.Is_in_shitlist;
		return true;
	}

	public void OnShitlist()
	{
		oppShitlistController.ChangeTab(false);
	}

	public void OnOnTheShitlistOf()
	{
		oppShitlistController.ChangeTab(true);
	}
}
