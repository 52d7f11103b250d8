/*
 * Runs a debug account flow over sockets and the user service. It keeps the session id in
 * PlayerPrefs, creates anonymous or random email accounts, signs in over SSO, and shows the
 * resulting player in debugGuiPlayer. Each connection reaches OnConnected and ProceedSSO. There,
 * the flags isFinalizing, isResetting and isReplacingAccount choose between an ordinary sign-in,
 * an account replacement, or sending the pending DEBUGSetPlayerMessage. The FinalizeConnection
 * methods set those flags and the message before connecting, and OnDisconnected ends finalizing
 * when the expected final disconnect arrives.
 */
using System;
using System.Collections;
using UnityEngine;

public class DebugGuiSocketManager : MonoBehaviour, GameManagerDelegate
{
	public DebugGuiPlayer debugGuiPlayer;
	
	public bool isFinalizing;
	private bool isResetting;
	private bool isReplacingAccount;
	
	private string randomEmail;
	private string randomPass;
	private string newSessionId;
	private DEBUGSetPlayerMessage updatedPlayerMessage;
	
	public bool IsLoggedIn()
	{
		return false;
	}
	
	/* 
	 * INIT
	 */
	public void InitConnection()
	{
		AppController.instance.socketsManager.GetServerList();
		// Registers this object to receive the On...Message responses below.
		AppController.instance.socketsManager.RegisterMessageHandler(this);
		
		HNDebug.Log ("[Debug] Checking session");
		string sessionId = PlayerPrefs.GetString("ACCOUNT_SESSION_ID",string.Empty);
		// Without a stored session only a blank level 1 placeholder is shown; no sign-in is
		// attempted here.
		if(string.IsNullOrEmpty(sessionId)) // No stored Account Session
		{
			HNDebug.Log ("[Debug] No stored account session");
			HNPlayer defaultPlayer = new HNPlayer ();
			defaultPlayer.Name = string.Empty;
			defaultPlayer.Level = 1;
			debugGuiPlayer.Player = defaultPlayer;
			debugGuiPlayer.UpdateView();
			
		}
	}
	
	private void ConnectToServer()
	{
		SocketsManager.instance.ConnectToServer();
	}
	
	private void DisconnectFromServer()
	{
		SocketsManager.instance.DisconnectFromServer();
	}
	
	/*
	 * SSO Proceedure
	 */
	private void OnAnonymousSessionsCompleted(UserInfoResponse response)
	{
		// On failure nothing is stored and no connection is made.
		if(response.Status.status_code != HungryAppStatus.ErrorNone)
		{
			HNDebug.LogError ("[Debug] Anonymous session error: "+response.Status.message);
			return;
		}
		HNDebug.Log("[Debug] No need for full account");
		PlayerPrefs.SetString("ACCOUNT_SESSION_ID", response.Context.session_id);
		PlayerPrefs.Save();
		
		// Marks the session as anonymous; FinalizeConnection checks this to decide whether an
		// email must be linked.
		PlayerPrefs.SetInt("ACCOUNT_SESSION_IS_ANON", 1);
		PlayerPrefs.Save();
		
		ConnectToServer();		
	}
	
	
	private void CreateRandomAccount()
	{
		// The key is the Unix time plus a random 1 to 999 suffix. Its hash forms the email, and
		// the password is the email's first 20 characters.
		string newKey = Misc.UnixEpoch (DateTime.Now) + "-" + UnityEngine.Random.Range(1, 1000);
		randomEmail = "email-" + newKey.GetHashCode() + "@example.com";
		randomPass = randomEmail.Substring(0, 20);
	}
	
