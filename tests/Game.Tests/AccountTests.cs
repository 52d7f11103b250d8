using System;
using System.IO;
using System.Linq;
using Xunit;

// The account jobs as a player plays them: email sign-up and log-in, character creation, the tutorial; then the
// rules they rest on.
public class AccountTests
{
	static readonly string[] EmailForm = { "until ProceedSSO", "wait 5", "tap LoginEmail", "wait 5", "type emailLabel joe@example.com" };

	[Fact]
	public void EmailSignUpThenLogInOnAnotherDevice()
	{
		string folder;
		long id;
		using (World world = new World(null, EmailForm))
		{
			world.Play("type passwordLabel secret", "tap LoginOrRegister", "until There is no account", "wait 15", "tap Button_Got it",
				"until Check your e-mail", "wait 30", "tap Button_Got it", "wait 40", "tap Continue",
				"until loading level SaloonScene");
			folder = world.Folder;
			id = world.Static("UserContext", "instance").me.Id;
			Assert.Equal("joe@example.com", world.Server.Accounts.FindByEmail("joe@example.com").Email);
			Assert.Equal(id, world.Server.Accounts.FindByEmail("joe@example.com").Player.Player.Id);
		}
		// Another device: no saved session. A wrong password gets the service's refusal, the right one the player.
		File.Delete(Path.Combine(folder, "PlayerPrefs.txt"));
		using (World world = new World(folder, EmailForm))
		{
			world.Play("type passwordLabel wrong", "tap LoginOrRegister", "until Wrong password.", "wait 30", "tap Button_Got it", "wait 5",
				"type passwordLabel secret", "tap LoginOrRegister", "until OnSSOSignInResponseMessage=======SUCCEED", "until loading level SaloonScene");
			Assert.Equal(id, (long)world.Static("UserContext", "instance").me.Id);
			Assert.Single(world.Server.Accounts.Players());
		}
	}
	// No email gets the scene's own check, a malformed one the service's refusal; a password reset for an account.
	[Fact]
	public void EmailChecksThenPasswordReset()
	{
		using (World world = new World(null, "until ProceedSSO", "wait 5", "tap LoginEmail", "wait 5", "tap LoginOrRegister"))
		{
			world.Server.Accounts.Create("joe@example.com", "secret");
			world.Play("wait 30", "tap Button_Got it", "wait 10", "type emailLabel joe", "type passwordLabel secret", "tap LoginOrRegister",
				"until There is no account", "wait 15", "tap Button_Got it", "until The email address is not valid", "wait 30", "tap Button_Got it",
				"wait 10", "tap ForgotPassword", "wait 30", "type Input joe@example.com", "tap Button_Reset password", "until Check your e-mail",
				"wait 30", "tap Button_Got it", "wait 10");
			dynamic scene = world.Static("HNSceneManager", "instance").currentScene;
			Assert.Equal("SSOEmailLoginScene", scene.GetType().Name);
			Assert.True((bool)scene.Enable);
			Assert.Null(world.Server.Accounts.FindByEmail("joe"));
		}
	}

	// The Facebook stand-in signs nobody in: the game says so and the choice is usable again.
	[Fact]
	public void FacebookLogInFailsAndStaysAtTheChoice()
	{
		using (World world = new World(null, "until ProceedSSO", "wait 5", "tap LoginFacebook", "wait 30", "tap Button_OK", "wait 10"))
		{
			dynamic scene = world.Static("HNSceneManager", "instance").currentScene;
			Assert.Equal("SSOLoginSelectScene", scene.GetType().Name);
			Assert.True((bool)scene.Enable);
			Assert.Empty(world.Server.Accounts.Players());
		}
	}
	// An anonymous player saves the character from the profile: the email is linked to its account, and another
	// device logs in with it to the same player.
	[Fact]
	public void AnonymousPlayerSavesCharacterFromProfile()
	{
		string folder;
		long id;
		using (World world = World.Veteran())
		{
			world.Play("tap PersonalDetail", "wait 30", "tap SaveCharacter", "wait 40", "tap LoginEmail", "wait 5", "type emailLabel ann@example.com",
				"type passwordLabel secret", "tap LoginOrRegister", "until Linked", "wait 30", "tap Continue", "wait 30");
			Assert.Contains("SaloonScene", world.Screen);
			folder = world.Folder;
			id = world.Static("UserContext", "instance").me.Id;
			Assert.Equal(id, world.Server.Accounts.FindByEmail("ann@example.com").Player.Player.Id);
		}
		LogsInOnAnotherDevice(folder, "ann@example.com", id);
	}

