/*
 * Base for a socket game connection. It keeps the server address parts, routes incoming messages
 * through the shared handler chain, and measures latency and server-clock offset with ping and
 * pong messages. Subclasses supply connecting, disconnecting, sending and the connection check.
 * The On...Message handlers answer pings, average pongs and record the reserve id, and the
 * averaged offset converts times between local and server clocks.
 */
using System;
using System.Collections;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading;
using System.Security.Cryptography.X509Certificates;

public abstract class BaseSocketGameManager
{
	public bool logPackets;
	public bool logPacketLengths;
	public bool logMessages = true;
	protected ConnectionState mConnectionState;
	protected GameManagerDelegate gameManagerDelegate;

	public string serverAddr;
	public string serverHost;
	public Int32 serverPort;
	public Int64 sessionId;
	public Int64 reserveId;
	protected ArrayList _pings;
	protected static int PingsLogCount = 10;

	public double serverTimeOffset;
	public double avgLatency;
	protected int _serverTimeOffsetEstimatedPings;
	protected static int ServerTimeOffsetSyncTimes = 5;

	public BaseSocketGameManager (string addr, GameManagerDelegate aDelegate)
	{
		// addr must be "host:port": a missing port makes the index throw, and a non-numeric port
		// makes Convert throw.
		string[] hostAndPort = addr.Split (new char[]{':'});
		this.serverAddr = addr;
		this.serverHost = hostAndPort[0];
		this.serverPort = Convert.ToInt32(hostAndPort[1]);
		// The constructor registers the instance as a message handler, so OnDestroy must be called
		// to unregister it.
		SocketsManager.instance.RegisterLastMessageHandler (this);
		_pings = new ArrayList (PingsLogCount);
		this.gameManagerDelegate = aDelegate;
		this.connectionState = ConnectionState.Disconnected;
	}

	public void OnDestroy ()
	{
		SocketsManager.instance.UnregisterMessageHandler (this);
	}

	protected ConnectionState connectionState {
		get { 
				return mConnectionState;
		}
		set {
				mConnectionState = value;
		}
	}

	public abstract void Connect ();

	public abstract void Disconnect (Exception ex, bool isNeedAlert);

	public abstract bool IsConnected ();

	public abstract void Send (object msg);

	public void Ping ()
	{
		PingWithFlag (PING_FLAG.SYNC_TIME);
	}

	public void PingWithFlag (PING_FLAG flag)
	{
		PingMessage msg = new PingMessage ();
		msg.Flag = flag;
		msg.Ping_time = Misc.UnixEpoch (DateTime.Now);
		this.Send (msg);
	}

	private void _checkFlag (PingMessage msg)
	{
	}

	private void _checkAssets (PingMessage msg)
	{
	}

	public void RequestServerTimeOffset ()
	{
		// Starts a series of ServerTimeOffsetSyncTimes (5) SYNC_TIME pings. Each SYNC_TIME pong
		// decrements the count and sends the next ping until the count reaches zero.
		this._serverTimeOffsetEstimatedPings = ServerTimeOffsetSyncTimes;
		this.PingWithFlag (PING_FLAG.SYNC_TIME);
	}

	public DateTime ConvertToServerTime (DateTime localDateTime)
	{
		// A positive offset means the server clock is ahead, e.g. offset 2.5 turns local 10:00:00
		// into server 10:00:02.5.
		return localDateTime.AddSeconds (this.serverTimeOffset);
	}

	public double ConvertToServerTime (double localTimeIntervalSince1970)
	{
		return Misc.UnixEpoch (ConvertToServerTime (Misc.EpochToUniversalTime (localTimeIntervalSince1970)));
	}

	public DateTime ConvertToLocalTime (DateTime serverDateTime)
	{
		return serverDateTime.AddSeconds (-1 * this.serverTimeOffset);
	}

	public double ConvertToLocalTime (double serverTimeIntervalSince1970)
	{
		return Misc.UnixEpoch (ConvertToLocalTime (Misc.EpochToUniversalTime (serverTimeIntervalSince1970)));
	}


