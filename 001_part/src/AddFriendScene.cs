/*
 * Runs a screen where the player types a numeric player id and asks the server to add that player
 * to their shitlist, then reports the answer. Start passes the player's own id to
 * AddFriendViewController, which shows it and sizes the input field from it. The button handler
 * turns scene input off through Enable. Input stays off while a request is outstanding, and
 * OnShitlistAddPlayerResponseMessage turns it back on.
 */
using UnityEngine;
using System.Collections;

public class AddFriendScene : HNNGUIScene
{
	// Use this for initialization
	void Start () {
        // The busy mark lasts as long as this scene object, because OnDestroy removes it.
        HNPlayerStateManager.MarkBusy();
        Hashtable data = new Hashtable();
        data.Add("myHnId", UserContext.instance.me.Hn_id);
        this.viewController.LoadData(data);
	
	}

    void OnDestroy()
    {
        HNPlayerStateManager.UnmarkBusy();
        SocketsManager.instance.UnregisterMessageHandler(this);
    }

    public void OnBack()
    {
        this.Enable = false;
        HNSceneManager.instance.PopScene(this);
    }


    public void OnAddToShitlistBtn()
    {
        // Every early return below re-enables input, but a sent request leaves it off until the
        // response handler runs.
        this.Enable = false;
        string inputtext = (viewController as AddFriendViewController).input.text;
        HNDebug.Log("[AddFriendScene OnAddToShitlistBtn] input text: " + inputtext);

        if (string.IsNullOrEmpty(inputtext))
        {
            this.Enable = true;
            return;
        }

        int hnId;
        // Text that Misc.ConvertToInt32 rejects clears the field and shows the invalid-id alert
        // instead of sending anything.
        if (Misc.ConvertToInt32(inputtext, out hnId))
        {
            ShitlistAddPlayerMessage addingShitlistPlayer = new ShitlistAddPlayerMessage();
            addingShitlistPlayer.Hn_id = hnId;
            SocketsManager.instance.Send(addingShitlistPlayer);
        }
        else
        {
            (viewController as AddFriendViewController).ResetInputText();
            AlertDialogModule.Alert(string.Empty
                , HNStrings.Get(HNString.INVALID_USER_ID)
                , HNStrings.Get(HNString.OK)
                , string.Empty);
            this.Enable = true;
            return;
        }
    }

    public bool OnShitlistAddPlayerResponseMessage(ShitlistAddPlayerResponseMessage msg)
    {
        

        // Only a success code shows the alert with the added player's name. Any other code just
        // clears the field and re-enables input, with no message.
        if (msg.Code == GENERIC_CODE.SUCCESS)
        {
            AlertDialogModule.Alert(null, string.Format(HNStrings.Get(HNString.ADD_FRIEND_SUCCESS), msg.Shitlist_player.Name), HNStrings.Get(HNString.OK));
        }

        (viewController as AddFriendViewController).ResetInputText();

        this.Enable = true;

        return false;
    }

    public static AddFriendScene Open()
    {
        GameObject prefab = (GameObject)Instantiate(Resources.Load("NGUI/Social/AddFriendScene"));
        AddFriendScene script = prefab.GetComponent<AddFriendScene>();

        HNSceneManager.instance.PushScene(script, HNSceneManager.SCENE_TRANSITION.VERTICAL);

        return script;
    }
}