	/*
	 * HUSC Callbacks
	 */
	public void OnLinkCompleted(BaseResponse response)
	{
		if(response.Status.status_code == HungryAppStatus.ErrorNone)
		{
			// Linking debug gui random users isn't working if they have the ACCOUNT_SESSION_IS_ANON flag in plist, so remove it now
			PlayerPrefs.DeleteKey("ACCOUNT_SESSION_IS_ANON");
			PlayerPrefs.Save();
			
			HNDebug.Log("[Debug] LinkCompleted");
			// Logs in with the same generated credentials, and onLoginCompleted then sets up an
			// account replacement.
			HappyUserServiceController.instance.Login (randomEmail, randomPass,onLoginCompleted);
		}
		else
		{
			HNDebug.LogError ("[Debug] Linking random account error: "+ response.Status.message);
		}
	}
	
	public void onLoginCompleted(UserInfoResponse response)
	{
		if(response.Status.status_code == HungryAppStatus.ErrorNone)
		{
			// This is a login (the user already have an existing "real" account)
			isReplacingAccount = true;
			// The new session is held here until the server confirms the replacement. PlayerPrefs
			// still has the old one for ReplaceSSOAccount to send.
			newSessionId = response.Context.session_id;
			
			ConnectToServer();
		}
		else
		{
			HNDebug.LogError ("[Debug] Login error: "+response.Status.message);
		}
	}	
	
	public void onCreateAndLoginCompleted(UserInfoResponse response)
	{
		if(response.Status.status_code == HungryAppStatus.ErrorNone)
		{
			// A newly created account's session is stored directly, with no replacement step.
			PlayerPrefs.SetString("ACCOUNT_SESSION_ID", response.Context.session_id);
			PlayerPrefs.Save();
			
			ConnectToServer();
		}
		else
		{
			HNDebug.LogError ("[Debug] Login error: "+response.Status.message);
		}	
	}
	
	public void ReplaceSSOAccount()
	{
		ReplaceSSOAccountMessage msg = new ReplaceSSOAccountMessage();
		msg.Old_session_id = PlayerPrefs.GetString("ACCOUNT_SESSION_ID");
		msg.New_session_id = newSessionId;
		
		HNDebug.Log("[Debug] ReplaceSSOAccount: "+msg);
		SocketsManager.instance.Send(msg);
	}
	
	public bool OnReplaceSSOAccountResponseMessage(ReplaceSSOAccountResponseMessage msg)
	{
		// The result code is only logged; the new session is saved whatever it is.
		HNDebug.Log("[Debug] OnReplaceSSOAccountResponseMessage: "+ msg.Result_code);
		
		// Save new session ID
		PlayerPrefs.SetString("ACCOUNT_SESSION_ID", newSessionId);
		PlayerPrefs.Save();
		
		// While finalizing, the flag stays set for OnDisconnected to clear on the expected
		// disconnect.
		if(!isFinalizing)
			isReplacingAccount = false;
		
		// Disconnect from the previous SSO server
		DisconnectFromServer();
		
		ConnectToServer();
		
		return true;
	}
	
	/* 
	 * Delegates
	 */
	public void OnConnected(BaseSocketGameManager server, bool isReconnect)
	{
		// Every connection, including reconnects, continues the sign-in sequence.
		ProceedSSO();
	}
		
	public void ProceedSSO()
	{
		if(isReplacingAccount)
		{
			ReplaceSSOAccount();
		}
		else
		{
			HNDebug.Log("[Debug] ProceedSSO [" + isFinalizing + "|" + isResetting + "] Send SSO Sign in msg");
			string sessionId = PlayerPrefs.GetString("ACCOUNT_SESSION_ID",string.Empty);
			HNMessageHandler.instance.SendSSOSignInMessage(sessionId);
		}
	}
	
	public void OnConnectedFailed(BaseSocketGameManager server, Exception ex)
	{
		HNDebug.LogWarning("[Debug] OnConnectionFailed: "+(ex == null ? "Exception is null":ex.Message));
	}	
	
