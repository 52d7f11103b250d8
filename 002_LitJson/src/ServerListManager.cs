/*
 * Picks the broker server this device connects to and keeps the broker list fresh. The list comes
 * from UserContext's cache while it has not expired, or else from an HTTP request run as a
 * coroutine. Either way, InitConsistentHash turns its keys into Server nodes in a consistent hash.
 * GetNode maps the device's unique identifier onto one of those nodes and remembers the choice.
 * RemoveNode drops the remembered server from both the hash and the cache, so the next GetNode
 * picks another; each successful fetch schedules the next one after the response's ttl through
 * Invoke.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServerListManager : MonoBehaviour
{
    /// <summary>
    /// Seconds WaitForRequest waits for the HTTP request, measured against Time.time.
    /// </summary>
    private static readonly int WWW_TIMEOUT = 20;
    /// <summary>
    /// Seconds before a failed fetch is retried while the socket is still connected.
    /// </summary>
    private static readonly int DEFAULT_TTL = 5;
    
    /// <summary>
    /// Null until a broker list has been loaded; NeedFetchList and ConsistentHashIsEmpty treat null
    /// as no list yet.
    /// </summary>
    private ConsistentHash<Server> ch;
    /// <summary>
    /// Server chosen by GetNode, returned unchanged on later calls until RemoveNode clears it.
    /// </summary>
    private Server currentServer;
    /// <summary>
    /// Callback kept after an error dialog so Retry can hand it back to FetchList.
    /// </summary>
    private Action<Server> fetchListCallback;

    /// <summary>
    /// Returns true only when no hash is loaded and the cached list is expired or empty, deleting
    /// that cache first. When a valid cache exists it builds the hash from it and returns false, so
    /// the caller can go straight to GetNode.
    /// </summary>
    public bool NeedFetchList()
    {
        // just fetch list once in init
        if (!ConsistentHashIsEmpty()) {
            return false;
        }

        Hashtable brokerList = UserContext.GetServerList();
        long expires = UserContext.GetServerListExpires();
        // The expiry is stored as DateTime ticks by WaitForRequest, so comparing it with
        // DateTime.Now.Ticks tells whether the saved ttl has passed.
        if (expires < DateTime.Now.Ticks || brokerList.Count == 0) {
            UserContext.DeleteServerListData();
            return true;
        }

        InitConsistentHash(brokerList);
        return false;
    }

    public void FetchList()
    {
        FetchList(null);
    }

    public void FetchList(Action<Server> callback)
    {
        HNDebug.Log("===== fetching server list =====");
        // Cancels a pending periodic refresh scheduled by Invoke, so a manual fetch does not run
        // alongside it.
        CancelInvoke("FetchList");
        Debug.Log(Settings.ServerListUrl);

        //-- First remove the callback
        fetchListCallback = null;
        string addr = string.Empty;
        string testURLSinPlayerPrefs = PlayerPrefs.GetString (GenericTestingTools.TESTING_TOOLS_URLS);

        HNDebug.Log ("   " + testURLSinPlayerPrefs);

        WWW www = null;

        if ( Settings.Release && !Settings.isDebugBuild )
        {
            www = new WWW(Settings.ServerListUrl);
            HNDebug.Log( "  normal connect" );
        }
        else
        {
            //-- First time.
            if( null == testURLSinPlayerPrefs || string.Empty == testURLSinPlayerPrefs )
            {
                www = new WWW(Settings.ServerListUrl);  
                HNDebug.Log( "  normal connect >>" + Settings.ServerListUrl );             
            }
            else if (string.Empty != testURLSinPlayerPrefs && testURLSinPlayerPrefs.StartsWith("http://"))
            {
                //- First get the first one.
                addr = testURLSinPlayerPrefs.Split(';')[0];           
                // Only the text before the first ';' of the stored value is requested.
                HNDebug.Log( "    setting connect >>" + addr );
                www = new WWW(addr);
            }
            else
            {
                www = new WWW(Settings.ServerListUrl); 
                HNDebug.Log( "  normal connect" );
            }
        }
        
        if ( null != www )
        {
            StartCoroutine(WaitForRequest(www, callback));
        }
    }

    /// <summary>
    /// Keying the hash with the device identifier makes the same device land on the same broker
    /// while the set of nodes is unchanged. If the hash throws IndexOutOfRangeException, the hash
    /// is discarded and null is returned, so the next NeedFetchList looks at the cache again.
    /// </summary>
    public Server GetNode()
    {
        if (currentServer != null) {
            return currentServer;
        }
        if (ch == null) {
            return null;
        }

        string key = SystemInfo.deviceUniqueIdentifier;
        try {
            currentServer = ch.GetNode(key);
        }
        catch (IndexOutOfRangeException) {
            ch = null;
            currentServer = null;
        }
        return currentServer;
    }

    /// <summary>
    /// Drops the current server from the cached list, deleting the cache once it is empty so that
    /// NeedFetchList will ask for a fresh list. It then removes the server from the hash and clears
    /// currentServer, so GetNode picks again.
    /// </summary>
    public void RemoveNode()
    {
        if (currentServer == null) {
            return;
        }

        // cache data
        Hashtable brokerList = UserContext.GetServerList();
        if (brokerList.ContainsKey(currentServer.Addr)) {
            brokerList.Remove(currentServer.Addr);
        }
        if (brokerList.Count == 0) {
            UserContext.DeleteServerListData();
        } else {
            UserContext.SaveServerListData(brokerList);
        }
        HNDebug.Log("======= remove node =====" + currentServer.Addr);
        ch.Remove(currentServer);
        currentServer = null;
    }

    public bool ConsistentHashIsEmpty()
    {
        return ch == null;
    }

    /// <summary>
    /// Only the keys of the list are used, as server addresses; the values are ignored.
    /// </summary>
    private void InitConsistentHash(Hashtable brokerList)
    {
        List<Server> list = new List<Server>();
        foreach (DictionaryEntry pair in brokerList) {
            list.Add(new Server(pair.Key.ToString()));
        }

        ch = new ConsistentHash<Server>();
        ch.Init(list);
    }

    private IEnumerator WaitForRequest(WWW www, Action<Server> callback)
    {
        // Polls once per frame until the request finishes or 20 seconds pass; a request still
        // running afterwards is disposed below.
        float timeoutTime = Time.time + WWW_TIMEOUT;
        while ((!www.isDone) && timeoutTime > Time.time) {
            yield return 0;
        }

        Hashtable resp = ValidateResponse(www);
        if (!www.isDone) {
            www.Dispose();
        }

        if (resp.ContainsKey("error")) {
            string error = (string)resp["error"];
            // While a socket is up, the failure stays silent and the fetch is retried after
            // DEFAULT_TTL seconds. Otherwise the testing URL is cleared and an alert offers a
            // retry.
            if (SocketsManager.instance.IsConnected()) {
                Invoke("FetchList", DEFAULT_TTL);
            }
			else
			{
				// With the testing URL emptied, the retried FetchList falls back to
				// Settings.ServerListUrl.
				PlayerPrefs.SetString (GenericTestingTools.TESTING_TOOLS_URLS, string.Empty);

                string title;
                string message;
                string buttonText;
                if (error == "no_connection") {
                    title = HNStrings.Get(HNString.TITLE_NO_CONNECTION);
                    message = HNStrings.Get(HNString.MESSAGE_NO_CONNECTION);
                    buttonText = HNStrings.Get(HNString.RETRY_NOW_MESSAGE);
                }
                else if (error == "connection_refused") {
                    title = HNStrings.Get(HNString.TITLE_CONNECTION_REFUSED);
                    message = HNStrings.Get(HNString.MESSAGE_CONNECTION_REFUSED);
                    buttonText = HNStrings.Get(HNString.RETRY_NOW_MESSAGE);
                }
                else {
                    // Every other error, including connection_timeout, gets the generic texts and
                    // button.
                    title = HNStrings.Get(HNString.TITLE_OTHER);
                    message = HNStrings.Get(HNString.MESSAGE_OTHER);
                    buttonText = HNStrings.Get(HNString.BTN_TEXT_OTHER);
                }
                AlertDialogModule.Alert(title, message, null, buttonText, Retry, null);
                //- So that we can retry, after acknowledging the message.
                fetchListCallback = callback;
            }
            yield break;
        }

        Hashtable brokerList = (Hashtable)resp["brokerList"];
        InitConsistentHash(brokerList);
        
        int ttl = (int)resp["ttl"];
        // Invoke calls the parameterless FetchList, so periodic refreshes run with no callback and
        // do not open a new connection.
        Invoke("FetchList", ttl);
        
        // For example, a ttl of 300 stores an expiry five minutes from now, in ticks.
        long expires = DateTime.Now.AddSeconds(ttl).Ticks;
        UserContext.SaveServerListDataAndExpires(brokerList, expires);

        if (callback != null) {
            // GetNode returns the already chosen server if there is one, so a refresh does not
            // move this device to another broker.
            callback(GetNode());
        }
    }

    private void Retry(string identifier, string inputText, object obj)
    {
        HNDebug.Log( "====   Retry Fetch List   ====" );
        // The stored callback is read as the argument before FetchList nulls the field, so it
        // still reaches WaitForRequest.
        FetchList( fetchListCallback );
    }

    /// <summary>
    /// Returns either a table holding only an "error" key or the decoded JSON with an added "ttl".
    /// A request that is not done gives connection_timeout. Error text is matched to no_connection
    /// or connection_refused, and anything else, including an empty body or a missing brokerList,
    /// gives other.
    /// </summary>
    private Hashtable ValidateResponse(WWW www)
    {
        Hashtable resp = new Hashtable();

        if (!www.isDone || www.error != null || www.bytes == null || www.bytes.Length == 0) {
            if (www.isDone) {
                if (www.error != null && (www.error.Contains("No route to host") || www.error.Contains("Could not contact DNS servers"))) {
                    resp["error"] = "no_connection";
                }
                else if (www.error != null && www.error.Contains("couldn't connect to host")) {
                    resp["error"] = "connection_refused";
                }
                else {
                    resp["error"] = "other";
                }
                HNDebug.Log("===== server list response ERROR: " + www.error);
            }
            else {
                resp["error"] = "connection_timeout";
                HNDebug.Log("===== connection time out ERROR, timeout value: " + WWW_TIMEOUT);
            }
            return resp;
        }

        string response = System.Text.Encoding.UTF8.GetString(www.bytes);
        HNDebug.Log("===== server list response =====" + response);

        Hashtable list = (Hashtable)MiniJSON.JsonDecode(response);
        if (list == null || !list.ContainsKey("brokerList")) {
            HNDebug.Log("===== brokerlist null ERROR =====");
            resp["error"] = "other";
            return resp;
        }

        // The ttl comes from the Cache-Control header, so "max-age=300" becomes 300 seconds.
        list["ttl"] = int.Parse(www.responseHeaders["CACHE-CONTROL"].Replace("max-age=", string.Empty));
        return list;
    }
}