	// Another device (no saved session) logs in with the email to the player of that id, the only one.
	static void LogsInOnAnotherDevice(string folder, string email, long id)
	{
		File.Delete(Path.Combine(folder, "PlayerPrefs.txt"));
		using (World world = new World(folder, "until ProceedSSO", "wait 5", "tap LoginEmail", "wait 5", "type emailLabel " + email,
			"type passwordLabel secret", "tap LoginOrRegister", "until loading level SaloonScene"))
		{
			Assert.Equal(id, (long)world.Static("UserContext", "instance").me.Id);
			Assert.Single(world.Server.Accounts.Players());
		}
	}

	// From level 5 an anonymous player's duel result carries the server's offer to save the character; the saloon that
	// follows opens the save screen (SaloonLoadProcedureManager.TryToGoSSO, HOME_PAGE), and the email is linked.
	[Fact]
	public void AnonymousPlayerSavesCharacterFromTheSaloonAfterADuel()
	{
		string folder;
		long id;
		using (World world = World.Veteran(r => { r.Player.Level = 5; r.SurpriseDate = DateTime.UtcNow.ToString("yyyy-MM-dd"); }))
		{
			world.Play("tap wildcatPrefab(Clone)", "until loading level ChallengeScene", "wait 70", "tap Button - Fight", "until Duel scheduled to start NOW",
				"wait 10", "aim g_Head_collider", "tap g_Head_collider", "wait 30", "tap g_Head_collider", "wait 30", "tap g_Head_collider", "wait 30",
				"tap g_Head_collider", "until StoreScene.Open", "wait 90", "tap CollectRewardBtn", "wait 60", "tap Button - OK", "wait 20",
				"tap Button - OK", "wait 60", "tap ContinueBtn", "until loading level AccountManageScene", "until ProceedSSO",
				"wait 40", "tap LoginEmail", "wait 5", "type emailLabel cy@example.com", "type passwordLabel secret", "tap LoginOrRegister", "until Linked",
				"wait 30", "tap Continue", "until loading level SaloonScene", "wait 30");
			Assert.True(world.Static("SaloonScene", "instance") != null, world.Screen);
			Assert.Null(world.Static("UserContext", "instance").saveCharacterInfo);
			folder = world.Folder;
			id = world.Static("UserContext", "instance").me.Id;
			Assert.Equal(id, world.Server.Accounts.FindByEmail("cy@example.com").Player.Player.Id);
		}
		LogsInOnAnotherDevice(folder, "cy@example.com", id);
	}
	// Saving to an email that another account holds logs in to it and replaces it: the record screen, then
	// SSO_REPLACE_SUCCESS, the player now that account's.
	[Fact]
	public void SaveCharacterToAnotherAccountReplacesIt()
	{
		using (World world = World.Veteran())
		{
			world.Server.Accounts.Create("bob@example.com", "secret");
			world.Play("tap PersonalDetail", "wait 30", "tap SaveCharacter", "wait 40", "tap LoginEmail", "wait 5", "type emailLabel bob@example.com",
				"type passwordLabel secret", "tap LoginOrRegister", "until OnReplaceSSOAccountResponseMessage", "wait 30", "tap Continue", "wait 60");
			Assert.Equal("SSO_REPLACE_SUCCESS", world.Static("AccountManageScene", "situation").ToString());
			Assert.Equal((long)world.Static("UserContext", "instance").me.Id, world.Server.Accounts.FindByEmail("bob@example.com").Player.Player.Id);
		}
	}

	// An anonymous player's first win over another player (not one the server plays) offers to save the character: after the
	// result the save choice (DuelResult.GoToNextScene, AFTER_FIRST_DUEL_WON), whose Later goes back to the saloon. The loser
	// runs before the duel, the one win with no city reward; no mission step waits for a win. The server keeps the win.
	[Fact]
	public void AnonymousPlayersFirstWinOverAnotherPlayerOffersTheSaveChoice()
	{
		string folder;
		using (World world = World.Veteran(r => {
			r.Player.Name = "Ann";
			r.SurpriseDate = DateTime.UtcNow.ToString("yyyy-MM-dd");
			r.Missions[1] = new GameServerStandIn.PlayerRecord.MissionStep { Step = 2 };
			r.Missions[2] = new GameServerStandIn.PlayerRecord.MissionStep { Step = 2 };
		}))
		{
			string device = Directory.CreateTempSubdirectory().FullName;
			World.Second(device, World.NewPlayer.Append("wait 60").ToArray())();
			GameServerStandIn.PlayerRecord bob;
			lock (world.Server.Gate)
			{
				bob = world.Server.Accounts.Players().Single(p => p.Player.Name != "Ann");
				bob.TutorialStep = "END";
				bob.Player.Name = "Bob";
			}
			Func<string> second = World.Second(device, "until loading level SaloonScene", "wait 60", "until loading level ChallengeScene", "wait 70",
				"tap Button - Run", "wait 90");
			Assert.True(System.Threading.SpinWait.SpinUntil(() => bob.Player.State == PLAYER_STATE.FREE, 30000));
			world.Play("wait 240", "tap Opponent_" + bob.Player.Id + "/male", "wait 60", "tap Challenge", "until loading level ChallengeScene",
				"until StoreScene.Open", "wait 90", "tap CollectRewardBtn", "until ProceedSSO", "wait 40");
			Assert.Contains("scenes: SSOLoginSelectScene(Clone), AccountManageScene", world.Screen);
			// AFTER_FIRST_DUEL_WON is a name of NEED_SSO_LOGIN (the enum's name for it is MISSION).
			Assert.Equal((int)AccountUtils.SITUATION.AFTER_FIRST_DUEL_WON, (int)world.Static("AccountManageScene", "situation"));
			world.Play("tap LoginLater", "wait 60");
			Assert.True(world.Static("SaloonScene", "instance") != null, world.Screen);
			Assert.Equal(1, (int)world.Static("UserContext", "instance").winCount);
			Assert.Equal(1, world.Server.Accounts.Players().Single(p => p.Player.Name == "Ann").Wins);
			Assert.Equal(1, bob.Losses);
			second();
			folder = world.Folder;
		}
		// The next sign-in gives the kept win, so a later first win of a game is no first win.
		using (World again = new World(folder, "until loading level SaloonScene"))
			Assert.Equal(1, (int)again.Static("UserContext", "instance").winCount);
	}

