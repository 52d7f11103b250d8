using System;
using System.Collections;
using System.IO;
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

	// The back key reaches each screen's own back handler: the settings and the profile pop off; the store goes from a
	// page to its index, then back to the saloon.
	[Fact]
	public void TheBackKeyLeavesEachScreenByItsOwnHandler()
	{
		using (World world = World.Veteran())
		{
			world.Play("tap male", "wait 30", "tap ChangeSettings", "wait 20", "back", "wait 20");
			Assert.Equal("MyDetailScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			world.Play("back", "wait 20");
			Assert.Equal("SaloonScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			world.Play("tap gun-shop", "until loading level StoreScene", "wait 60", "back", "wait 10");
			Assert.Equal("StoreScene", world.Static("AppController", "instance").currentLevel);
			world.Play("back", "until loading level SaloonScene", "wait 10");
			Assert.Equal("SaloonScene", world.Static("AppController", "instance").currentLevel);
		}
	}

	[Fact]
	public void SettingsKeepTheSoundAndVibrationAndSwitchAPushSettingOffOnTheServer()
	{
		using (World world = World.Veteran())
		{
			world.Play("tap male", "wait 30", "tap ChangeSettings", "wait 20", "tap soundEffectsCheckbox", "wait 5",
				"tap vibrationCheckbox", "wait 5", "tap PushNotifications", "wait 30");
			Assert.Equal(0f, (float)world.Static("UserContext", "instance").soundEffectsSetting);
			Assert.False((bool)world.Static("HNPlayerPrefsManager", "VibrationEnabled"));
			Assert.Equal("NotiSettingsScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			world.Play("tap checkbox", "wait 10");
			Assert.Equal(APNS_TYPE.APN_FRIEND_REQUEST, world.Server.Accounts.Players().Single().PushOff.Single());
		}
	}

	// The aiming settings keep a flip in PlayerPrefs; credits open and close; Arabic, confirmed, signs in again in Arabic;
	// the account button opens the account screen for a player without a name account.
	[Fact]
	public void SettingsKeepTheAimingAndLanguageAndOpenCreditsAndTheAccount()
	{
		using (World world = World.Veteran())
		{
			world.Play("tap male", "wait 30", "tap ChangeSettings", "wait 20", "tap GunAimingControls", "wait 30",
				"tap flipHorCheckbox", "back", "wait 20", "tap Credits", "wait 30");
			Assert.Equal("CreditsScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			world.Play("back", "wait 20", "tap arabicCheckbox", "wait 20", "tap Button_Yes", "until loading level SaloonScene", "wait 30");
			Assert.Equal(0, (int)world.Static("UserContext", "instance").flipHorizontalControlSetting);
			Assert.Equal("Arabic", world.Static("HNLocalizationUtils", "currentLanguage"));
			Assert.Equal("Arabic", world.Static("Localization", "instance").currentLanguage);
			world.Play("tap male", "wait 30", "tap ChangeSettings", "wait 20", "tap Account", "until loading level AccountManageScene", "wait 30");
			Assert.Equal((int)AccountUtils.SITUATION.NO_NAME_ACCOUNT_ACCESS, (int)world.Static("AccountManageScene", "situation"));
			Assert.Equal("SSOLoginSelectScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
		}
	}

	[Fact]
	public void TheFaqOpensTheHelpPageWhoseLinksReachTheGameAndBackReturnsToTheSaloon()
	{
		using (World world = World.Veteran())
		{
			world.Play("tap male", "wait 30", "tap ChangeSettings", "wait 20", "tap FAQ", "wait 30");
			Assert.Equal("InstructionsScene", world.Static("AppController", "instance").currentLevel);
			// The single-sign-on link asks the server for a token and opens the browser with it.
			world.Play("tap Support site", "until ?sso=1&sso_token_id=", "tap Mail support", "until Application.OpenURL: mailto:",
				"tap Back", "until loading level SaloonScene", "wait 10");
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

	// A notice's redirect link carries a push's navigation parameters (type 11, money stolen): its button goes where that push
	// would, through AppController.DoNavigate and the saloon's OnNavigation, to the journal.
	[Fact]
	public void ANoticesLinkNavigatesAsItsPushWould()
	{
		using (World world = World.Veteran(r => r.Player.Level = 20))
		{
			world.Play("tap Button_Later", "wait 20", "tap Button_Journal", "wait 40");
			Assert.Equal("JournalScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			Assert.Equal("journal", world.Server.Accounts.Players().Single().Notices["notice-journal"]);
		}
	}

	// Out of energy for the first time, the server's free refill opens the exhausted screen; getting juiced shows the
	// comic, tapped through to its end, and the game goes back to the opponent's page.
	[Fact]
	public void TheFirstTimeOutOfEnergyShowsTheComicToItsEnd()
	{
		using (World world = World.Veteran(r => { r.Player.Level = 2; r.Player.Energy = 0; r.EnergySince = DateTime.UtcNow; }))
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

	// A gun bought for its hours: the server has the device schedule a local notification of its end (GUN_EXPIRE), which
	// reaches the notification plug-in and is kept by its type.
	[Fact]
	public void AGunBoughtForItsHoursSchedulesItsEndOnTheDevice()
	{
		using (World world = World.Veteran(r => r.Player.Money = 1000))
		{
			world.Play("tap Store", "until Resource 'before_store'", "wait 20", "tap Index_gun-shop", "wait 20",
				"tap Item-rusty-shotgun", "wait 10", "tap BuyBtn", "until Item bought = rusty-shotgun", "wait 5");
			Assert.True((bool)world.Static("NotificationHandler", "localNotifications").ContainsKey(LocalNotificationType.GUN_EXPIRE));
		}
	}

	// A theft from a profile costs one energy: the server has the device schedule a local notification of the energy
	// full again (ENERGY_FULL); the refill bought before that fills it, and the server calls the notification off.
	[Fact]
	public void SpentEnergyIsScheduledFullAndARefillCallsThatOff()
	{
		using (World world = World.Veteran(r => { r.Player.Level = 3; r.Player.Wampum = 5; }))
		{
			world.Play("tap female", "wait 20", "tap StealGold", "wait 20");
			Assert.True((bool)world.Static("NotificationHandler", "localNotifications").ContainsKey(LocalNotificationType.ENERGY_FULL));
			// The client learns its energy from the saloon's next poll of the players.
			world.Play("tap Button_OK", "until Sending message to server: ListPlayersMessage", "wait 5", "tap Back", "wait 30",
				"tap Energy", "wait 120", "tap BuyBtn", "until Item bought = energy_refill", "wait 10");
			Assert.False((bool)world.Static("NotificationHandler", "localNotifications").ContainsKey(LocalNotificationType.ENERGY_FULL));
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

	// The debug screen's player panel edits the player through its popup (name, level, money); Start sends them
	// (DEBUGSetPlayer), the server keeps them and the game signs in with them.
	[Fact]
	public void TheDebugScreensEditsReachThePlayer()
	{
		string folder;
		using (World veteran = World.Veteran())
			folder = veteran.Folder;
		using (World world = new World(folder, "start DebugScene", "until OnSSOSignInResponseMessage SUCCEED", "wait 5"))
		{
			world.Play("tap PlayerName", "wait 40", "type popupInput Joe", "tap ConfirmPopup", "wait 40",
				"tap Level", "wait 40", "type popupInput 3", "tap ConfirmPopup", "wait 40",
				"tap Gold", "wait 40", "type popupInput 777", "tap ConfirmPopup", "wait 40",
				"tap Start", "until loading level SaloonScene", "wait 5");
			TPlayer me = world.Server.Accounts.Players().Single().Player;
			Assert.Equal(("Joe", 3, 777), (me.Name, me.Level, me.Money));
			Assert.Equal(777, (int)world.Static("UserContext", "instance").me.Money);
		}
	}

	// On a device with no session, Start asks the account service for an anonymous session at the address of the server's
	// settings, which the panel's own handler takes; the panel signs it up with the edits, and the game signs in with them.
	[Fact]
	public void TheDebugScreenGetsADeviceWithNoSessionItsSession()
	{
		using (World world = new World(null, "start DebugScene", "until OnSSOSignUpResponseMessage", "wait 5"))
		{
			world.Play("tap PlayerName", "wait 40", "type popupInput Ann", "tap ConfirmPopup", "wait 40",
				"tap Level", "wait 40", "type popupInput 4", "tap ConfirmPopup", "wait 40", "tap Start", "until loading level SaloonScene", "wait 5");
			PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.True(world.Server.Accounts.Anonymous(me));
			Assert.Equal(("Ann", 4), (me.Player.Name, me.Player.Level));
			Assert.Equal("Ann", (string)world.Static("UserContext", "instance").me.Name);
		}
	}

	// A player in the tutorial set to level 2 is past it (the level popup chooses so): the step goes to the server with the
	// edits, while the panel is connected, and not at Start, when it is not.
	[Fact]
	public void TheDebugScreensLevel2PlayerIsPastTheTutorial()
	{
		string folder;
		using (World first = new World(null, World.NewPlayer))
			folder = first.Folder;
		using (World world = new World(folder, "start DebugScene", "until OnSSOSignInResponseMessage SUCCEED", "wait 5"))
		{
			world.Play("tap Level", "wait 40", "type popupInput 2", "tap ConfirmPopup", "wait 40", "tap Start", "until loading level SaloonScene");
			Assert.Equal(TutorialUtils.TUTORIAL_FIXED_STEPS.END, Enum.Parse<TutorialUtils.TUTORIAL_FIXED_STEPS>(world.Server.Accounts.Players().Single().TutorialStep));
		}
	}

	// Once the device has a position, the game's location service sends it (Location) and the server keeps it.
	[Fact]
	public void TheDevicesPositionReachesTheServer()
	{
		using (World world = World.Veteran())
		{
			world.Play("location 48.85 2.35", "until SendLocationMessage", "wait 5");
			PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Equal((48.85, 2.35), (Math.Round(me.Lat, 2), Math.Round(me.Lon, 2)));
		}
	}

	// A crash report kept from the last run (as CrashManager saves one in the crash plug-in's files) makes the game ask at
	// its start; sending it drops the report and the game goes on to the saloon.
	[Fact]
	public void ACrashReportFromTheLastRunIsOfferedAtTheStart()
	{
		string folder;
		using (World veteran = World.Veteran())
			folder = veteran.Folder;
		string report = Path.Combine(folder, "files", "last.stacktrace");
		File.WriteAllText(report, "NullReferenceException");
		using (World world = new World(folder, "until Sorry about that", "wait 20"))
		{
			Assert.True((bool)world.Static("CrashManager", "stopGame"));
			world.Play("tap Button_Send report", "until loading level SaloonScene", "wait 5");
			Assert.False(File.Exists(report));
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

	// The settings a player changes are kept in the player's preferences and read back by the next game's UserContext;
	// without any, the flips are off (1), the sounds on and vibration on.
	[Fact]
	public void SettingsAreKeptForTheNextGame()
	{
		foreach (string key in new[] { UserContext.FLIP_HORIZONTAL_CONTROL_SETTING, UserContext.FLIP_VERTICAL_CONTROL_SETTING,
			UserContext.AIMING_METHOD_KEY, UserContext.SOUND_EFFECTS_VALUE_SETTING, UserContext.SOUND_AMBIENT_SOUNDS_VALUE_SETTING, "VIBRATION_KEY" })
			UnityEngine.PlayerPrefs.DeleteKey(key);
		UserContext first = new UserContext(new HNPlayer());
		Assert.Equal((1, 1, 0, 1f, 1f), (first.flipHorizontalControlSetting, first.flipVerticalControlSetting, first.aimingMethodSetting,
			first.soundEffectsSetting, first.ambientSoundsSetting));
		Assert.True(HNPlayerPrefsManager.VibrationEnabled);
		first.flipHorizontalControlSetting = 0;
		first.aimingMethodSetting = 1;
		first.soundEffectsSetting = 0;
		first.Save();
		HNPlayerPrefsManager.VibrationEnabled = false;
		UserContext next = new UserContext(new HNPlayer());
		Assert.Equal((0, 1, 1, 0f, 1f), (next.flipHorizontalControlSetting, next.flipVerticalControlSetting, next.aimingMethodSetting,
			next.soundEffectsSetting, next.ambientSoundsSetting));
		Assert.False(HNPlayerPrefsManager.VibrationEnabled);
	}

	// Analytics logs: a delayed one waits apart; without a connection the others are kept, saved when the game stops and
	// loaded again (once) at the next start; nothing is saved when none is left.
	[Fact]
	public void LogsWaitForTheConnectionAndOutliveTheGame()
	{
		LogSystem.activityLogs.Clear();
		LogSystem.delayedLogs.Clear();
		LogSystem.SendLogToServer(new TLog { System = "COMMON" }, true);
		LogSystem.SendLogToServer(new TLog { System = "PURCHASE" }, false);
		Assert.Equal(("COMMON", "PURCHASE"), (LogSystem.delayedLogs.Single().System, LogSystem.activityLogs.Single().System));
		LogSystem.SaveUnsentActivityLogs();
		LogSystem.activityLogs.Clear();
		LogSystem.LoadUnsentActivityLogs();
		Assert.Equal("PURCHASE", LogSystem.activityLogs.Single().System);
		Assert.False(UnityEngine.PlayerPrefs.HasKey("USER_ACTIVITY_LOG"));
		LogSystem.activityLogs.Clear();
		LogSystem.delayedLogs.Clear();
		LogSystem.SaveUnsentActivityLogs();
		Assert.False(UnityEngine.PlayerPrefs.HasKey("USER_ACTIVITY_LOG"));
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

	// A push that came while the app was in the background opens it again (its notification tapped): at the quick resume the
	// game reads the push's data from the activity (HNToolsController.NotificationData) and navigates as the push says
	// (AppController.DoNavigate, the saloon's OnNavigation): type 11, money stolen, opens the journal.
	[Fact]
	public void APushTappedInTheBackgroundNavigatesAtTheResume()
	{
		using (World world = World.Veteran())
		{
			world.Play("pause", "wait 5", "push {\"type\":11,\"title\":\"Robbed\",\"aps\":{\"alert\":\"Black Bart stole $50 from you.\"}}",
				"wait 5", "resume", "until ListJournalMessage", "wait 20");
			Assert.Equal("JournalScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			Assert.False((bool)world.Static("AlertDialogModule", "Alerting"));
		}
	}

	// Content updates: the server lists its files (hashes.json, depends.json under resourceUpdateURL); a new player's game
	// fetches the one the loading screen's label needs and caches it in the player's files with its hash; the next game
	// does not fetch it again and reads the store's strings from that copy.
	[Fact]
	public void TheServersContentIsFetchedCachedAndReadBack()
	{
		string folder, cached;
		using (World first = new World(null, "until ProceedSSO", "wait 5", "tap LoginLater", "until Final save local hashes"))
		{
			folder = first.Folder;
			cached = Path.Combine(folder, "files", "item_strings_English.xml");
			Assert.Equal(first.Server.Content.UpdateFile("/StoreItems/item_strings_English.xml"), File.ReadAllText(cached));
			Assert.Contains("\"item_strings_English.xml\"", File.ReadAllText(Path.Combine(folder, "files", "hashes.json")));
		}
		File.WriteAllText(cached, File.ReadAllText(cached).Replace("Bear Teeth", "Bear Tooth"));
		using (World world = new World(folder, "until Getting dependency from file:", "wait 5"))
		{
			Assert.Equal("Bear Tooth", world.Static("UserContext", "storeInfo").GetItemTitleBySlug("teeth_1"));
			Assert.Contains("Bear Tooth", File.ReadAllText(cached));
		}
	}

	// Reconnected, the game reloads where a quick sign-in does (the saloon: the retry test above) and signs in again from
	// the start elsewhere (AppController.HandleReconnected): from the store, through the account screen (RE_SIGNIN) to the saloon.
	[Fact]
	public void ReconnectedInTheStoreTheGameSignsInAgainFromTheStart()
	{
		using (World world = World.Veteran())
		{
			world.Play("tap gun-shop", "until loading level StoreScene", "wait 30", "network off", "until Server unavailable", "wait 15",
				"network on", "tap Button_Retry now", "until loading level AccountManageScene");
			Assert.Equal((int)AccountUtils.SITUATION.RE_SIGNIN, (int)world.Static("AccountManageScene", "situation"));
			world.Play("until loading level SaloonScene", "wait 10");
			Assert.Equal("SaloonScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
		}
	}
}
