/*
 * Runs a pushed NGUI scene where the player types a gang name and tag, sends a gang creation
 * request over the socket layer, and passes the reply to the shared gang response handler. Awake
 * registers this scene for socket messages and OnDestroy unregisters it. Start marks the player
 * busy and OnDestroy clears that mark. Enable is switched off while a request is pending and
 * switched back on when validation fails or the response handler runs.
 */
using UnityEngine;

public class CreateGangScene : HNNGUIScene
{
	private static string CreateGangScenePrefabPath = "NGUI/Gang/CreateGang_Prefab";
	
	public override void Awake () 
	{
		base.Awake();
		SocketsManager.instance.RegisterMessageHandler(this);
	}

	public void Start()
	{
		HNPlayerStateManager.MarkBusy();
	}

	public void OnDestroy()
	{
		HNPlayerStateManager.UnmarkBusy();
		SocketsManager.instance.UnregisterMessageHandler(this);
	}

	public void OnBack()
	{
		Enable = false ;
		HNSceneManager.instance.PopScene(this);
	}
	
	public void OnCreateGangButton()
    {
        // Input is switched off before anything is read, so a second tap cannot send a second
        // request while the first is pending.
        Enable = false;
		CreateGangSceneViewController controller = viewController as CreateGangSceneViewController;
		if(controller == null){
			return ;
		}
		string gangName = controller.gangNameInput.text;
		string gangTag = controller.gangTagInput.text;
		// Both fields must be non-empty. On failure, input is switched back on so the player can
		// correct the text and try again.
		if (string.IsNullOrEmpty(gangName) || string.IsNullOrEmpty(gangTag))
		{
			Enable = true;
			return ;
		}
		SendGangCreationMessage(gangName, gangTag);
    }

	private void SendGangCreationMessage(string gangName, string gangTag)
	{
		GangCreationMessage msg = new GangCreationMessage();
		msg.Gang_name = gangName;
		msg.Gang_tag = gangTag;
		SocketsManager.instance.Send(msg);
	}

	public void OnGangCreationResponseMessage(GangCreationResponseMessage msg)
	{
		// The game's answer to a gang made or not: the saloon, or the server's text (with its get-more button for wampum).
		HNMessageHandler.instance.OnGangCreateOrReviveResponse(0, msg.Result_code, msg.Dialog.Desc, OnGetMoreWampum);
		// Input comes back whatever Result_code says, so the player can retry after a refusal.
		Enable = true;
	}

	void OnGetMoreWampum(string buttonIdentifier, string inputText, object context)
	{
		// The pressed button is matched against the localized GET_MORE text, so only that button
		// opens the purchase scene.
		if (buttonIdentifier == HNStrings.Get(HNString.GET_MORE))
		{
			PurchaseScene.Open(true);
		}
	}

	public static CreateGangScene Open()
    {
		GameObject res = Instantiate(Resources.Load(CreateGangScenePrefabPath)) as GameObject;
		// The CreateGangScene component must sit on the prefab's root object, because GetComponent
		// does not search children.
		CreateGangScene scene = res.GetComponent<CreateGangScene>();
		HNSceneManager.instance.PushScene(scene, HNSceneManager.SCENE_TRANSITION.LEFT);
        return scene;
    }
}