	// The rule the four openings after a duel rest on (DuelResult.NeedToGoToAccountManageScene: the result, the mission, the
	// level-up and the city reward scenes): a won duel against another player, counted, the first win, an anonymous session.
	[Fact]
	public void TheSaveChoiceFollowsOnlyAnAnonymousPlayersFirstCountedWin()
	{
		System.Environment.SetEnvironmentVariable("UNITY_STANDIN_DATA", Directory.CreateTempSubdirectory().FullName);
		UnityEngine.PlayerPrefs.SetString("ACCOUNT_SESSION_ID", "s1");
		UnityEngine.PlayerPrefs.SetInt("ACCOUNT_SESSION_IS_ANON", 1);
		TutorialUtils.SetCurrentFixedStepByName("GUY_AT_TOP2");
		new UserContext(new HNPlayer { Id = 1 }).winCount = 1;
		DuelResult2Message result = new DuelResult2Message { Result = DUEL_RESULT_CODE.DUEL_FINISHED, Winner = new TPlayer { Id = 1 }, Loser = new TPlayer { Id = 2 } };
		new DuelContext { me = UserContext.instance.me, cachedDuelResultMessage = result };
		Assert.True(DuelResult.NeedToGoToAccountManageScene());
		result.Loser.Id = 1000000001;
		Assert.False(DuelResult.NeedToGoToAccountManageScene());
		result.Loser.Id = 2;
		result.Result = DUEL_RESULT_CODE.LOSER_FAILED_TO_RESPOND;
		Assert.False(DuelResult.NeedToGoToAccountManageScene());
		result.Result = DUEL_RESULT_CODE.ESCAPE_BEFORE_DUEL;
		UserContext.instance.winCount = 2;
		Assert.False(DuelResult.NeedToGoToAccountManageScene());
		UserContext.instance.winCount = 1;
		UnityEngine.PlayerPrefs.SetInt("ACCOUNT_SESSION_IS_ANON", 0);
		Assert.False(DuelResult.NeedToGoToAccountManageScene());
		UnityEngine.PlayerPrefs.SetInt("ACCOUNT_SESSION_IS_ANON", 1);
		TutorialUtils.SetCurrentFixedStepByName("MESSAGE_2");
		Assert.False(DuelResult.NeedToGoToAccountManageScene());
		TutorialUtils.SetCurrentFixedStepByName("GUY_AT_TOP2");
		Assert.True(DuelResult.NeedToGoToAccountManageScene());
		result.Winner.Id = 2;
		result.Loser.Id = 1;
		Assert.False(DuelResult.NeedToGoToAccountManageScene());
		TutorialUtils.SetCurrentFixedStepByName("INIT");
		TutorialUtils.currentFixedStep = 0;
		AccountUtils.ResetAccount(true);
		UserContext.instance = null;
		DuelContext.instance = null;
	}

	// A new player at the gender pick: an empty name gets the scene's check; the female avatar and a name go to the server
	// (SSOChangeName), then the story comic, the save choice (later) and the saloon.
	[Fact]
	public void CharacterCreationNamesTheNewPlayer()
	{
		string folder;
		using (World first = new World(null, World.NewPlayer))
		{
			folder = first.Folder;
			first.Server.Accounts.Players().Single().TutorialStep = "PICK_MALE_URL";
		}
		using (World world = new World(folder, "until loading level SignUpScene", "wait 30", "aim female", "tap female", "wait 60",
			"tap Button - Confirm", "wait 30"))
		{
			Assert.Equal("", world.Server.Accounts.Players().Single().Player.Name);
			world.Play("tap Button_OK", "type inputScript Ann", "tap Button - Confirm", "until OnSSOChangeNameResponseMessage", "wait 60",
				"tap Continue", "until ProceedSSO", "wait 30", "tap LoginLater", "wait 60");
			Assert.Contains("SaloonScene", world.Screen);
			GameServerStandIn.PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Equal("Ann", me.Player.Name);
			Assert.True(me.Player.Is_female);
			Assert.Equal("MISSION_1", me.TutorialStep.ToString());
		}
	}

