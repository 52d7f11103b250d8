/*
 * Manages the TCP connection to the broker chosen by ServerListManager and frames messages over
 * it. SocketsManager is the main-thread singleton: it asks ServerListManager for a server, creates
 * one SocketGameManager for it, and routes sends, delayed sends and handler registration.
 * SocketGameManager resolves DNS, connects and reads with asynchronous socket calls whose
 * callbacks run off the main thread. It hands results back through
 * ThreadScheduler.CallInMainThread and guards the socket with a lock, because CloseSocket can null
 * it while a callback runs. Each frame on the wire is a 4-byte little-endian length followed by a
 * Thrift-encoded TPacket, and the receive loop alternates between reading the length and reading
 * the content.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// State passed through BeginReceive so that OnReceiveCompleted knows which phase it was in, how
/// many bytes it asked for and where in recvBuffer they went.
/// </summary>
public class SocketDataInfo
{
    public ASYNC_SOCKET_TAG tag;
    public uint length, offset;
    
    public SocketDataInfo(ASYNC_SOCKET_TAG tag, uint length, uint offset)
    {
        this.tag = tag;
        this.length = length;
        this.offset = offset;
    }
}

/// <summary>
/// One connection and its receive loop. Control runs Connect, OnDnsResolutionComplete,
/// OnConnectComplete, then Receive and OnReceiveCompleted in turn, with OnConnectFailed or
/// Disconnect taking over on any failure.
/// </summary>
public class SocketGameManager : BaseSocketGameManager
{
    private Socket socket;
    /// <summary>
    /// When set, Disconnect suppresses the alert; Connect resets it to false.
    /// </summary>
    public static bool silenceExceptions;

    /// <summary>
    /// Holds one frame at a time, written from offset 0. A length prefix larger than its 51200
    /// bytes ends the connection.
    /// </summary>
    private byte[] recvBuffer = new byte[51200];
    private object _lockOnMe = new object();
	
	/// <summary>
	/// Static, so it is shared by every SocketGameManager. SocketsManager.ReconnectToServer sets
	/// it, it is passed to OnConnected, and it is cleared after a connect succeeds or fails.
	/// </summary>
	private static bool sReconnecting = false;
	public static bool reconnecting
	{
		get{ return sReconnecting; }
		set{ sReconnecting = value; }
	}
    
    public SocketGameManager(string addr, GameManagerDelegate aDelegate) : base(addr, aDelegate)
    {
    }       

    // ============================================================
    // Connection
    // ============================================================
    
    public override void Connect()
    {
        // Calls made while already connecting or connected do nothing, so only one DNS lookup and
        // connect run at a time.
        if (IsConnected() || connectionState == ConnectionState.Connecting) {
            return;
        }

        silenceExceptions = false;
        connectionState = ConnectionState.Connecting;
        Dns.BeginGetHostAddresses(serverHost, OnDnsResolutionComplete, null);
    }
    
    private void OnDnsResolutionComplete(IAsyncResult result)
    {
        //[[[loading
        LoadingProgress.SetProgress(170);
        //]]]loading
        try {
            // Only the first resolved address is used. An empty result is turned into a
            // DnsResolutionException so that it takes the same OnConnectFailed path as other
            // errors.
            IPAddress[] ips = Dns.EndGetHostAddresses(result);
            //[[[loading
            LoadingProgress.SetProgress(171);
            //]]]loading

            if (ips.Length > 0) {
                //[[[loading
                LoadingProgress.SetProgress(172);
                //]]]loading
                LogState(string.Format(GameManagerStrings.DnsResolutionSuccess, serverHost, ips[0]));
                //[[[loading
                LoadingProgress.SetProgress(173);
                //]]]loading
                socket = new Socket(ips[0].AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                // Disables Nagle's algorithm so small messages go out without waiting to be
                // batched.
                socket.NoDelay = true;
                //[[[loading
                LoadingProgress.SetProgress(174);
                //]]]loading
                IAsyncResult connectResult = socket.BeginConnect(new IPEndPoint(ips[0], serverPort), OnConnectComplete, null);
                //[[[loading
                LoadingProgress.SetProgress(175);
                //]]]loading
            }
            else {
                //[[[loading
                LoadingProgress.SetProgress(176);
                //]]]loading
                string error = string.Format(GameManagerStrings.DnsResolutionFailed, serverHost, string.Empty);
                //[[[loading
                LoadingProgress.SetProgress(177);
                //]]]loading
                throw new DnsResolutionException(error);
            }
        }
        catch (Exception ex) {
            //[[[loading
            LoadingProgress.SetProgress(178);
            //]]]loading
            OnConnectFailed(ex);
        }
    }
    
    private void OnConnectComplete(IAsyncResult result)
    {
        //[[[loading
        LoadingProgress.SetProgress(180);
        //]]]loading
        try {
            //[[[loading
            LoadingProgress.SetProgress(181);
            //]]]loading
            if (connectionState != ConnectionState.Connecting ) {
                // A connect that completes after the state has left Connecting, for example after
                // a Disconnect, is ignored.
                return;
            }

            //[[[loading
            LoadingProgress.SetProgress(182);
            //]]]loading
            lock (_lockOnMe) {                                    
                // The lock and null check cover CloseSocket running on another thread and setting
                // socket to null.
                if (socket != null) {                                       
                    //[[[loading
                    LoadingProgress.SetProgress(183);
                    //]]]loading
                    socket.EndConnect(result);                        
                }                    
            }            
            //[[[loading
            LoadingProgress.SetProgress(184);
            //]]]loading
            connectionState = ConnectionState.Connected;
            string msg = string.Format(GameManagerStrings.SocketConnectionSuccess, serverHost, serverPort);
            LogState(msg);
            // Delegate callbacks are queued to the main thread because this runs on a socket
            // callback thread; the reconnecting flag is passed before it is cleared.
            ThreadScheduler.CallInMainThread(gameManagerDelegate, "OnConnected", new object[] { this, reconnecting });
            reconnecting = false;

            RequestServerTimeOffset();
            // Starts the receive loop by reading the 4-byte length prefix into recvBuffer at
            // offset 0.
            Receive(ASYNC_SOCKET_TAG.KLENGTH, 4, 0);
        }
        catch (Exception ex) {
            //[[[loading
            LoadingProgress.SetProgress(185);
            //]]]loading
            OnConnectFailed(ex);
        }               
    }
    
    /// <summary>
    /// Reports the failure to the delegate as OnConnectedFailed, then closes through Disconnect
    /// with an alert requested. The state is set to something other than Disconnected first, so
    /// Disconnect does not return early. Because reconnecting is cleared beforehand, only
    /// silenceExceptions can suppress the alert there.
    /// </summary>
    private void OnConnectFailed(Exception ex)
    {
        //[[[loading
        LoadingProgress.SetProgress(190);
        //]]]loading
        connectionState = ConnectionState.Connected;
        reconnecting = false;
        string msg = string.Format(GameManagerStrings.SocketConnectionFailed, serverHost, serverPort, ex.Message);
        LogState(msg);
        ThreadScheduler.CallInMainThread(gameManagerDelegate, "OnConnectedFailed", new object[] { this, ex });
        Disconnect(ex, true);
    }
    
    /// <summary>
    /// Returns at once when already disconnected, so the several failure paths that call this
    /// report OnDisconnected only once.
    /// </summary>
    public override void Disconnect(Exception ex, bool isNeedAlert)
    {
        //[[[loading
        LoadingProgress.SetProgress(191);
        //]]]loading
        if (connectionState == ConnectionState.Disconnected) {
            return;
        }

        connectionState = ConnectionState.Disconnected;
        CloseSocket();
        string msg = string.Format(GameManagerStrings.SocketConnectionLost, serverHost, serverPort, ex == null ? string.Empty : ex.Message);
        LogState(msg);

        if (reconnecting || silenceExceptions) {
            isNeedAlert = false;
        }
        
        ThreadScheduler.CallInMainThread(gameManagerDelegate, "OnDisconnected", new object[] { this, ex, isNeedAlert });
        
        // remove all invocations that call DispatchMessage, as the socket has disconnected
        ThreadScheduler.RemoveInvocations(
            delegate(Invocation i){
                // Drops queued DispatchMessage calls for this manager so that no messages from the
                // lost connection are handled. The exception is a DialogMessage whose dialog slug
                // is the duplicate-login one, which is kept so it is still shown.
                return i.target == this && i.methodName == "DispatchMessage" && i.parameters.Length == 1 && 
                    (i.parameters[0].GetType() != typeof(DialogMessage) || ((DialogMessage)i.parameters[0]).Dialog.Slug != AlertDialogModule.DUPLICATE_LOGIN_SLUG);
            }
        );
    }

    public override bool IsConnected()
    {
        return connectionState == ConnectionState.Connected;
    }
    
    // ============================================================
    // I/O
    // ============================================================

    public override void Send(object msg)
    {
        if (Settings.needConnectToServer && !IsConnected()) {
            
            HNDebug.Log("[SocketGameManager] Sending message failed: Connection is dropped or disconnected by user! Msg: "+ (msg) +" Connection State: "+ (connectionState) );
            return;
        }

        // Frames the message: it is Thrift-encoded into a TPacket carrying the current session and
        // reserve ids, the packet is serialized, and its length is prefixed.
        TPacket packet = ThriftUtils.EncodeMessage(msg);
        packet.Session_id = sessionId;
        packet.Reserve_id = reserveId;
        
        byte[] buf = ThriftUtils.ThriftData(packet);
        int length = buf.Length;
        
        // BitConverter uses host byte order, so the bytes are reversed on big-endian hosts and the
        // prefix is always little-endian; for example, 300 becomes 2C 01 00 00.
        byte[] result = BitConverter.GetBytes(length);
        
        if ( ! BitConverter.IsLittleEndian ) {
            result = Misc.ReverseBytes(result);
        }
        
        byte[] all = Misc.CombineBytesArrays(result, buf);
        
        try {
            // Only BeginSend errors are caught here. Errors finishing the send surface in
            // OnSendCompleted, which also disconnects.
            socket.BeginSend(all, 0, all.Length, 0, OnSendCompleted, null);
        }
        catch (Exception ex) {
            string msg2 = string.Format(GameManagerStrings.SocketSendBeginFailed, msg, ex.Message);
            LogState(msg2);
            Disconnect(ex, true);
            return;
        }   
        
        if (logPackets) {
            LogState(string.Format(GameManagerStrings.SendPacketLog, all.Length, all));
        }
        else if (logPacketLengths) {
            LogState(string.Format(GameManagerStrings.SendPacketLenLog, all.Length));
        }
        if (logMessages) {
            LogState(string.Format(GameManagerStrings.SendMessageLog, msg));
        }
        
    }
    
    protected void OnSendCompleted(IAsyncResult result)
    {
        try {            
            lock (_lockOnMe) {                              
                if (socket != null) {                    
                    socket.EndSend(result);                    
                }
            }
        }
        catch (Exception ex) {
            string msg = string.Format(GameManagerStrings.SocketSendEndFailed, ex.Message);
            LogState(msg);
            Disconnect(ex, true);
        }       
    }
    
    /// <summary>
    /// Asks for exactly size bytes at offset in recvBuffer, tagged so OnReceiveCompleted can resume
    /// or move to the next phase. It does nothing when not connected, which also stops the loop
    /// after a Disconnect. A request that would run past the buffer end becomes an exception and a
    /// disconnect.
    /// </summary>
    protected void Receive(ASYNC_SOCKET_TAG tag, uint size, uint offset) 
    {
        if ( !IsConnected()) {
            return;
        }
        try { 
            if ((offset + size) > recvBuffer.Length) {
                string error = string.Format(GameManagerStrings.SocketRecvBufferNoEnoughSize, recvBuffer.Length, size);
                throw new RecvBufferNoEnoughSizeException(error);
            }
            lock (_lockOnMe) {                              
                socket.BeginReceive(recvBuffer, (int)offset, (int)size, SocketFlags.None, OnReceiveCompleted, new SocketDataInfo(tag, size, offset));
            }
        }
        catch (Exception ex) {
            string msg = string.Format(GameManagerStrings.SocketRecvFailed, tag, ex.Message);
            LogState(msg);
            Disconnect(ex, true);
        }
    }
    
    /// <summary>
    /// Drives the receive state machine. A short read re-requests the remaining bytes after those
    /// already received. A full KLENGTH read yields the content size. A full KCONTENT read is
    /// decoded and dispatched on the main thread, then followed by a new 4-byte length read.
    /// </summary>
    protected void OnReceiveCompleted(IAsyncResult result)
    {
        if ( !IsConnected()) {
            return;
        }
        uint recvSize = 0;
        uint nextReceiveSize = 0;
        ASYNC_SOCKET_TAG preTag = ASYNC_SOCKET_TAG.KLENGTH;
        ASYNC_SOCKET_TAG nextTag = ASYNC_SOCKET_TAG.KLENGTH;
        
        try {
            // EndReceive needs to be called in the try block, as it can fail after Disconnect
            SocketDataInfo info = (SocketDataInfo)result.AsyncState;
            preTag = info.tag; 
            uint preSize = info.length;
            uint offset = info.offset;
            lock (_lockOnMe) {                           
                recvSize = (uint)socket.EndReceive(result);
            }

            // After a zero-byte read, Disconnect has set the state to Disconnected, so the Receive
            // calls below return at their IsConnected check.
            if (recvSize == 0) {
                Disconnect(null, true);
            }
            
            // For example, a 100-byte content request that returns 60 bytes asks for the other 40
            // at offset 60.
            if (recvSize < preSize) {
                Receive(preTag, preSize - recvSize, offset + recvSize);
                return;
            }
            
            if (preTag == ASYNC_SOCKET_TAG.KLENGTH) {
                
                // The length is read from the first 4 bytes and reversed on big-endian hosts to
                // match the little-endian order Send writes.
                byte[] length = Misc.SubArray(recvBuffer, 0, 4);
                if (!BitConverter.IsLittleEndian ) {
                    length = Misc.ReverseBytes(length);
                }
                nextReceiveSize = BitConverter.ToUInt32(length, 0);
                
                if (nextReceiveSize > recvBuffer.Length) {
                    HNDebug.Log("We have received a big message length over recv buffer size, which is " + nextReceiveSize + "!!!");
                    Disconnect(null, true);
                    return;
                }
                nextTag = ASYNC_SOCKET_TAG.KCONTENT;
            }
            else if (preTag == ASYNC_SOCKET_TAG.KCONTENT) {
                // The packet is parsed from the start of recvBuffer. The session and reserve ids
                // it carries replace the stored ones and go out with later messages.
                TPacket packet = ThriftUtils.ObjectFromThriftData(typeof(TPacket), recvBuffer) as TPacket;
                sessionId = packet.Session_id;
                reserveId = packet.Reserve_id;
                if (logPackets) {
                    LogState(string.Format(GameManagerStrings.RecvPacketLog, offset + recvSize, Misc.SubArray(recvBuffer, 0, (int)(offset + recvSize))));
                }
                else if (logPacketLengths) {
                    LogState(string.Format(GameManagerStrings.RecvPacketLenLog, offset + recvSize));
                }
                // DecodeMessage returns null for unknown message ids, so such messages are skipped
                // while the loop carries on.
                object message = ThriftUtils.DecodeMessage(packet);
                                
                if (message != null) {
                    if (logMessages)
                    {
                        LogState(string.Format(GameManagerStrings.RecvMessageLog, message));
                    }
                    ThreadScheduler.CallInMainThread(this, "DispatchMessage", new object[] { message });
                }
                
                nextReceiveSize = 4;
                nextTag = ASYNC_SOCKET_TAG.KLENGTH;
            }
            else {
                LogState(string.Format(GameManagerStrings.SocketUnknownTag, preTag));
            }

            // A zero length prefix, or an unknown tag, closes the connection; the Receive that
            // follows then returns because the state is Disconnected.
            if (nextReceiveSize == 0) {
                Disconnect(null, true);
            }
            Receive(nextTag, nextReceiveSize, 0);

        }
        catch (System.Reflection.TargetInvocationException)
        {
            // A TargetInvocationException comes from the reflective Thrift Read in ThriftUtils
            // failing on a packet. That packet is dropped and reading restarts with a length
            // prefix instead of disconnecting.
            Receive(ASYNC_SOCKET_TAG.KLENGTH, 4, 0);
        }
        catch (Exception ex) {
            string msg = string.Format(GameManagerStrings.SocketRecvFailed, preTag, ex.Message);
            LogState(msg);            
            Disconnect(ex, true);
        }
    }
    
    /// <summary>
    /// Shuts down and closes the socket under the lock, logging rather than throwing any error. It
    /// always leaves socket null so the locked callbacks skip it.
    /// </summary>
    public void CloseSocket()
    {
        lock (_lockOnMe) {
            try {
                if (socket != null) {
                    socket.Shutdown(SocketShutdown.Both);
                    socket.Close();
                }
            }
            catch (Exception ex) {
                HNDebug.LogWarning("SocketGameManager.CloseSocket(): " + ex.GetType() + " " + ex.Message);    
            }
            
            socket = null;
        }
    }    
}

/// <summary>
/// Main-thread entry point, reached through the static instance set in Awake. It holds at most one
/// SocketGameManager at a time, created once a server is known and cleared by ConnectedFailed.
/// </summary>
public class SocketsManager : MonoBehaviour {
    public static SocketsManager instance;
    private SocketGameManager mCurSocket = null;
    public SocketGameManager curSocket
    {
        get {
            return mCurSocket;    
        }
        private set {
            mCurSocket = value;
        }
    }
    private ServerListManager serverListManager;

    private object socketLockObject = new object();
    /// <summary>
    /// Messages queued by SendAfterLogin until SendAllDelayedMessages is called.
    /// </summary>
    private ArrayList delayedMessagesUntilLogin;
    
    // List of message handler objects, where the first object having the right message handler 
    // will receive the message.
    public ArrayList messageHandlerChain { get; private set; }
    
    // MonoBehaviour
    public void Awake() 
    {
        //[[[loading
        LoadingProgress.SetProgress(110);
        //]]]loading
        instance = this;
        //[[[loading
        LoadingProgress.SetProgress(111);
        //]]]loading
        messageHandlerChain = new ArrayList();
        //[[[loading
        LoadingProgress.SetProgress(112);
        //]]]loading
        delayedMessagesUntilLogin = new ArrayList(3);
        //[[[loading
        LoadingProgress.SetProgress(113);
        //]]]loading
        RegisterLastMessageHandler(HNMessageHandler.instance);
        //[[[loading
        LoadingProgress.SetProgress(114);
        //]]]loading
        serverListManager = gameObject.AddComponent<ServerListManager>();
        //[[[loading
        LoadingProgress.SetProgress(115);
        //]]]loading
    }

    // Socket
    public void GetServerList()
    {
        //[[[loading
        LoadingProgress.SetProgress(150);
        //]]]loading
        serverListManager.GetNode();
        //[[[loading
        LoadingProgress.SetProgress(151);
        //]]]loading
        if (serverListManager.NeedFetchList()) {
            //[[[loading
            LoadingProgress.SetProgress(152);
            //]]]loading
            serverListManager.FetchList(GetServerListCallback);
            //[[[loading
            LoadingProgress.SetProgress(153);
            //]]]loading
        }
        else {
            //[[[loading
            LoadingProgress.SetProgress(154);
            //]]]loading
            GetServerListCallback(serverListManager.GetNode());
            //[[[loading
            LoadingProgress.SetProgress(155);
            //]]]loading
        }
    }
    
    /// <summary>
    /// Receives the chosen server, either directly or after a list fetch, and creates and connects
    /// a socket only if none exists; a null server changes nothing. The lock with the null check
    /// keeps two callbacks from both creating a socket.
    /// </summary>
    private void GetServerListCallback(Server server)
    {
        //[[[loading
        LoadingProgress.SetProgress(160);
        //]]]loading
        if (server == null) {
            return;
        }
        //[[[loading
        LoadingProgress.SetProgress(161);
        //]]]loading
        HNDebug.Log("=========== new server =========" + server.Addr);
        //[[[loading
        LoadingProgress.SetProgress(162);
        //]]]loading
        lock (socketLockObject) {
            if (curSocket == null) {
                //[[[loading
                LoadingProgress.SetProgress(163);
                //]]]loading
                curSocket = new SocketGameManager(server.Addr, AppController.instance);
                //[[[loading
                LoadingProgress.SetProgress(164);
                //]]]loading
                curSocket.Connect();
                //[[[loading
                LoadingProgress.SetProgress(165);
                //]]]loading
            }
        }
    }

    /// <summary>
    /// Forgets the current socket and removes its server from the list, so the next ConnectToServer
    /// goes through GetServerList and picks another broker or fetches a new list.
    /// </summary>
    public void ConnectedFailed()
    {
        //[[[loading
        LoadingProgress.SetProgress(1000);
        //]]]loading
        HNDebug.Log("========= ConnectedFailed ==========="  + curSocket);
        lock (socketLockObject) {
            curSocket = null;
            //[[[loading
            LoadingProgress.SetProgress(1001);
            //]]]loading
            serverListManager.RemoveNode();
            //[[[loading
            LoadingProgress.SetProgress(1002);
            //]]]loading
        }
    }
    
    // method could be called from non-ui thread
    public bool IsConnected()
    {
        return curSocket != null && curSocket.IsConnected();
    }

    // ============================================================
    // Connections
    // ============================================================
    public void ConnectToServer()
    {
        //[[[loading
        LoadingProgress.SetProgress(140);
        //]]]loading
        if (IsConnected()) {
            return;
        }
        //[[[loading
        LoadingProgress.SetProgress(141);
        //]]]loading
        if (curSocket == null) {
            //[[[loading
            LoadingProgress.SetProgress(142);
            //]]]loading
            GetServerList();
            //[[[loading
            LoadingProgress.SetProgress(143);
            //]]]loading
        }
        else {
            //[[[loading
            LoadingProgress.SetProgress(144);
            //]]]loading
            curSocket.Connect();
            //[[[loading
            LoadingProgress.SetProgress(145);
            //]]]loading
        }
    }
    
    public void DisconnectFromServer()
    {
        // Disconnects without an alert; does nothing when not connected.
        Disconnect(null,false);
    }
    
    public void Disconnect(Exception ex, bool isNeedAlert)
    {
        if (IsConnected()) {
            curSocket.Disconnect(ex,isNeedAlert);            
        }
    }
    
    /// <summary>
    /// Marks the reconnect before disconnecting, so the disconnect raises no alert and OnConnected
    /// is told it was a reconnect. With a socket still held, ConnectToServer reconnects the same
    /// SocketGameManager; otherwise it goes through the server list.
    /// </summary>
    public void ReconnectToServer()
    {
		SocketGameManager.reconnecting = true;
		
        DisconnectFromServer();
        ConnectToServer();        
    }
    
    public bool IsLoggedIn()
    {
        return IsConnected() &&  AppController.instance.IsLoggedIn();
    }
    
    // ============================================================
    // Methods - I/O
    // ============================================================
    
    public void Send(object msg)
    {
        // Unlike with SendAfterLogin, a message sent while disconnected is dropped, not queued.
        if (Settings.needConnectToServer && !IsConnected()) {
            HNDebug.Log("Sending message failed: Connection is dropped or disconnected by user");
            return;
        }
        HNDebug.Log("Sending message to server: " + msg.ToString());
        curSocket.Send(msg);
    }

    /// <summary>
    /// Messages sent before login are queued in order and sent later by SendAllDelayedMessages.
    /// </summary>
    public void SendAfterLogin(object msg)
    {
        if (IsLoggedIn ()) {
            Send (msg);
        }
        else {
            delayedMessagesUntilLogin.Add(msg);
        }
    }
    
    /// <summary>
    /// Each queued message goes through Send, so any sent while disconnected are lost; the queue is
    /// cleared either way.
    /// </summary>
    public void SendAllDelayedMessages()
    {
        foreach (object m in delayedMessagesUntilLogin) {
            HNDebug.Log("[SocketsManager SendAllDelayedMessages]: " + m.GetType());
            Send(m);
        }
        
        delayedMessagesUntilLogin.Clear ();
    }
    
    /// <summary>
    /// New handlers go to the front, so the most recently registered one is asked first; a handler
    /// already in the chain is not moved.
    /// </summary>
    public void RegisterMessageHandler(object handler)
    {
        if (messageHandlerChain.IndexOf(handler) == -1) {
            messageHandlerChain.Insert(0, handler);
        }
    }
    
    /// <summary>
    /// Appends after all others, which is where Awake puts HNMessageHandler; a handler already in
    /// the chain is ignored.
    /// </summary>
    public void RegisterLastMessageHandler(object handler) 
    {
        if (messageHandlerChain.IndexOf(handler) == -1) {
            messageHandlerChain.Add(handler);
        }
    }
    
    public void UnregisterMessageHandler(object handler)
    {
        messageHandlerChain.Remove(handler);
    }
    
}