	public void OnDisconnected(BaseSocketGameManager server, Exception ex, bool needAlert)
	{
		SocketGameManager manager = server as SocketGameManager;
		manager.CloseSocket();
		
		// During finalizing, the first disconnect after a replacement only clears the replacement
		// flag. Any other disconnect ends finalizing and unregisters this handler, so later
		// responses no longer reach it.
		if(isFinalizing)
		{
			// Expected Disconnected after replacing account message
			if(isReplacingAccount)
			{
				isReplacingAccount = false;
				return;
			}
			else
			{
				isFinalizing = false;
				SocketsManager.instance.UnregisterMessageHandler(this);
			}
		}
		HNDebug.LogWarning("[Debug] OnDisconnected: "+(ex == null ? "Exception is null":ex.Message));
	}
	
	/* Socket MessageHandler */
	
	public bool OnGetServerSettingsResponseMessage(GetServerSettingsResponseMessage msg)
	{
		// Server settings are merged, and the SSO URL taken from them, only outside finalizing;
		// sign-in proceeds either way.
		if(isFinalizing == false)
		{
			HNDebug.Log("[Debug] === GetServerSettingsResponseMessage ===");
			// JSON keys overwrite matching configs one by one, and other keys are kept.
			Hashtable configs = MiniJSON.JsonDecode(msg.Server_settings) as Hashtable;
			foreach(DictionaryEntry entry in configs)
			{
				AppController.instance.serverConfigs[entry.Key] = entry.Value;
			}
			HappyUserServiceConnector.ServerUrlFormat = AppController.instance.GetStringConfig("ssoHttpUrl");
		}
		
		ProceedSSO();
		return true;
	}
	
	public bool OnSSOSignInResponseMessage(SSOSignInResponseMessage msg)
	{
		HNDebug.Log ("[Debug] OnSSOSignInResponseMessage "+ msg.Result_code);
		
		if(isFinalizing)
		{
			return HandleSSOForFinalize(msg);
		}
		else
		{
			switch (msg.Result_code)
			{
				case SIGN_IN_CODE.SUCCEED:
					// Yeah! SSO player found on server
					DisconnectFromServer();
					debugGuiPlayer.Player = new HNPlayer(msg.Get_my_info_resp.Player);
					debugGuiPlayer.UpdateView();
					break;
				// The server wants registration, so a random email is linked to the stored
				// anonymous session; OnLinkCompleted then logs in and replaces the account.
				case SIGN_IN_CODE.FAIL_REQUIRE_REGISTER:
					DisconnectFromServer();
					CreateRandomAccount ();
					HappyUserServiceController.instance.LinkEmailToAnonymousSession(randomEmail, randomPass, PlayerPrefs.GetString("ACCOUNT_SESSION_ID"), OnLinkCompleted);
					break;
				// A banned account is reset and a new connection started.
				case SIGN_IN_CODE.FAIL_BANNED:
					DisconnectFromServer();
					AccountUtils.ResetAccount(false);
					ConnectToServer();
					break;
				default:
					/*
					 * Implemented for server API: session / login / signUp
					 * Add username to HNPlayer as blank
					 */
					
					string sessionId = PlayerPrefs.GetString("ACCOUNT_SESSION_ID",string.Empty);
					HNMessageHandler.instance.SendSSOSignUpMessage(sessionId, string.Empty);
					break;
			}
			
			return true;
		}
	}
	