	public bool DispatchMessage (object msg)
	{
		// Handlers are tried in chain order, and the first that reports handling the message ends
		// the search. A copy: a handler may join or leave the chain (a scene opening, a level unloading) meanwhile.
		foreach (object handler in SocketsManager.instance.messageHandlerChain.ToArray()) {
			if (MessageHandler.Dispatch (msg, handler, this))
				return true;
		}

		string errorMsg = string.Format (GameManagerStrings.NoMessageHandlerFound, msg.GetType ().ToString ());

		LogState (errorMsg);
		return false;
	}


	public bool OnPingMessage (PingMessage msg)
	{
		// Check pings get no reply. Every other flag is answered with a pong that echoes the ping
		// time and adds the local reply time.
		if (msg.Flag == PING_FLAG.CHECK_EXEC) {
			// do nothing
		} else if (msg.Flag == PING_FLAG.CHECK_ASSETS) {
			// do nothing
		} else if (msg.Flag == PING_FLAG.CHECK_HACK_MOD) {
			// do nothing
		} else {
			PongMessage pong = new PongMessage ();
			pong.Flag = msg.Flag;
			pong.Ping_time = msg.Ping_time;
			pong.Pong_time = Misc.UnixEpoch (DateTime.Now);
			this.Send (pong);
		}
		return true;
	}

	public bool OnPongMessage (PongMessage msg)
	{
		if (msg.Flag == PING_FLAG.DISABLE_REVERT_HACK) {
			return true;
		}

		DateTime now = DateTime.UtcNow;
		DateTime pingTime = Misc.EpochToUniversalTime (msg.Ping_time);
		DateTime pongTime = Misc.EpochToUniversalTime (msg.Pong_time);

		// The round trip is measured from the echoed ping time, and the offset assumes the reply
		// took half of it. E.g. ping at 100.0, pong stamped 105.2 and received at 100.4 give
		// latency 0.4 and offset 105.2 - 100.0 - 0.2 = 5.0 seconds.
		double latency = (now - pingTime).TotalSeconds;
		double serverTimeOffset = msg.Pong_time - msg.Ping_time - latency / 2;

		ArrayList log = new ArrayList () {pingTime, pongTime, latency, serverTimeOffset};

		this._pings.Add (log);
		// Only the last PingsLogCount (10) samples are kept, and the oldest is dropped first.
		if (this._pings.Count > PingsLogCount) {
			this._pings.RemoveAt (0);
		}

		double totalLatency = 0;
		foreach (ArrayList pingLog in this._pings) {
			totalLatency += (double)pingLog [2];
		}
		this.avgLatency = totalLatency / this._pings.Count;
		LogState (string.Format (GameManagerStrings.PongLogServerTimeOffset, latency * 1000, serverTimeOffset * 1000, avgLatency * 1000));

		if (msg.Flag == PING_FLAG.SYNC_TIME) {
			double totalServerTimeOffset = 0;
			foreach (ArrayList pingLog in this._pings) {
				totalServerTimeOffset += (double)pingLog [3];
			}
			// The offset averages every kept sample, so pongs with other flags also count toward
			// it.
			this.serverTimeOffset = totalServerTimeOffset / this._pings.Count;

			/* keep pinging until enough samples are averaged */
			this._serverTimeOffsetEstimatedPings--;
			if (this._serverTimeOffsetEstimatedPings > 0) {
				this.PingWithFlag (PING_FLAG.SYNC_TIME);
			} else {
				LogState (string.Format (GameManagerStrings.PongLogServerTimeOffset2, this.serverTimeOffset * 1000));
			}
		}
		return true;
	}

#pragma warning disable 0219, 0168
	public bool OnSetReserveIdMessage (SetReserveIdMessage msg)
	{
		reserveId = msg.Reserve_id;
		return true;
	}
#pragma warning restore

	public bool OnNoopMessage (NoopMessage msg)
	{
		return true;
	}

	protected void LogState (String msg)
	{
		if (!this.logMessages)
			return;
		
		msg = string.Format (GameManagerStrings.LogPrefix, Thread.CurrentThread.ManagedThreadId, msg);
	}
}
