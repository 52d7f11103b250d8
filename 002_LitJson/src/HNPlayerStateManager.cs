/*
 * Tracks the local player's presence and reports each change to the server through SocketsManager.
 * Callers bracket busy work with MarkBusy and UnmarkBusy, which keep a counter. Pausing the app
 * and setting ForceBusy also push AWAY, and FREE is sent only when nothing holds the player busy.
 * playerState caches the last state sent, so repeat sends are skipped.
 */
using System;
using UnityEngine;

public enum PRESENCE_STATE
{
	NONE = 0,
	FREE = 1,
	AWAY = 2,
	IN_BATTLE = 3,
	EXPIRED = 4,
};
public class HNPlayerStateManager
{
	/// <summary>
	/// Starts as NONE (0). SetPlayerBusy and SetPlayerFree compare against it before sending.
	/// </summary>
	public static PRESENCE_STATE playerState = 0;
	
	private static bool forceBusy;
	public static bool ForceBusy {
		get { return forceBusy; }
		set 
		{ 
			// Turning ForceBusy off sends nothing. FREE follows only from a later SetPlayerFree or
			// unpause.
			if (forceBusy == value) return;
			forceBusy = value; 
			if (forceBusy)  SetPlayerBusy();
		}
	}
	
	private class DAMNPLAYERSTATEException : Exception
	{
		public DAMNPLAYERSTATEException ()
		{
		}
	}

	private static int busyStateCounter;
	
	private static bool appPaused;
	public static bool AppPaused
	{
		get { return appPaused; }
		set 
		{ 
			appPaused = value; 
			if (appPaused)
			{
				SetPlayerBusy();
			}
			else
			{
				// Unpausing sends FREE only if ForceBusy is off and no MarkBusy call is still
				// outstanding.
				if (!forceBusy && busyStateCounter <= 0) SetPlayerFree();
			}
		}
	}
	
	public static void SetPlayerForceBusy()
	{
	}
	
	public static int MarkBusy()
	{
		// While paused, the counter is frozen and nothing is sent.
		if (appPaused) return busyStateCounter;
		SetPlayerBusy();
		busyStateCounter++;
		HNDebug.Log("=== MarkBusy: " + busyStateCounter + " ===");
		return busyStateCounter;
	}

	public static int UnmarkBusy()
	{
		if (appPaused) return busyStateCounter;
		// UnmarkBusy never sends FREE itself. The counter is clamped at zero, so extra calls leave
		// it at 0.
		busyStateCounter--;
		if (busyStateCounter < 0)
		{
			busyStateCounter = 0;
		}
		HNDebug.Log("=== UnMarkBusy: " + busyStateCounter + " ===");
		return busyStateCounter;
	}
	
	public static void SetPlayerFree()
	{
		// The counter resets even when ForceBusy blocks the send.
		busyStateCounter = 0;
		if (forceBusy || playerState == PRESENCE_STATE.FREE) return;
		SendPlayerState(PRESENCE_STATE.FREE);
	}
	
	public static void SetPlayerBusy()
	{
		if (playerState == PRESENCE_STATE.AWAY) return;
		SendPlayerState(PRESENCE_STATE.AWAY);
	}
	
	public static bool ShouldBusy()
	{
		return busyStateCounter > 0;
	}
	
	public static void UpdatePlayerStateAfterReconnect()
	{
		// Sends regardless of playerState. It picks AWAY only while the busy counter is above
		// zero; pause and ForceBusy are not consulted.
		if (ShouldBusy()) SendPlayerState(PRESENCE_STATE.AWAY); 
		else SendPlayerState(PRESENCE_STATE.FREE);
	}
	
	public static void SendPlayerState(PRESENCE_STATE state)
	{
		HNDebug.Log("=== SetPlayerState: " + state + " ===");
	    playerState = state;
		SetPlayerStateMessage message = new SetPlayerStateMessage();
		message.State = (int)playerState;
		SocketsManager.instance.Send(message);
	}
}
