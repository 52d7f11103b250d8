/*
 * Shows the player's journal. On first appearance it asks the server for the journal list, turns
 * each entry's HTML description into plain text plus an optional link, and passes the result to
 * the view controller. Tapping an entry whose link points to a player's detail page disables the
 * scene and prepares the opponent detail scene. Enable is set back on when this scene appears
 * again. The player is marked busy from Start until the scene is destroyed.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;

public class JournalScene : HNNGUIScene
{
    bool hasEverSentListJournalMsg;

    public void Start()
    {
        HNPlayerStateManager.MarkBusy();
    }

    public void OnDestroy()
    {
        HNPlayerStateManager.UnmarkBusy();
    }

    public override void SceneDidAppear()
    {
        base.SceneDidAppear();

        // The list is requested only once per scene instance; later appearances, such as coming
        // back from an opponent's details, only refresh the name and set Enable back to true.
        if (!hasEverSentListJournalMsg)
        {
            SendListJournalMessage();
        }
        UpdatePlayerInfo();
        Enable = true;
    }

    // Networking
    #region Networking

    public void SendListJournalMessage()
    {
        hasEverSentListJournalMsg = true;
        ListJournalMessage msg = new ListJournalMessage();
        msg.Player_id = UserContext.instance.me.Id;
        SocketsManager.instance.Send(msg);
    }

    void UpdateJournalList(List<TJournal> journals)
    {
        List<string> strings = new List<string>();
        DateTime now = DateTime.UtcNow;

        ArrayList journalList = new ArrayList();
        // Each entry's timestamp is turned into a time-since string against one shared now;
        // entries whose plain text ends up empty are dropped.
        foreach (TJournal journal in journals)
        {
            DateTime journalTime = Misc.EpochToUniversalTime(journal.Timestamp);
            string intervalString = Misc.SubtractDateTime(now, journalTime);
            string plainText = journal.Desc;
            string url = GetURLFromJournalText(plainText);
            plainText = GetPlainJournalText(plainText);

            if (!string.IsNullOrEmpty(plainText))
            {
                journalList.Add(new Hashtable() { { "time", intervalString }, { "desc", plainText }, { "url", url } });
            }
        }
        viewController.LoadData(new Hashtable() { { "journals", journalList } });
    }
	
	void UpdatePlayerInfo()
	{
		viewController.LoadData(new Hashtable() { { "name", UserContext.instance.me.Name } });
	}

    string GetURLFromJournalText(string text)
    {
        if (string.IsNullOrEmpty(text))
            return string.Empty;

        Match m = Regex.Match(text, "href[\\s]*=[\\s]*[\"'](?<url>.*?)[\"']", RegexOptions.IgnoreCase);
        if (!m.Success || m.Groups.Count == 0)
            return string.Empty;

        return m.Groups[1].Value;
    }

    string GetPlainJournalText(string text)
    {
        if (string.IsNullOrEmpty(text))
            return string.Empty;

        //Remove <a> labels
        text = Regex.Replace(text, "<.*?>", string.Empty);
        //Remove &#xxxxx;
        text = Misc.UnescapeHtmlEntities(text);

        // A ${item_title(slug)} placeholder is replaced with the store title for that slug, and
        // every copy of the first matched placeholder is replaced; an empty title empties the
        // whole text, so the entry is dropped.
        Match m = Regex.Match(text, @"\${item_title\(([\w-]*)\)\}");
        if (m.Success && m.Groups.Count >= 2)
        {
            string id = m.Groups[0].ToString();
            string itemTitle = GetItemNameByMatch(m);
            itemTitle = itemTitle.Trim();
            if (string.IsNullOrEmpty(itemTitle))
                return string.Empty;
            text = text.Replace(id, itemTitle);
        }

		// Removes every character whose code is 8206.
		text = new string((from c in text
                          where Convert.ToInt32(c) != 8206
                          select c).ToArray());
						
        return text;
    }

    string GetItemNameByMatch(Match match)
    {
        string itemSlug = match.Groups[1].ToString();
        if (string.IsNullOrEmpty(itemSlug))
            return string.Empty;

        return UserContext.storeInfo.GetItemTitleBySlug(itemSlug);
    }

    public bool OnListJournalResponseMessage(ListJournalResponseMessage msg)
    {
        // A response for another player is left unhandled by returning false.
        if (msg.Player_id != UserContext.instance.me.Id)
            return false;
        UpdateJournalList(msg.Journals);
        return true;
    }

    public bool OnGetPlayerResponseMessage(GetPlayerResponseMessage msg)
    {
        var detailScene = OpponentDetailScene.Open(new HNPlayer(msg.Player));
        detailScene.shitlisted = msg.Is_in_shitlist;
        return true;
    } 

    #endregion

    // UI Event listener
    #region UI Event listener
    public override void HandleUIEvent(string eventName)
    {
        if (eventName == "Back")
        {
            OnBack();
        }
        else if (eventName.StartsWith("Content"))
        {
            // The tapped object's name has the form Content_NNN_"url", set by
            // JournalSceneViewController, so the text between the first pair of quotes is the URL.
            string url = eventName.Split(new char[] { '"' })[1];
            HNDebug.Log(url);
            // A missing quote, a malformed URI or a non-numeric id throws and is swallowed, so the
            // tap does nothing.
            try
            {
                Uri uri = new Uri(url);
                string[] segments = uri.LocalPath.Split('/');
                if (uri.Scheme == "redirect" && uri.Host == "opp_detail" && segments.Length == 2 && segments[1].StartsWith("player_id"))
                {
                    long opponentId = Convert.ToInt64(segments[1].Replace("player_id=", string.Empty));
                    if (isNotBossOrNPC(opponentId))
                    {
                        Enable = false;
                        OpponentDetailScene.PrepareToOpen(opponentId);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

    public void OnBack()
    {
        HNSceneManager.instance.PopScene(this);
    } 

    void ViewOppDetail(long oppId)
    {
        Enable = false;
        OpponentDetailScene.PrepareToOpen(oppId);
    }
    #endregion


    // static methods
    public static void Open()
    {
        GameObject obj = Instantiate(Resources.Load("NGUI/JournalScene")) as GameObject;
        JournalScene controller = obj.GetComponent<JournalScene>();
        HNSceneManager.instance.PushScene(controller);
    }


    bool isNotBossOrNPC(long oppId)
    {
        // Ids from 1000000000 to 2999999999 inclusive return false, so tapping them opens no
        // detail scene.
        if (oppId >= 1000000000 && oppId <= 2999999999)
            return false;

        return true;
    }
}
