/*
 * Callback contract through which a socket game manager reports connection events and asks whether
 * the user is logged in.
 */
using System;

public interface GameManagerDelegate
{
	void OnConnected(BaseSocketGameManager server, bool isReconnect);

	void OnConnectedFailed(BaseSocketGameManager server, Exception ex);

	void OnDisconnected(BaseSocketGameManager server, Exception ex, bool needAlert);

	bool IsLoggedIn();
}
