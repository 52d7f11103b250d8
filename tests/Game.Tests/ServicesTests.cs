using System.Collections;
using System.Linq;
using GameServerStandIn;
using Xunit;

// The game's services: the connection (network lost and found, pause and resume), server dialogs, notifications,
// help, the debug screen and the background services.
public class ServicesTests
{
	[Fact]
	public void RetryAfterTheNetworkCameBackSignsInAgainAndAShortPauseResumes()
	{
		using (World world = World.Veteran())
		{
			world.Play("network off", "until Server unavailable", "wait 15", "network on", "tap Button_Retry now",
				"until AppController.OnConnected is called.  True", "until loading level SaloonScene", "wait 10");
			Assert.Equal("SaloonScene", world.Static("AppController", "instance").currentLevel);
			Assert.True((bool)world.Static("SocketsManager", "instance").IsConnected());
			world.Play("pause", "wait 30", "resume", "wait 5");
			Assert.Equal("SaloonScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			Assert.True((bool)world.Static("HNPlayerStateManager", "ForceBusy"));
		}
	}

	[Fact]
	public void SettingsKeepTheSoundAndSwitchAPushSettingOffOnTheServer()
	{
		using (World world = World.Veteran())
		{
			world.Play("tap male", "wait 30", "tap ChangeSettings", "wait 20", "tap soundEffectsCheckbox", "wait 5",
				"tap PushNotifications", "wait 30");
			Assert.Equal(0f, (float)world.Static("UserContext", "instance").soundEffectsSetting);
			Assert.Equal("NotiSettingsScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			world.Play("tap checkbox", "wait 10");
			Assert.Equal(APNS_TYPE.APN_FRIEND_REQUEST, world.Server.Accounts.Players().Single().PushOff.Single());
		}
	}

	[Fact]
	public void TheFaqOpensTheHelpPageAndBackReturnsToTheSaloon()
	{
		using (World world = World.Veteran())
		{
			world.Play("tap male", "wait 30", "tap ChangeSettings", "wait 20", "tap FAQ", "wait 30");
			Assert.Equal("InstructionsScene", world.Static("AppController", "instance").currentLevel);
			world.Play("back", "until loading level SaloonScene", "wait 10");
			Assert.Equal("SaloonScene", world.Static("AppController", "instance").currentLevel);
		}
	}

	[Fact]
	public void APushInTheSaloonShowsItsAlertUntilTapped()
	{
		using (World world = World.Veteran())
		{
			world.Play("push {\"type\":11,\"title\":\"Robbed\",\"aps\":{\"alert\":\"Black Bart stole $50 from you.\"}}", "wait 15");
			Assert.True((bool)world.Static("AlertDialogModule", "CurrentAlerting"));
			world.Play("tap Button_OK", "wait 15");
			Assert.False((bool)world.Static("AlertDialogModule", "Alerting"));
			Assert.Equal("SaloonScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
		}
	}

	[Fact]
	public void PresenceGoesAwayInTheBackgroundAndFreeBackInTheSaloon()
	{
		using (World world = World.Veteran())
		{
			PlayerRecord me = world.Server.Accounts.Players().Single();
			world.Play("pause", "wait 5");
			Assert.Equal(PLAYER_STATE.AWAY, me.Player.State);
			world.Play("resume", "wait 30");
			Assert.Equal(PLAYER_STATE.AWAY, me.Player.State);
			world.Play("until SetPlayerState: FREE", "wait 5");
			Assert.Equal(PLAYER_STATE.FREE, me.Player.State);
		}
	}

	[Fact]
	public void TheServersNoticeShowsInTheSaloonAndItsButtonOpensTheUrl()
	{
		using (World world = World.Veteran(r => r.Player.Level = 10))
		{
			Assert.True((bool)world.Static("AlertDialogModule", "CurrentAlerting"));
			Assert.Equal("notice-new-town", world.Static("AlertDialogModule", "CurrentDialog").slug);
			world.Play("tap Button_Read", "wait 5");
			Assert.Equal("read", world.Server.Accounts.Players().Single().Notices["notice-new-town"]);
		}
	}

	// Out of energy for the first time, the server's free refill opens the exhausted screen; getting juiced shows the
	// comic, tapped through to its end, and the game goes back to the opponent's page.
	[Fact]
	public void TheFirstTimeOutOfEnergyShowsTheComicToItsEnd()
	{
		using (World world = World.Veteran(r => { r.Player.Level = 2; r.Player.Energy = 0; }))
		{
			world.Play("tap female", "wait 20", "tap StealGold", "wait 60", "tap GetJuiced", "wait 30");
			Assert.Contains("\"Exhausted!\"", world.Screen);
			world.Play("tap Next", "wait 10");
			Assert.Equal("OpponentDetailScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			Assert.True(world.Server.Accounts.Players().Single().Notices.ContainsKey("free-energy-refill"));
		}
	}

	// At the start GCM registers (the notification plug-in gives its registration id) and the game sends it to the server
	// once signed in (PNRegister), which keeps it.
	[Fact]
	public void GcmRegistrationReachesTheServer()
	{
		using (World world = World.Veteran())
		{
			Assert.StartsWith("gcm-", world.Server.Accounts.Players().Single().PushId);
		}
	}

	// The debug screen, played as the editor plays its level: its player panel signs the device's player in on its own,
	// and Start goes on to the game (LoadingScene, then the saloon).
	[Fact]
	public void TheDebugScreenSignsInAndStartGoesToTheGame()
	{
		string folder;
		using (World veteran = World.Veteran())
			folder = veteran.Folder;
		using (World world = new World(folder, "start DebugScene", "until OnSSOSignInResponseMessage SUCCEED", "wait 5"))
		{
			world.Play("tap Start", "until loading level SaloonScene", "wait 5");
			Assert.False((bool)world.Static("Settings", "debugGui"));
			Assert.Equal("SaloonScene", world.Static("AppController", "instance").currentLevel);
		}
	}

	// Analytics logs made without a connection are kept and go out in one LogMessage once the game is connected again.
	[Fact]
	public void LogsMadeOfflineAreSentTogetherOnceReconnected()
	{
		using (World world = World.Veteran())
		{
			world.Play("network off", "until Server unavailable", "pause", "wait 5", "resume", "wait 5");
			int kept = world.Static("LogSystem", "activityLogs").Count;
			Assert.True(kept >= 2, "kept " + kept);
			world.Play("network on", "tap Button_Retry now", "until Send packed logs", "wait 5");
			Assert.Equal(0, (int)world.Static("LogSystem", "activityLogs").Count);
		}
	}

	// A push's type decides the level and the page it navigates to (NotificationHandler.ExtractNavigationParameters), the
	// type coming as a number or a string; without a type there is nowhere to go.
	[Fact]
	public void PushDataNavigatesByItsType()
	{
		APNS_TYPE type;
		string level, page;
		NotificationHandler.ExtractNavigationParameters(new Hashtable { { "type", 9.0 } }, out type, out level, out page);
		Assert.Equal(("StoreScene", "gun-shop"), (level, page));
		NotificationHandler.ExtractNavigationParameters(new Hashtable { { "type", "11" } }, out type, out level, out page);
		Assert.Equal((APNS_TYPE.BE_STOLEN_MONEY, "SaloonScene", "journal"), (type, level, page));
		NotificationHandler.ExtractNavigationParameters(new Hashtable { { "type", 12 } }, out type, out level, out page);
		Assert.Equal(("SaloonScene", "telegramCompose"), (level, page));
		NotificationHandler.ExtractNavigationParameters(new Hashtable { { "type", 18 } }, out type, out level, out page);
		Assert.Equal(("SaloonScene", ""), (level, page));
		NotificationHandler.ExtractNavigationParameters(new Hashtable(), out type, out level, out page);
		Assert.Equal((APNS_TYPE.INVALID, null, null), (type, level, page));
	}

	// A server dialog that need not show now waits while the player is not signed in; the delayed ones come out in their
	// order once the game pops them up, and the same dialog is queued once.
	[Fact]
	public void ServerDialogsWaitUntilTheyArePoppedUp()
	{
		TDialog first = new TDialog { Slug = "notice", Title = "News", Desc = "First", Yes_btn = "OK" };
		AlertDialogModule.Alert(first);
		AlertDialogModule.Alert(new TDialog { Slug = "notice", Title = "News", Desc = "First", Yes_btn = "OK" });
		AlertDialogModule.Alert(new TDialog { Slug = "notice", Title = "News", Desc = "Second", Yes_btn = "OK" });
		Assert.False(AlertDialogModule.Alerting);
		AlertDialogModule.PopupDelayedDialogs();
		Assert.True(AlertDialogModule.Alerting);
		Assert.Equal("First", AlertDialogModule.GetNext().message);
		AlertDialogModule.RemoveData();
		Assert.Equal("Second", AlertDialogModule.GetNext().message);
		AlertDialogModule.RemoveData();
		Assert.False(AlertDialogModule.Alerting);
	}
}
