using System.Linq;
using GameServerStandIn;
using Xunit;

// The lobby's duel jobs played from the saloon: the quick fight, the challenge screen, the holster, the duel and its
// result, and the practice.
public class DuelTests
{
	static readonly string[] ToChallenge = { "tap wildcatPrefab(Clone)", "until loading level ChallengeScene", "wait 70" };
	static readonly string[] ToDuel = { "tap Button - Fight", "until Duel scheduled to start NOW", "wait 10" };

	// Four shots at the opponent's head, until the won duel's result opens the store under it.
	static readonly string[] HeadShots = { "aim g_Head_collider", "tap g_Head_collider", "wait 30", "tap g_Head_collider", "wait 30",
		"tap g_Head_collider", "wait 30", "tap g_Head_collider", "until StoreScene.Open" };

	[Fact]
	public void QuickFightFindsAnOpponentTheServerPlaysAndOpensTheChallengeScreen()
	{
		using (World world = World.Veteran())
		{
			world.Play(ToChallenge);
			dynamic duel = world.Static("DuelContext", "instance");
			Assert.True(duel.fromWildcat);
			Assert.True((long)duel.opponent.Id >= 1000000000L);
			Assert.Equal("ChallengeScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			Assert.Contains("A quick fight with " + (string)duel.opponent.Name, world.Screen);
		}
	}

	// The search fails at first (the server pairs after its tries); the back key leaves the search for the saloon, and no
	// retry still due brings a challenge after it (WildcatScene.OnBack cancels them).
	[Fact]
	public void BackDuringAQuickFightsSearchReturnsToTheSaloon()
	{
		using (World world = World.Veteran())
		{
			world.Play("tap wildcatPrefab(Clone)", "until loading level WildcatScene", "until ChallengeAnyoneMessage(Count: 0)", "wait 10", "back", "wait 200");
			Assert.Equal("SaloonScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			Assert.Null(world.Static("DuelContext", "instance"));
		}
	}

	[Fact]
	public void ChallengeScreenTakesTheChosenWeaponAndItemToTheHolster()
	{
		using (World world = World.Veteran(r => { r.Guns.Add("rusty-shotgun"); r.Items["dynamite_1"] = 2; }))
		{
			world.Play(ToChallenge);
			world.Play("tap Button - OpenWeaponSelector", "tap Candidate - Weapon 1", "tap Button - OpenItemSelector",
				"tap Candidate - Item 1", "tap Button - Fight", "until OnDuelStartMessage =");
			Assert.Equal("dynamite_1", (string)world.Static("UserContext", "instance").latestUsedSecondary);
			dynamic mine = world.Static("DuelContext", "instance").myData;
			Assert.Equal("rusty-shotgun", (string)mine.Weapon.Slug);
			Assert.Equal("dynamite_1", (string)mine.Secondary_item.Slug);
		}
	}

	// The saloon's back key asks to leave town: No stays, Yes tells the server and quits (the play ends with the tap).
	[Fact]
	public void TheSaloonsBackKeyAsksToQuitAndYesQuits()
	{
		using (World world = World.Veteran())
		{
			world.Play("back", "wait 20", "tap Button_No", "wait 10");
			Assert.False((bool)world.Static("UnityEngine.EngineHost", "QuitRequested"));
			world.Play("back", "wait 20");
			Assert.Throws<Xunit.Sdk.TrueException>(() => world.Play("tap Button_Yes"));
			Assert.True((bool)world.Static("UnityEngine.EngineHost", "QuitRequested"));
			Assert.True(System.Threading.SpinWait.SpinUntil(() =>
				world.Server.Accounts.Players().Single().Player.State == PLAYER_STATE.OFFLINE, 2000));
		}
	}

	// Challenging an opponent from its profile (level 2: the challenge is open), then running from the challenge screen; the
	// screen names the chosen gun and duel item.
	[Fact]
	public void AChallengeFromAProfileThenRunningLosesTheDuelBeforeItStarts()
	{
		using (World world = World.Veteran(r => { r.Player.Level = 2; r.Guns.Add("rusty-shotgun"); r.Items["dynamite_1"] = 2; }))
		{
			world.Play("tap female", "wait 60", "tap Challenge", "until loading level ChallengeScene", "wait 70");
			Assert.Contains(" challenges Calamity Rose!", world.Screen);
			world.Play("tap Button - OpenWeaponSelector", "tap Candidate - Weapon 1", "tap Button - OpenItemSelector",
				"tap Candidate - Item 1", "wait 5");
			Assert.Contains("\"Dynamite\", \"Rusty Shotgun\"", world.Screen);
			world.Play("tap Button - Run", "until StoreScene.Open", "wait 90");
			Assert.Contains("scenes: DuelResultLost_Prefab(Clone)", world.Screen);
			dynamic result = world.Static("DuelContext", "instance").cachedDuelResultMessage;
			Assert.Equal("ESCAPE_BEFORE_DUEL", result.Result.ToString());
			Assert.Equal("Calamity Rose", (string)result.Winner.Name);
			Assert.False((bool)world.Static("DuelContext", "instance").fromWildcat);
		}
	}

	// The server refuses a challenge of a player it no longer knows (gone while the profile was open): ChallengeFailed shows
	// its alert, and the profile's challenge is open again.
	[Fact]
	public void AChallengeTheServerRefusesShowsItsAlert()
	{
		using (World world = World.Veteran(r => r.Player.Level = 2))
		{
			world.Play("tap female", "wait 60");
			lock (world.Server.Gate)
				world.Server.Accounts.Played.RemoveAll(p => p.Player.Name == "Calamity Rose");
			world.Play("tap Challenge", "until Desc: There is no such player.", "wait 10");
			dynamic dialog = world.Static("AlertDialogModule", "CurrentDialog");
			System.Type label = ((object)dialog).GetType().Assembly.GetType("UILabel");
			Assert.Contains("There is no such player.", ((System.Collections.IEnumerable)dialog.GetComponentsInChildren(label, true)).Cast<dynamic>().Select(l => (string)l.text));
			Assert.Equal(-1L, (long)world.Static("UserContext", "instance").challengedOpponentId);
			Assert.Equal("OpponentDetailScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
		}
	}

	[Fact]
	public void HolsterLoadsTheDuelAndDuelStartBeginsItWithoutAFault()
	{
		using (World world = World.Veteran())
		{
			world.Play(ToChallenge);
			world.Play(ToDuel);
			dynamic scene = world.Static("DuelManager", "duelScene");
			Assert.False((bool)scene.player.holsterFault);
			Assert.Equal((float)(double)world.Static("DuelContext", "instance").myData.Hp, (float)scene.player.currentHp);
			Assert.Contains("HolsterScene", world.Screen);
		}
	}

	[Fact]
	public void ShootingTheOpponentsHeadWinsTheDuel()
	{
		using (World world = World.Veteran())
		{
			world.Play(ToChallenge);
			world.Play(ToDuel);
			world.Play(HeadShots);
			dynamic result = world.Static("DuelContext", "instance").cachedDuelResultMessage;
			Assert.Equal(1L, (long)result.Winner.Id);
			Assert.True(world.Server.Accounts.Players().Single().Player.Money > 0);
		}
	}

	[Fact]
	public void AWonDuelShowsTheWinScreen()
	{
		using (World world = World.Veteran())
		{
			world.Play(ToChallenge);
			world.Play(ToDuel);
			world.Play(HeadShots);
			world.Play("wait 90");
			string screen = world.Screen;
			Assert.Contains("scenes: DuelResultWin_Prefab(Clone)", screen);
			Assert.Contains("CollectRewardBtn", screen);
			Assert.Contains("shot " + (string)world.Static("DuelContext", "instance").opponent.Name + " down.", screen);
		}
	}

	// The shotgun holds two shells: two shots at the sky empty it, and a third at the head is a dry shot that hurts no one.
	// Tilted down, the gun opens; a tap on each shell's indicator loads it, and tilted back the gun fires again. (The server's
	// opponent misses, so that it does not end the duel first.)
	[Fact]
	public void AnEmptyGunFiresNoMoreUntilReloaded()
	{
		using (World world = World.Veteran(r => r.Guns.Add("rusty-shotgun")))
		{
			world.Server.Content.Duel.HitChance = 0;
			world.Play(ToChallenge);
			world.Play("tap Button - OpenWeaponSelector", "tap Candidate - Weapon 1", "tap Button - Fight", "until Duel scheduled to start NOW",
				"wait 10", "tap sky", "wait 40", "tap sky", "wait 40", "aim g_Head_collider", "tap g_Head_collider", "wait 5");
			dynamic scene = world.Static("DuelManager", "duelScene");
			Assert.Equal("WeaponShotgun", scene.player.weapon.GetType().Name);
			Assert.Equal(0, (int)scene.player.weapon.currentBulletNumber);
			Assert.Equal((float)(double)world.Static("DuelContext", "instance").opponentData.Max_hp, (float)scene.opponent.currentHp);
			world.Play("tilt 0 1 0", "wait 60", "tap indicator0", "wait 20", "tap indicator1", "wait 20", "tilt 0 0 0", "wait 60");
			Assert.Equal(2, (int)scene.player.weapon.currentBulletNumber);
			Assert.Equal("AIMING", scene.player.weapon.state.ToString());
			world.Play("tap g_Head_collider", "wait 10");
			Assert.Equal(1, (int)scene.player.weapon.currentBulletNumber);
			Assert.True((float)scene.opponent.currentHp < (float)(double)world.Static("DuelContext", "instance").opponentData.Max_hp);
		}
	}

	// A dynamite chosen on the challenge screen is thrown by a tap on it: ApplyItem tells the server, which takes one from the
	// player's stock, and the opponent's hit points fall by its points.
	[Fact]
	public void ADynamiteChosenForTheDuelIsThrownAtTheOpponent()
	{
		using (World world = World.Veteran(r => r.Items["dynamite_1"] = 2))
		{
			world.Play(ToChallenge);
			world.Play("tap Button - OpenItemSelector", "tap Candidate - Item 1", "tap Button - Fight", "until Duel scheduled to start NOW",
				"wait 10", "tap dynamite_1_prefab(Clone)", "until Sending message to server: ApplyItemMessage(Item_slug: dynamite_1)", "wait 5");
			dynamic scene = world.Static("DuelManager", "duelScene");
			Assert.Equal("DynamiteItem", scene.player.item.GetType().Name);
			Assert.Equal((float)(double)world.Static("DuelContext", "instance").opponentData.Max_hp - 30f, (float)scene.opponent.currentHp);
			Assert.True(System.Threading.SpinWait.SpinUntil(() => world.Server.Accounts.Players().Single().Items["dynamite_1"] == 1, 2000));
		}
	}

	// A veteran who has had today's daily surprise, so that the result screens lead straight on.
	static World Surprised()
	{
		return World.Veteran(r => r.SurpriseDate = System.DateTime.UtcNow.ToString("yyyy-MM-dd"));
	}

	[Fact]
	public void CollectingTheRewardGoesOnThroughTheCityRewardAndTheMissionsToTheSaloon()
	{
		using (World world = Surprised())
		{
			world.Play(ToChallenge);
			world.Play(ToDuel);
			world.Play(HeadShots);
			world.Play("wait 90", "tap CollectRewardBtn", "wait 60", "tap Button - OK", "wait 20", "tap Button - OK", "wait 60",
				"tap ContinueBtn", "wait 40");
			Assert.True(world.Static("SaloonScene", "instance") != null, world.Screen);
			Assert.Equal(world.Server.Accounts.Players().Single().Player.Money, (int)world.Static("UserContext", "instance").me.Money);
		}
	}

	[Fact]
	public void APlayerWhoDoesNotFireLosesAndReturnsToTheSaloon()
	{
		using (World world = Surprised())
		{
			world.Play(ToChallenge);
			world.Play(ToDuel);
			world.Play("until StoreScene.Open", "wait 90");
			Assert.Contains("scenes: DuelResultLost_Prefab(Clone)", world.Screen);
			Assert.NotEqual(1L, (long)world.Static("DuelContext", "instance").cachedDuelResultMessage.Winner.Id);
			world.Play("tap ReturnBtn", "wait 40");
			Assert.True(world.Static("SaloonScene", "instance") != null, "SaloonScene not reached");
			Assert.Equal(0, world.Server.Accounts.Players().Single().Player.Money);
		}
	}

	// Time is up with the hit points even (the server's opponents have the player's, miss, and the player does not fire):
	// the draw screen.
	[Fact]
	public void ADuelEndingOnTimeWithEvenHitPointsIsADraw()
	{
		using (World world = Surprised())
		{
			Content content = world.Server.Content;
			content.Duel.HitChance = 0;
			content.Duel.DuelSeconds = 5;
			foreach (Content.Opponent o in content.Opponents)
				o.Hp = content.Duel.BaseHp + content.Duel.HpPerLevel * (world.Server.Accounts.Players().Single().Player.Level - 1);
			world.Play(ToChallenge);
			world.Play(ToDuel);
			world.Play("until StoreScene.Open", "wait 90");
			Assert.Contains("scenes: DuelResultDraw_Prefab(Clone)", world.Screen);
			Assert.Equal("NO_ONE_WINS", world.Static("DuelContext", "instance").cachedDuelResultMessage.Result.ToString());
			world.Play("tap ReturnBtn", "wait 40");
			Assert.True(world.Static("SaloonScene", "instance") != null, "SaloonScene not reached");
		}
	}

	[Fact]
	public void TheWinnerPutsTheLoserOnTheHitListAndRobsHim()
	{
		// Stealing opens at level 2 (TutorialUtils.NEW_FUNC_UNLOCKED_LEVELS). One energy is enough for the quick fight
		// (SaloonScene.QuikFight), and neither the duel nor robbing its loser costs any.
		using (World world = World.Veteran(r => { r.Player.Level = 2; r.Player.Energy = 1; r.EnergySince = System.DateTime.UtcNow; }))
		{
			world.Play(ToChallenge);
			world.Play(ToDuel);
			world.Play(HeadShots);
			long opponent = (long)world.Static("DuelContext", "instance").opponent.Id;
			int before = world.Server.Accounts.Players().Single().Player.Money;
			world.Play("wait 90", "tap Shitlist", "wait 20", "tap StealGoldBtn", "wait 20");
			PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Contains(opponent, me.Shitlist);
			Assert.True(me.Player.Money > before);
			Assert.Contains(opponent, (System.Collections.Generic.IEnumerable<long>)world.Static("UserContext", "instance").shitlistIdSet);
			Assert.Equal(1, me.Player.Energy);
			Assert.Equal(1, (int)world.Static("UserContext", "instance").me.Energy);
		}
	}

	[Fact]
	public void WithNoEnergyTheQuickFightOpensExhaustedWhereWaitingReturnsAndJuiceOpensTheRefill()
	{
		using (World world = World.Veteran(r => { r.Player.Energy = 0; r.EnergySince = System.DateTime.UtcNow; }))
		{
			world.Play("tap wildcatPrefab(Clone)", "wait 90");
			Assert.Contains("scenes: ExhaustedScene(Clone), SaloonScene(Clone)", world.Screen);
			world.Play("tap JustWait", "wait 30");
			Assert.Contains("scenes: SaloonScene(Clone)\n", world.Screen);
			world.Play("tap wildcatPrefab(Clone)", "wait 90", "tap GetJuiced", "wait 60");
			Assert.Contains("levels: StoreScene", world.Screen);
			Assert.Null(world.Static("DuelContext", "instance"));
		}
	}

	[Fact]
	public void PracticeTargetOpensTheShootingRange()
	{
		using (World world = World.Veteran())
		{
			world.Play("tap Practice(Clone)", "until PracticeDuelScene Start");
			Assert.Equal("PracticeDuelScene", world.Static("DuelManager", "duelScene").GetType().Name);
			Assert.Contains("levels: DuelSceneMerc", world.Screen);
		}
	}

	[Fact]
	public void AShotAtACardboardTargetKnocksItDown()
	{
		using (World world = World.Veteran())
		{
			world.Play("tap Practice(Clone)", "until PracticeDuelScene Start", "wait 60", "aim CardboardOpponent/g_Head_collider",
				"tap CardboardOpponent/g_Head_collider", "wait 30");
			System.Collections.IEnumerable targets = world.Static("PracticeDuelScene", "cardboards");
			Assert.Equal(1, targets.Cast<dynamic>().Count(t => (bool)t.isDead));
		}
	}

	// The aiming toggle flips the horizontal aim and saves it; Run leaves the range for the saloon through PreSaloonScene.
	[Fact]
	public void PracticeKeepsTheAimingSettingAndRunReturnsToTheSaloon()
	{
		using (World world = World.Veteran())
		{
			world.Play("tap Practice(Clone)", "until PracticeDuelScene Start", "wait 30", "tap FlipHorizontal", "wait 5", "tap Run",
				"until loading level PreSaloonScene", "wait 40");
			Assert.True(world.Static("SaloonScene", "instance") != null, world.Screen);
			Assert.Equal(0, (int)world.Static("UserContext", "instance").flipHorizontalControlSetting);
			Assert.Contains("FLIP_HORIZONTAL_CONTROL_SETTING\t0", System.IO.File.ReadAllText(System.IO.Path.Combine(world.Folder, "PlayerPrefs.txt")));
		}
	}

	// The guns' state table (WeaponUtils.GetDefaultStateTransitions through Weapon.ToState): a gun reloads only by way of
	// its reload steps, fires only from aiming, and a transition's callback may refuse the move.
	[Fact]
	public void TheWeaponStateTableAllowsOnlyItsMoves()
	{
		Weapon gun = new UnityEngine.GameObject("gun").AddComponent<Weapon>();
		gun.stateTransitions = WeaponUtils.GetDefaultStateTransitions();
		gun.state = gun.GetStartState();
		Assert.False(gun.ToState(WeaponState.RELOAD));
		Assert.Equal(WeaponState.AIMING, gun.state);
		foreach (WeaponState step in new[] { WeaponState.AIMING_TO_RELOAD, WeaponState.RELOAD, WeaponState.RELOAD_ANIMATING,
			WeaponState.RELOAD, WeaponState.RELOAD_TO_AIMING, WeaponState.AIMING, WeaponState.FIRING })
			Assert.True(gun.ToState(step), step.ToString());
		Assert.False(gun.ToState(WeaponState.AIMING_TO_RELOAD));
		Assert.True(gun.ToState(WeaponState.AIMING));
		((System.Collections.Hashtable)gun.stateTransitions[WeaponState.AIMING])[WeaponState.HOLD] = new WeaponUtils.StateTranstionCallback(() => false);
		Assert.False(gun.ToState(WeaponState.HOLD));
		Assert.Equal(WeaponState.AIMING, gun.state);
		Assert.True(gun.ToState(WeaponState.FIRING));
	}

	// A hit's part by its collider's name (PlayerController.ConvertColliderNameToPartColor) and its damage by the part
	// (CalculateOppDamageByPart): head, neck and hair take the head shot's damage, a limb the shot's, a pellet its share.
	[Fact]
	public void AHitsPartAndDamageFollowTheColliderAndTheGun()
	{
		PlayerController player = new UnityEngine.GameObject("player").AddComponent<PlayerController>();
		player.weapon = new UnityEngine.GameObject("gun").AddComponent<Weapon>();
		System.Reflection.BindingFlags own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
		System.Func<string, float> damage = collider => {
			object part = System.Enum.ToObject(typeof(PLAYER_PART_COLOR), (int)typeof(PlayerController).GetMethod("ConvertColliderNameToPartColor", own).Invoke(player, new object[] { collider }));
			return (float)typeof(PlayerController).GetMethod("CalculateOppDamageByPart", own).Invoke(player, new[] { part });
		};
		player.weapon.weaponDesc = new Gun { Damage_shoot = 20, Damage_head_shoot = 40, Pellets_per_bullet = 1, Effects = new byte[0] };
		Assert.Equal(40f, damage("g_Head_collider"));
		Assert.Equal(40f, damage("g_Neck_M_collider"));
		Assert.Equal(20f, damage("g_Knee_L_collider"));
		Assert.Equal(20f, damage("g_Elbow_R_collider"));
		Assert.Equal(20f, damage("g_Chest_collider"));
		Assert.Equal(0f, damage("sky"));
		player.weapon.weaponDesc = new Gun { Damage_shoot = 8, Damage_head_shoot = 16, Pellets_per_bullet = 4, Effects = new byte[0] };
		Assert.Equal(4f, damage("g_Hair_collider"));
		Assert.Equal(2f, damage("g_Root_collider"));
	}

	// The result screen a DuelResult2 opens: a draw for the codes that name no winner, else by the player's id.
	[Fact]
	public void TheResultCodeAndTheWinnerChooseTheResultScreen()
	{
		System.Reflection.MethodInfo type = typeof(DuelResult).GetMethod("GetResultType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		new DuelContext { me = new HNPlayer { Id = 7 } };
		try
		{
			System.Func<DUEL_RESULT_CODE, long, string> of = (code, winner) => (string)type.Invoke(null, new object[] {
				new DuelResult2Message { Result = code, Winner = new TPlayer { Id = winner }, Loser = new TPlayer { Id = winner == 7 ? 1000000001L : 7 } } });
			Assert.Equal("win", of(DUEL_RESULT_CODE.DUEL_FINISHED, 7));
			Assert.Equal("lost", of(DUEL_RESULT_CODE.DUEL_FINISHED, 1000000001L));
			Assert.Equal("win", of(DUEL_RESULT_CODE.ESCAPE_IN_DUEL, 7));
			Assert.Equal("draw", of(DUEL_RESULT_CODE.NO_ONE_WINS, 7));
			Assert.Equal("draw", of(DUEL_RESULT_CODE.CLIENT_DID_NOT_RESPOND, 1000000001L));
		}
		finally
		{
			DuelContext.instance = null;
		}
	}

	// A result counts as a win or a loss (DuelResult.ShouldCountWinOrLose) only against a player (not one the server plays),
	// when both sides answered, and once the tutorial's fixed steps are done.
	[Fact]
	public void OnlyDuelsAgainstPlayersThatBothAnsweredCountAsWinsOrLosses()
	{
		System.Reflection.MethodInfo counts = typeof(DuelResult).GetMethod("ShouldCountWinOrLose", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		new DuelContext { me = new HNPlayer { Id = 7 } };
		int step = TutorialUtils.currentFixedStep;
		try
		{
			System.Func<DUEL_RESULT_CODE, long, long, bool> of = (code, winner, loser) => (bool)counts.Invoke(null, new object[] {
				new DuelResult2Message { Result = code, Winner = new TPlayer { Id = winner }, Loser = new TPlayer { Id = loser } } });
			TutorialUtils.currentFixedStep = (int)TutorialUtils.TUTORIAL_FIXED_STEPS.END;
			Assert.True(of(DUEL_RESULT_CODE.DUEL_FINISHED, 7, 8));
			Assert.True(of(DUEL_RESULT_CODE.ESCAPE_IN_DUEL, 8, 7));
			Assert.False(of(DUEL_RESULT_CODE.DUEL_FINISHED, 7, 1000000001L));
			Assert.False(of(DUEL_RESULT_CODE.DUEL_FINISHED, 1000000001L, 7));
			Assert.False(of(DUEL_RESULT_CODE.LOSER_FAILED_TO_RESPOND, 7, 8));
			Assert.False(of(DUEL_RESULT_CODE.NO_ONE_WINS, 7, 8));
			TutorialUtils.currentFixedStep = (int)TutorialUtils.TUTORIAL_FIXED_STEPS.GUY_AT_TOP1;
			Assert.False(of(DUEL_RESULT_CODE.DUEL_FINISHED, 7, 8));
		}
		finally
		{
			TutorialUtils.currentFixedStep = step;
			DuelContext.instance = null;
		}
	}

	// Another connected player (a second game, in a process of its own) challenged from its avatar's profile in the saloon:
	// the challenge screen comes to it too, both fight, the server relays the challenger's shots, and both get the result.
	[Fact]
	public void APlayerChallengedByAnotherGetsTheChallengeScreenAndTheDuelsResult()
	{
		using (World world = World.Veteran(r => { r.Player.Level = 2; r.Player.Name = "Ann"; }))
		{
			string device = System.IO.Directory.CreateTempSubdirectory().FullName;
			// Its first game.
			World.Second(device, World.NewPlayer.Append("wait 60").ToArray())();
			PlayerRecord bob;
			lock (world.Server.Gate)
			{
				bob = world.Server.Accounts.Players().Single(p => p.Player.Name != "Ann");
				bob.TutorialStep = "END";
				bob.Player.Level = 2;
				bob.Player.Name = "Bob";
			}
			System.Func<string> second = World.Second(device, "until loading level SaloonScene", "wait 60",
				"until loading level ChallengeScene", "wait 70", "screen", "tap Button - Fight", "until StoreScene.Open", "wait 90", "screen");
			Assert.True(System.Threading.SpinWait.SpinUntil(() => bob.Player.State == PLAYER_STATE.FREE, 30000));
			world.Play("wait 240", "tap Opponent_" + bob.Player.Id + "/male", "wait 60", "tap Challenge", "until loading level ChallengeScene", "wait 70");
			world.Play(ToDuel);
			world.Play(HeadShots);
			dynamic result = world.Static("DuelContext", "instance").cachedDuelResultMessage;
			Assert.Equal("DUEL_FINISHED", result.Result.ToString());
			Assert.Equal("Bob", (string)result.Loser.Name);
			string log = second();
			Assert.Contains("labels: \"7\", \"Empty\", \"Rusty Revolver\", \"Ann\", \"Ann challenges Bob!\"", log);
			Assert.Contains("Got shot, damage = ", log);
			Assert.Contains("scenes: DuelResultLost_Prefab(Clone)", log);
			Assert.Contains("\"Ann shot Bob down.\"", log);
		}
	}
}