	private bool HandleSSOForFinalize(SSOSignInResponseMessage msg)
	{
		switch(msg.Result_code)
		{
		// Sends the pending debug player update, resends the tutorial step once it is at least
		// INTRO, then disconnects, which OnDisconnected treats as the end of finalizing.
		case SIGN_IN_CODE.SUCCEED:
			HNDebug.Log("[Debug Finalize] Update player "+ updatedPlayerMessage);
			SocketsManager.instance.Send(updatedPlayerMessage);
			if(TutorialUtils.CurrentFixedStep >= (int)TutorialUtils.TUTORIAL_FIXED_STEPS.INTRO)
			{
				HNMessageHandler.instance.SendSetHNUTutorialFixedStepMessage();
			}
			DisconnectFromServer();
			break;
		// Sign-up continues in OnSSOSignUpResponseMessage and the name change, whose handler sends
		// the same update while finalizing.
		case SIGN_IN_CODE.NEED_SSO_SIGNUP:
			string sessionId = PlayerPrefs.GetString("ACCOUNT_SESSION_ID",string.Empty);
			HNMessageHandler.instance.SendSSOSignUpMessage(sessionId, string.Empty);
			break;
		}
		
		// The reset runs whatever the result code was.
		if(isResetting)
		{
			HNDebug.Log("[Debug Finalize] Reset: ");
			AccountUtils.ResetAccount( true);
		}	
		
		return true;
	}
	
	public bool OnSSOSignUpResponseMessage(SSOSignUpResponseMessage msg)
	{
		HNDebug.Log ("[Debug] OnSSOSignUpResponseMessage "+ msg.Result_code);
		
		switch(msg.Result_code)
		{
		// Success continues with a random username; any other code drops the connection.
		case SIGN_UP_CODE.SUCCEED:
			SendSSOChangeNameMessage();
			break;
		default:
			DisconnectFromServer();
			break;
		}
		return true;
	}
	
	private void SendSSOChangeNameMessage()
	{
		SSOChangeNameMessage msg = new SSOChangeNameMessage();
		string newKey = Misc.UnixEpoch (DateTime.Now) + "-" + UnityEngine.Random.Range(1, 1000);
		// The username is "Player " plus the hash of a time-and-random key, built the same way as
		// CreateRandomAccount's email.
		msg.Username = "Player "+newKey.GetHashCode();
		msg.Is_female=false;
		SocketsManager.instance.Send(msg);
	}
	
	public bool OnSSOChangeNameResponseMessage(SSOChangeNameResponseMessage msg)
	{
		HNDebug.Log ("[Debug] OnSSOChangeNameResponseMessage "+ msg.Result_code);
		// While finalizing, the name change result is ignored and the pending update is sent just
		// as in HandleSSOForFinalize.
		if(isFinalizing)
		{
			HNDebug.Log("[Debug Finalize] Update player "+ updatedPlayerMessage);
			SocketsManager.instance.Send(updatedPlayerMessage);
			if(TutorialUtils.CurrentFixedStep >= (int)TutorialUtils.TUTORIAL_FIXED_STEPS.INTRO)
			{
				HNMessageHandler.instance.SendSetHNUTutorialFixedStepMessage();
			}
			DisconnectFromServer();
			return true;
		}
		switch(msg.Result_code)
		{
		// Other result codes leave the view unchanged and the connection open.
		case CHANGE_USERNAME_CODE.SUCCESS:
			DisconnectFromServer();
			debugGuiPlayer.Player = new HNPlayer(msg.Get_my_info_resp.Player);
			debugGuiPlayer.UpdateView();
			break;
		}		
		
		return true;
	}	
	