	// What the account scene does on the sign-in and sign-up result codes (most of which the server stand-in never sends:
	// handed to its handlers directly), and on the session kinds the job tests do not play (HandleSSOSession): a saved
	// session the server does not know gets NEW_SIGNIN's warning, is forgotten and the login choice opens; a retried
	// error resends its request.
	[Fact]
	public void SignInResultCodesAndSessionStates()
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(folder, "PlayerPrefs.txt"), "s\tACCOUNT_SESSION_ID\tgone\ni\tACCOUNT_SESSION_IS_ANON\t1\n");
		using (World world = new World(folder, "until OnSSOSignInResponseMessage", "wait 30"))
		{
			dynamic scene = world.Static("AccountManageScene", "instance");
			Type type = ((object)scene).GetType(), prefs = type;
			while (prefs.Assembly.GetName().Name != "UnityEngine")
				prefs = prefs.BaseType;
			prefs = prefs.Assembly.GetType("UnityEngine.PlayerPrefs");
			Action<string, int> session = (id, anonymous) => {
				prefs.GetMethod("SetString", new[] { typeof(string), typeof(string) }).Invoke(null, new object[] { "ACCOUNT_SESSION_ID", id });
				prefs.GetMethod("SetInt", new[] { typeof(string), typeof(int) }).Invoke(null, new object[] { "ACCOUNT_SESSION_IS_ANON", anonymous });
			};
			Func<string> status = () => type.Assembly.GetType("AccountUtils").GetMethod("GetSSOSessionStatus").Invoke(null, null).ToString();
			Func<int> choices = () => world.Static("SSOLoginSelectScene", "ssoLoginSelectScenes").Count;
			Action<string, string, string> answer = (message, codes, code) => {
				dynamic reply = Activator.CreateInstance(type.Assembly.GetType(message));
				reply.Result_code = (dynamic)Enum.Parse(type.Assembly.GetType(codes), code);
				reply.Desc = code;
				type.GetMethod("On" + message).Invoke(scene, new object[] { reply });
			};
			// Situations by value (the game's openings are other names of NEED_SSO_LOGIN).
			Func<string, object> named = name => Enum.Parse(type.Assembly.GetType("AccountUtils+SITUATION"), name);
			Func<object> situation = () => world.Static("AccountManageScene", "situation");
			Assert.Equal("NONE", status());
			Assert.Equal("SSOLoginSelectScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			Assert.True((bool)world.Static("AlertDialogModule", "CurrentAlerting"));
			world.Play("tap Button_OK", "wait 10");

			// UPDATE_SSO_SCENE opens the choice for an update; a sign-in DATABASE_ERROR's Retry signs in again.
			int opened = choices();
			answer("SSOSignInResponseMessage", "SIGN_IN_CODE", "UPDATE_SSO_SCENE");
			Assert.Equal(named("NEED_SSO_UPDATE"), situation());
			Assert.Equal(opened + 1, choices());
			session("gone", 1);
			answer("SSOSignInResponseMessage", "SIGN_IN_CODE", "DATABASE_ERROR");
			world.Play("wait 30", "tap Button_Retry", "until OnSSOSignInResponseMessage=======NEW_SIGNIN", "wait 30", "tap Button_OK", "wait 10");
			Assert.Equal("NONE", status());
			// Sign-up: ANONYMOUS_MISSING forgets the session and opens nothing; NEED_SSO_SIGNIN signs in instead.
			session("gone", 1);
			opened = choices();
			answer("SSOSignUpResponseMessage", "SIGN_UP_CODE", "ANONYMOUS_MISSING");
			Assert.Equal("NONE", status());
			Assert.Equal(opened, choices());
			world.Play("wait 30", "tap Button_OK", "wait 10");
			session("gone", 1);
			answer("SSOSignUpResponseMessage", "SIGN_UP_CODE", "NEED_SSO_SIGNIN");
			world.Play("until OnSSOSignInResponseMessage=======NEW_SIGNIN", "wait 30", "tap Button_OK", "wait 10");
			session("gone", 1);
			answer("SSOSignUpResponseMessage", "SIGN_UP_CODE", "DATABASE_ERROR");
			world.Play("wait 30", "tap Button_Retry", "until OnSSOSignUpResponseMessage=======ANONYMOUS_MISSING", "wait 30", "tap Button_OK", "wait 10");

			// No session: whatever the opening, the choice for a login. A linked session signs in only at the launch's
			// login and is left alone by the game's own openings.
			opened = choices();
			type.GetField("situation").SetValue(null, named("NEED_SSO_UPDATE"));
			scene.HandleSSOSession();
			Assert.Equal(named("NEED_SSO_LOGIN"), situation());
			Assert.Equal(opened + 1, choices());
			session("gone", 0);
			scene.HandleSSOSession();
			Assert.Equal(opened + 1, choices());
			Assert.Equal("NORMAL", status());
			type.GetField("situation").SetValue(null, named("LOGIN_MAIN"));
			scene.HandleSSOSession();
			world.Play("until OnSSOSignInResponseMessage=======NEW_SIGNIN", "wait 30", "tap Button_OK", "wait 10");
			Assert.Equal("NONE", status());
			// A busy server's Retry connects anew.
			answer("SSOSignInResponseMessage", "SIGN_IN_CODE", "SERVER_BUSY");
			world.Play("wait 30", "tap Button_Retry", "until OnConnected is called.  True");
		}
	}

	// The saved session's kind, on which AccountManageScene.HandleSSOSession branches, and the flow step each
	// opening reason starts at.
	[Fact]
	public void SessionKindsAndOpeningReasons()
	{
		System.Environment.SetEnvironmentVariable("UNITY_STANDIN_DATA", Directory.CreateTempSubdirectory().FullName);
		AccountUtils.ResetAccount(true);
		Assert.Equal(AccountUtils.SSO_SESSION_STATUS.NONE, AccountUtils.GetSSOSessionStatus());
		UnityEngine.PlayerPrefs.SetString("ACCOUNT_SESSION_ID", "s1");
		UnityEngine.PlayerPrefs.SetInt("ACCOUNT_SESSION_IS_ANON", 1);
		Assert.True(AccountUtils.HaveAnonymousSession());
		UnityEngine.PlayerPrefs.DeleteKey("ACCOUNT_SESSION_IS_ANON");
		Assert.Equal(AccountUtils.SSO_SESSION_STATUS.NORMAL, AccountUtils.GetSSOSessionStatus());
		AccountUtils.ResetAccount(false);
		Assert.Equal(AccountUtils.SSO_SESSION_STATUS.NONE, AccountUtils.GetSSOSessionStatus());

		Assert.Equal(AccountUtils.SITUATION.LOGIN_MAIN, AccountUtils.SITUATION.AFTER_CONFIRM_SIGNUP);
		Assert.Equal(AccountUtils.SITUATION.NEED_LOGIN_MAIN, AccountUtils.SITUATION.RE_SIGNIN);
		foreach (AccountUtils.SITUATION fromGame in new[] { AccountUtils.SITUATION.HOME_PAGE, AccountUtils.SITUATION.DETAIL,
			AccountUtils.SITUATION.NO_NAME_ACCOUNT_ACCESS, AccountUtils.SITUATION.REWARD, AccountUtils.SITUATION.MISSION,
			AccountUtils.SITUATION.AFTER_FIRST_DUEL_WON, AccountUtils.SITUATION.CROSS_PLATFORM_NOTICE_AFTER_DUEL_RESULTS })
			Assert.Equal(AccountUtils.SITUATION.NEED_SSO_LOGIN, fromGame);
	}

	// A brand-new player's tutorial, the practice duel to the saloon: the first tap shows the aiming comic, its end the aiming
	// steps, three shots at the target's head the empty clip (two bullets), two more shots the first reload page. Tilting
	// down and back without loading shows the reload comic (its Next: RELOAD_1_SECOND); one bullet loaded passes to
	// RELOAD_2 in the game only (WeaponRevolver.ReloadOneBullet sets the step without saving it), the shot that kills the
	// target to the sign-up (saved), the comic and the character creation to the saloon's MISSION_1.
	[Fact]
	public void TutorialPracticeDuelFromTheAimingComicToTheSaloon()
	{
		using (World world = new World(null, "until ProceedSSO", "wait 5", "tap LoginLater", "until loading level DuelSceneLA", "wait 60",
			"tap DuelManager", "until AIMING_COMIC DISPLAY", "wait 60", "tap Next", "wait 60"))
		{
			Assert.Equal("AIM_1", world.Server.Accounts.Players().Single().TutorialStep.ToString());
			world.Play("aim g_Head_collider", "tap g_Head_collider", "wait 60", "tap g_Head_collider", "wait 60", "tap g_Head_collider", "until fixed_step: EMPTY_CLIP");
			Assert.Equal("EMPTY_CLIP", world.Server.Accounts.Players().Single().TutorialStep.ToString());
			Assert.Equal("TutorialDuelScene", world.Static("DuelManager", "duelScene").GetType().Name);
			world.Play("tap g_Head_collider", "wait 30", "tap g_Head_collider", "until RELOAD_1_FIRST",
				"tilt 0 1 0", "wait 60", "tilt 0 0 0", "until MODAN_RESPAWNED_3 DISPLAY", "wait 30", "tap Next", "until RELOAD_1_SECOND",
				"tilt 0 1 0", "wait 60", "tap indicator", "until MODAN_RELOAD ONE_BULLET", "tilt 0 0 0", "wait 60");
			Assert.Equal("RELOAD_1_SECOND", world.Server.Accounts.Players().Single().TutorialStep.ToString());
			Assert.Equal(11, (int)world.Static("TutorialUtils", "currentFixedStep"));
			world.Play("tap g_Head_collider", "until COMIC_CAUGHT DISPLAY", "wait 30");
			Assert.Equal("PICK_MALE_URL", world.Server.Accounts.Players().Single().TutorialStep.ToString());
			world.Play("tap Continue", "wait 30", "tap Continue", "until loading level SignUpScene", "wait 30", "aim male", "tap male", "wait 60",
				"type inputScript Bob", "tap Button - Confirm", "until OnSSOChangeNameResponseMessage", "wait 60", "tap Continue",
				"until ProceedSSO", "wait 30", "tap LoginLater", "wait 60");
			Assert.Contains("SaloonScene", world.Screen);
			GameServerStandIn.PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Equal("Bob", me.Player.Name);
			Assert.Equal("MISSION_1", me.TutorialStep.ToString());
		}
	}

	// The tutorial's saloon steps from MISSION_1 (a new player's record set there): the mission board's first slot and its
	// dialog, the first wildcat (weapon, fight, four head shots at the mocked opponent), the collect that takes the player
	// to level 2, the store steps (general store, dynamite, buy, back), back in the saloon at the mission's wildcat with its
	// mask; a later game resumes there and plays the mission's wildcat and the two messages to GUY_AT_TOP2. Before all, the store's lock prompts.
	[Fact]
	public void TutorialSaloonStepsFromTheMissionAndResume()
	{
		string folder;
		using (World first = new World(null, World.NewPlayer))
		{
			folder = first.Folder;
			first.Server.Accounts.Players().Single().TutorialStep = "MISSION_1";
		}
		using (World world = new World(folder, "until loading level SaloonScene", "wait 90", "tap StoreButton/Lock", "wait 30"))
		{
			// The store's lock, tapped before the store's step, prompts.
			Assert.True((bool)world.Static("AlertDialogModule", "CurrentAlerting"));
			world.Play("tap Button_OK", "wait 30", "tap MissionSlot1", "wait 30", "tap CloseButton", "wait 30");
			GameServerStandIn.PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Equal("WILDCAT", me.TutorialStep.ToString());
			world.Play("tap wildcatPrefab(Clone)", "until loading level ChallengeScene", "wait 70", "tap Button - OpenWeaponSelector", "wait 30",
				"tap Candidate - Weapon 0", "wait 30", "tap Button - Fight", "until loading level DuelScene", "wait 60", "aim g_Head_collider",
				"tap g_Head_collider", "wait 30", "tap g_Head_collider", "wait 30", "tap g_Head_collider", "wait 30", "tap g_Head_collider",
				"until loading level StoreScene", "wait 60", "tap CollectRewardBtn", "until UpToLevel2Message", "wait 60", "tap Button - OK",
				"wait 60", "tap ContinueBtn", "until loading level SaloonScene", "wait 90");
			Assert.Equal(2, me.Player.Level);
			Assert.Equal("STORE_MAIN", me.TutorialStep.ToString());
			world.Play("tap Store", "until has been downloaded", "wait 20", "tap Index_general-store", "wait 30", "tap Item-dynamite_1", "wait 10",
				"tap BuyBtn", "until Item bought = dynamite_1", "wait 30", "tap BackBtn", "until loading level SaloonScene", "wait 90");
			// Back in the saloon the step after the store's is the mission's wildcat, which the server hears with the next step.
			Assert.Equal("AFTERSTORE_BACKFROMCATEGORY", me.TutorialStep.ToString());
			Assert.Equal(23, (int)world.Static("TutorialUtils", "currentFixedStep"));
			Assert.True((bool)world.Static("TutorialMaskViewController", "isShowing"));
		}
		using (World world = new World(folder, "until loading level SaloonScene", "wait 60"))
		{
			Assert.Equal(23, (int)world.Static("TutorialUtils", "currentFixedStep"));
			// The mission's wildcat: the challenge screen's gun is the revolver, the dynamite its item; the first shot
			// pauses the duel for the dynamite's throw, three more head shots win; the collect goes on to MESSAGE_1.
			world.Play("tap wildcatPrefab(Clone)", "until loading level ChallengeScene", "wait 70", "tap Button - OpenItemSelector", "wait 30",
				"tap Candidate - Item 1", "wait 30");
			Assert.Equal("rusty-revolver", world.Static("ChallengeScene", "instance").weaponDisplayer.currentSlug);
			world.Play("tap Button - Fight", "until loading level DuelScene", "wait 60", "aim g_Head_collider", "tap g_Head_collider", "wait 30",
				"tap dynamite_1_prefab(Clone)", "until ApplyItemMessage", "wait 30", "tap g_Head_collider", "wait 30", "tap g_Head_collider",
				"wait 30", "tap g_Head_collider", "until DUEL2_RESULT_SHOW", "wait 60", "tap CollectRewardBtn", "wait 90", "tap ContinueBtn",
				"until loading level SaloonScene", "wait 90");
			Assert.Equal("MESSAGE_1", world.Server.Accounts.Players().Single().TutorialStep.ToString());
			// The two messages' Confirm; without a boss the first guy-at-the-top step passes at once.
			world.Play("tap Button_Confirm", "wait 60", "tap Button_Confirm", "until GUY_AT_TOP2", "wait 30");
			Assert.Equal("GUY_AT_TOP2", world.Server.Accounts.Players().Single().TutorialStep.ToString());
		}
	}

	// The tutorial's steps as the game names and groups them, and the locked buttons' rules.
	[Fact]
	public void TutorialStepOrderAndLockedButtons()
	{
		TutorialUtils.SetCurrentFixedStepByName("MISSION_1");
		Assert.Equal((int)TutorialUtils.TUTORIAL_FIXED_STEPS.MISSION_1, TutorialUtils.CurrentFixedStep);
		Assert.True(TutorialUtils.IsSaloonMissionMessages && TutorialUtils.IsLevel2 && !TutorialUtils.IsWildcat);
		TutorialUtils.SetCurrentFixedStepByName("WILDCAT");
		Assert.True(TutorialUtils.IsWildcat && !TutorialUtils.IsMissionWildcat);
		TutorialUtils.SetCurrentFixedStepByName("STORE_BUY");
		Assert.True(TutorialUtils.IsStoreTutorial);
		TutorialUtils.SetCurrentFixedStepByName("MISSION_3_WILDCAT");
		Assert.True(TutorialUtils.IsMissionWildcat && TutorialUtils.IsSaloonMissionMessages && !TutorialUtils.IsStoreTutorial);
		TutorialUtils.SetCurrentFixedStepByName("MESSAGE_2");
		Assert.True(TutorialUtils.IsSaloonPopupMessage && !TutorialUtils.FixedStepsFinished);
		TutorialUtils.SetCurrentFixedStepByName("GUY_AT_TOP2");
		Assert.True(TutorialUtils.FixedStepsFinished && !TutorialUtils.AllStepsFinished && TutorialUtils.IsSaloonGuyAtTopMessage);
		TutorialUtils.SetCurrentFixedStepByName("");
		Assert.True(TutorialUtils.AllStepsFinished);
		Assert.Equal(1, TutorialUtils.fixedStepsFinished);
		TutorialUtils.SetCurrentFixedStepByName("INIT");
		Assert.True(TutorialUtils.IsLevel1 && !TutorialUtils.IsAfterPractice);
		TutorialUtils.currentFixedStep = 0;

		// A locked button's prompt: a temporary lock names the feature, a level lock its level, the expression shop is coming.
		System.Reflection.MethodInfo message = typeof(TutorialUtils).GetMethod("MessageForLockedtFeature", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		Assert.StartsWith("The store is locked", (string)message.Invoke(null, new object[] { TutorialUtils.LOCKED_BUTTONS.STORE }));
		Assert.StartsWith("Reach level 2 to unlock ", (string)message.Invoke(null, new object[] { TutorialUtils.LOCKED_BUTTONS.VIEW_OPP_RANK }));
		Assert.Equal(HNStrings.Get(HNString.COMING_SOON_PROMPT), (string)message.Invoke(null, new object[] { TutorialUtils.LOCKED_BUTTONS.EXPRESSION_SHOP }));
		Assert.Equal("", (string)message.Invoke(null, new object[] { TutorialUtils.LOCKED_BUTTONS.SEND_GIFT }));
	}

	// A new player's data folder whose record is at GUY_AT_TOP2, as the mission's wildcat and the guy's messages leave it.
	static string AtTheGuyAtTheTop()
	{
		using (World first = new World(null, World.NewPlayer))
		{
			GameServerStandIn.PlayerRecord me = first.Server.Accounts.Players().Single();
			me.TutorialStep = "GUY_AT_TOP2";
			me.Player.Name = "Joe";
			me.Player.Level = 2;
			me.Player.Money = 2000;
			me.Player.Mission_rank_info = new TMissionRankInfo { Rank_level = 1, Rank_title = "Greenhorn", Current_points = 0, Max_points = 2 };
			return first.Folder;
		}
	}

	// The tutorial's end from GUY_AT_TOP2 (a record as the mission's wildcat and the guy's messages leave it): the guy's
	// head, a won quick fight (the waiting duel: FIRST_WIN), back in the saloon the head's "Nice shooting!", whose next tap
	// ends the tutorial (END); the game keeps these two steps and tells the server at quit (AppController.OnApplicationQuit).
	[Fact]
	public void TutorialEndsWithTheFirstDuelAfterTheGuyAtTheTop()
	{
		using (World world = new World(AtTheGuyAtTheTop(), "until loading level SaloonScene", "wait 90"))
		{
			Assert.Equal("The higher the bounty, the tougher the outlaw.", (string)world.Static("TutorialUtils", "TutorialHeadMessage"));
			world.Play("tap wildcatPrefab(Clone)", "until loading level ChallengeScene", "wait 70", "tap Button - Fight",
				"until Duel scheduled to start NOW", "wait 10", "aim g_Head_collider", "tap g_Head_collider", "wait 30", "tap g_Head_collider",
				"wait 30", "tap g_Head_collider", "wait 30", "tap g_Head_collider", "until StoreScene.Open", "wait 90", "tap CollectRewardBtn",
				"wait 90", "tap Button - OK", "wait 60", "tap Button - OK", "wait 60", "tap ContinueBtn", "until loading level SaloonScene", "wait 90");
			Assert.Equal(28, (int)world.Static("TutorialUtils", "currentFixedStep"));
			Assert.Equal("Nice shooting! You won your first duel.", (string)world.Static("TutorialUtils", "TutorialHeadMessage"));
			Assert.True((bool)world.Static("TutorialMask", "instance").gameObject.activeSelf);
			world.Play("tap male", "wait 60");
			Assert.Equal(30, (int)world.Static("TutorialUtils", "currentFixedStep"));
			Assert.False((bool)world.Static("TutorialMask", "instance").gameObject.activeSelf);
			world.Play("back", "wait 60", "tap Store", "wait 60");
			Assert.Contains("levels: StoreScene", world.Screen);
			world.Static("AppController", "instance").OnApplicationQuit();
			Assert.True(System.Threading.SpinWait.SpinUntil(() => world.Server.Accounts.Players().Single().TutorialStep != "GUY_AT_TOP2", 2000));
			Assert.Equal(TutorialUtils.TUTORIAL_FIXED_STEPS.END, Enum.Parse<TutorialUtils.TUTORIAL_FIXED_STEPS>(world.Server.Accounts.Players().Single().TutorialStep));
		}
	}

	// The same step lost: the server's opponents always hit the head. The step the game sends at quit (FIRST_LOSE) is
	// where a returning player resumes: the guy's head again, and a tap on a saloon object ends the tutorial.
	[Fact]
	public void TutorialEndsWithTheFirstDuelLost()
	{
		string folder = AtTheGuyAtTheTop();
		using (World world = new World(folder, "until loading level SaloonScene", "wait 90"))
		{
			world.Server.Content.Duel.HitChance = 1;
			world.Server.Content.Duel.HeadChance = 1;
			world.Play("tap wildcatPrefab(Clone)", "until loading level ChallengeScene", "wait 70", "tap Button - Fight",
				"until StoreScene.Open", "wait 90");
			Assert.Contains("scenes: DuelResultLost_Prefab(Clone)", world.Screen);
			world.Play("tap ReturnBtn", "until loading level SaloonScene", "wait 90");
			Assert.Equal(29, (int)world.Static("TutorialUtils", "currentFixedStep"));
			Assert.Equal("You'll get him next time. Practice makes perfect.", (string)world.Static("TutorialUtils", "TutorialHeadMessage"));
			world.Static("AppController", "instance").OnApplicationQuit();
			Assert.True(System.Threading.SpinWait.SpinUntil(() => world.Server.Accounts.Players().Single().TutorialStep != "GUY_AT_TOP2", 2000));
			Assert.Equal(TutorialUtils.TUTORIAL_FIXED_STEPS.FIRST_LOSE, Enum.Parse<TutorialUtils.TUTORIAL_FIXED_STEPS>(world.Server.Accounts.Players().Single().TutorialStep));
		}
		using (World world = new World(folder, "until loading level SaloonScene", "wait 90"))
		{
			Assert.Equal("You'll get him next time. Practice makes perfect.", (string)world.Static("TutorialUtils", "TutorialHeadMessage"));
			Assert.True((bool)world.Static("TutorialMask", "instance").gameObject.activeSelf);
			world.Play("tap male", "wait 60");
			Assert.Equal(30, (int)world.Static("TutorialUtils", "currentFixedStep"));
			Assert.False((bool)world.Static("TutorialMask", "instance").gameObject.activeSelf);
			Assert.Contains("scenes: MyDetailScene(Clone), SaloonScene(Clone)", world.Screen);
		}
	}
}