	public void FinalizeConnection(HNPlayer player, bool genderChanged, DEBUG_SET_ITEMS_CODE itemOption)
	{
		HNDebug.Log("[Debug Finalize] Player: "+player +", GC: "+genderChanged+", IT:"+itemOption);
		DEBUGSetPlayerMessage msg = new DEBUGSetPlayerMessage();
		msg.Username = player.Name;
		msg.Items = itemOption;
		msg.Dressing = player.Dressing;
		// Fields are copied only when set: Level and Bounty above 0, Wampum and Money above -1 (so
		// 0 is sent), and gender only if it changed.
		if(player.Level > 0)
		{
			msg.Level = player.Level;
		}
		if(player.Bounty > 0)
		{
			msg.Reward = player.Bounty;
		}
		if(player.Wampum > -1)
		{
			msg.Wampum = player.Wampum;
		}
		if(genderChanged)
		{
			msg.Is_female = player.Is_female;
		}
		if(player.Money > -1)
		{
			msg.Money = player.Money;
		}
		updatedPlayerMessage = msg;
		// Set before any connection starts, so every later callback takes the finalize path.
		isFinalizing = true;
		
		string sessionId = PlayerPrefs.GetString("ACCOUNT_SESSION_ID",string.Empty);
		if(string.IsNullOrEmpty(sessionId))
		{
			HNDebug.Log("[Debug Finalize] No Session");
			
			// With no session, an anonymous session is enough below the register level, and a
			// random email account is created at or above it. Both callbacks store the session and
			// then connect.
			if(updatedPlayerMessage.Level < Settings.minLevelToForcePlayerToRegister)
			{
				HNDebug.Log("[Debug Finalize] Getting anon session");
				HappyUserServiceController.instance.AnonymousSession(OnAnonymousSessionsCompleted);
			}
			else
			{
				HNDebug.Log("[Debug Finalize] Create and login random account");
				CreateRandomAccount();
				HappyUserServiceController.instance.CreateAccount(randomEmail, randomPass, onCreateAndLoginCompleted);
			}
		}
		else
		{
			
			// An anonymous session gets an email linked once the level reaches the register
			// threshold; otherwise the code just reconnects and signs in.
			if(updatedPlayerMessage.Level >= Settings.minLevelToForcePlayerToRegister && PlayerPrefs.GetInt("ACCOUNT_SESSION_IS_ANON") == 1)
			{
				// If player was anon, we must hook-up an account
				CreateRandomAccount();
				HappyUserServiceController.instance.LinkEmailToAnonymousSession(randomEmail, randomPass, PlayerPrefs.GetString("ACCOUNT_SESSION_ID"), OnLinkCompleted);
			}
			else
			{
				ConnectToServer();
			}
		}
	}
	
	public void FinalizeConnectionForReset()
	{
		HNDebug.Log("[Debug Finalize] Checking session");
		string sessionId = PlayerPrefs.GetString("ACCOUNT_SESSION_ID", string.Empty);
		
		// A reset needs an existing session; without one nothing is sent.
		if(string.IsNullOrEmpty(sessionId))
		{
			HNDebug.Log("[Debug Finalize] No stored session, exiting");
			return;
		}

		DEBUGSetPlayerMessage msg = new DEBUGSetPlayerMessage();
		// The message carries only the reset flag. It is sent once sign-in succeeds in
		// HandleSSOForFinalize, and ResetAccount(true) follows.
		msg.Reset_character = true;
		updatedPlayerMessage = msg;
		isFinalizing = true;
		isResetting = true;
		ConnectToServer();
	}
	
	public void FinalizeConnectionForTutorialSteps()
	{
		HNDebug.Log("[Debug Finalize] Checking session");
		string sessionId = PlayerPrefs.GetString("ACCOUNT_SESSION_ID", string.Empty);
		
		// Only a player without a session gets an anonymous session here, and no socket connection
		// is made.
		if(!string.IsNullOrEmpty(sessionId))
		{
			HNDebug.Log("[Debug Finalize] Has session, no need to change");
			return;
		}

		isFinalizing = true;
		HappyUserServiceController.instance.AnonymousSession(OnAnonymousSessionsCompletedForTutorialStep);
	}
	
	private void OnAnonymousSessionsCompletedForTutorialStep(UserInfoResponse response)
	{
		if(response.Status.status_code != HungryAppStatus.ErrorNone)
		{
			HNDebug.LogError ("[Debug] Anonymous session error: "+response.Status.message);
			// isFinalizing is cleared on failure as well as success, since no socket step follows.
			isFinalizing = false;
			return;
		}
		PlayerPrefs.SetString("ACCOUNT_SESSION_ID", response.Context.session_id);
		PlayerPrefs.SetInt("ACCOUNT_SESSION_IS_ANON", 1);
		PlayerPrefs.Save();
		
		isFinalizing = false;
	}
}
