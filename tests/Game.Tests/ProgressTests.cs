using System.Linq;
using GameServerStandIn;
using Xunit;

// The player's progress played from the saloon: the level up after a won duel, the missions and their bosses.
public class ProgressTests
{
	// A veteran just below level 3 wins a quick fight by four shots at the head, collects, and opens the city reward.
	static readonly string[] WinAndCollect = { "tap wildcatPrefab(Clone)", "until loading level ChallengeScene", "wait 70",
		"tap Button - Fight", "until Duel scheduled to start NOW", "wait 10", "aim g_Head_collider", "tap g_Head_collider", "wait 30",
		"tap g_Head_collider", "wait 30", "tap g_Head_collider", "wait 30", "tap g_Head_collider", "until StoreScene.Open", "wait 90",
		"tap CollectRewardBtn", "wait 60", "tap Button - OK", "wait 10", "tap Button - OK", "wait 60" };

	[Fact]
	public void AWonDuelReachingTheNextLevelShowsTheLevelUpAndYeeHawGoesOnToTheMissions()
	{
		using (World world = World.Veteran(r => { r.Player.Level = 2; r.Player.Collected_level_bounty = 4990; r.Player.Level_bounty = 5000; }))
		{
			world.Play(WinAndCollect);
			Assert.Equal(3, world.Server.Accounts.Players().Single().Player.Level);
			Assert.Equal("LevelUpScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			Assert.Equal(3, (int)world.Static("UserContext", "instance").me.Level);
			Assert.Contains("+20 HP", world.Screen);
			world.Play("tap Button - OK", "wait 60");
			Assert.Equal("MissionScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
		}
	}

	// At the boss of mission 1, the board's auto-complete of step 2 takes 4 wampum and completes the mission; MissionScene
	// collects its reward and goes on to the saloon; with 0 wampum left, mission 2's step 1 gets the server's refusal.
	[Fact]
	public void AutoCompletingAMissionTakesItsPriceAndItsRewardIsCollected()
	{
		using (World world = World.Veteran(r => { r.Player.Wampum = 4; r.Missions[1] = new PlayerRecord.MissionStep { Step = 2, Wins = 1 }; }))
		{
			world.Play("tap MissionSlot1", "wait 30", "tap AutoCompleteStep2-Button", "wait 60");
			Assert.Equal(0, world.Server.Accounts.Players().Single().Player.Wampum);
			Assert.Equal("MissionScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			Assert.Contains("Mission complete!", world.Screen);
			world.Play("tap CollectRewardBtn", "wait 150", "tap ContinueBtn", "wait 60");
			Assert.Equal("SaloonScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			Assert.Equal(100, (int)world.Static("UserContext", "instance").me.Money);
			Assert.Equal(100, world.Server.Accounts.Players().Single().Player.Money);
			world.Play("tap MissionSlot2", "wait 30", "tap AutoCompleteStep1-Button", "wait 60");
			Assert.Contains("scenes: PurchaseScene(Clone)", world.Screen);
		}
	}

	// At mission 1's boss, the board's Challenge (SaloonScene.FightBossByName) and a tap on the boss's avatar in the saloon
	// each send ChallengeMissionBoss; the server's Challenged opens the challenge screen against Black Bart.
	[Theory]
	[InlineData("tap MissionSlot1", "tap ChallengeButton")]
	[InlineData("tap Boss_1/male")]
	public void ChallengingAMissionBossOpensTheChallengeScreen(params string[] taps)
	{
		using (World world = World.Veteran(r => r.Missions[1] = new PlayerRecord.MissionStep { Step = 2, Wins = 1 }))
		{
			foreach (string tap in taps)
				world.Play(tap, "wait 30");
			world.Play("wait 60");
			Assert.Equal(2000000001L, (long)world.Static("DuelContext", "instance").opponent.Id);
			Assert.Contains("You face Black Bart.", world.Screen);
		}
	}

	// The server's daily surprise (with the mission list at sign-in) is recorded; after a lost duel's result (the opponent
	// always hits the head, so the duel is over within the until) the surprise opens in its turn, and choosing it sends
	// DialogResult: the day's 2 wampum reach the record and the saloon's player.
	[Fact]
	public void TheDailySurpriseOpensAfterADuelAndItsChoiceGivesTheDaysWampum()
	{
		using (World world = World.Veteran(r => r.Player.Wampum = 3))
		{
			Assert.Equal(1, (int)world.Static("UserContext", "instance").dailySurpriseDays);
			world.Server.Content.Duel.HitChance = 1;
			world.Server.Content.Duel.HeadChance = 1;
			world.Play("tap wildcatPrefab(Clone)", "until loading level ChallengeScene", "wait 70", "tap Button - Fight", "until StoreScene.Open",
				"wait 120", "tap ReturnBtn", "wait 60");
			Assert.Equal("DailySurpriseScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			world.Play("tap Surprise", "wait 90");
			Assert.Equal(5, world.Server.Accounts.Players().Single().Player.Wampum);
			Assert.Equal(5, (int)world.Static("UserContext", "instance").me.Wampum);
			Assert.Equal("SaloonScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			// The result screen under the surprise, gone with the saloon's load, no longer hears taps (a next Return ran twice).
			Assert.False((bool)world.Static("DuelResult", "instance").Enable);
		}
	}

	// A mission's experience that reaches the next level comes with its level-up (Mission_progress.Level_info): the
	// collect goes on to LevelUpScene.
	[Fact]
	public void AMissionsExperienceReachingTheNextLevelShowsTheLevelUpAfterTheCollect()
	{
		using (World world = World.Veteran(r => { r.Player.Wampum = 4; r.Player.Collected_level_bounty = 1990; r.Missions[1] = new PlayerRecord.MissionStep { Step = 2, Wins = 1 }; }))
		{
			world.Play("tap MissionSlot1", "wait 30", "tap AutoCompleteStep2-Button", "wait 60", "tap CollectRewardBtn", "wait 150");
			Assert.Equal(2, world.Server.Accounts.Players().Single().Player.Level);
			Assert.Equal("LevelUpScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
		}
	}

	// Beating mission 1's boss in a duel completes the mission; its experience (not the duel's) reaches level 2, so the
	// result's Mission_progress carries the level-up, which follows the duel's rewards.
	[Fact]
	public void BeatingABossWhoseMissionReachesTheNextLevelShowsTheLevelUp()
	{
		using (World world = World.Veteran(r => { r.Player.Collected_level_bounty = 1760; r.Missions[1] = new PlayerRecord.MissionStep { Step = 2, Wins = 1 }; }))
		{
			world.Play(new[] { "tap Boss_1/male" }.Concat(WinAndCollect.Skip(1)).ToArray());
			Assert.Equal(2, world.Server.Accounts.Players().Single().Player.Level);
			Assert.Equal("LevelUpScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
		}
	}

	// A level-up that unlocks an item lists it (LevelUpMessage.Equip_slugs); its button opens the store's popup on that item,
	// which the player, now at level 5, buys.
	[Fact]
	public void ALevelUpsUnlockedItemOpensTheStoreOnThatItem()
	{
		using (World world = World.Veteran(r => { r.Player.Wampum = 14; r.Player.Level = 4; r.Player.Level_bounty = 14000;
			r.Player.Collected_level_bounty = 13990; r.Missions[1] = new PlayerRecord.MissionStep { Step = 2, Wins = 1 }; }))
		{
			world.Play("tap MissionSlot1", "wait 30", "tap AutoCompleteStep2-Button", "wait 60", "tap CollectRewardBtn", "wait 150",
				"tap Button - StoreDuelItem - armor_2", "wait 60");
			Assert.Equal("StoreScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			Assert.Contains("\"Iron Armor\"", world.Screen);
			world.Play("tap BuyBtn", "until Item bought = armor_2");
			Assert.Equal(1, world.Server.Accounts.Players().Single().Items["armor_2"]);
		}
	}

	// After a won duel the level-up lies on the city reward and the result: its unlocked item opens the store's popup there
	// too, and leaving the store reopens the level-up.
	[Fact]
	public void AWonDuelsLevelUpOpensTheStoreOnItsUnlockedItemAndLeavingReopensTheLevelUp()
	{
		using (World world = World.Veteran(r => { r.Player.Level = 4; r.Player.Collected_level_bounty = 13990; r.Player.Level_bounty = 14000; }))
		{
			world.Play(WinAndCollect);
			world.Play("tap Button - StoreDuelItem - armor_2", "wait 60");
			Assert.Contains("scenes: StoreScene\n", world.Screen);
			Assert.Contains("\"Iron Armor\"", world.Screen);
			world.Play("tap BackBtn", "wait 10", "tap BackBtn", "wait 10", "tap BackBtn", "wait 30");
			Assert.Contains("scenes: LevelUpPrefab(Clone), StoreScene\n", world.Screen);
		}
	}

	// MissionManager's update options: the ones that compare keep the old missions, ClearOldData drops them, Default keeps
	// what there is; a mission of another id in a slot replaces the slot's mission. The daily surprise's record: the day
	// from the title and the pairs by day, none from a dialog without items; its turn comes only after a play.
	[Fact]
	public void MissionUpdateOptionsAndTheDailySurprisesRecord()
	{
		new UserContext(new HNPlayer());
		MissionManager missions = UserContext.instance.missionManager;
		TMissionInfo first = new TMissionInfo { Mission_id = 1, Mission_slot = 1, Mission_step_progress_desc = "0 of 1 duels won",
			Mission_boss_desc = new TMissionBossDesc { Mission_id = 1, Name = "Black Bart", Boss_id = 2000000001 } };
		missions.UpdateMissionInfo(new System.Collections.Generic.List<TMissionInfo> { first });
		Assert.False(missions.hasOldMissionData);
		missions.UpdateMissionInfo(new System.Collections.Generic.List<TMissionInfo> { first }, MissionManager.UpdateMissionOption.AUTO_COMPLETE);
		Assert.True(missions.hasOldMissionData);
		missions.UpdateMissionInfo(new System.Collections.Generic.List<TMissionInfo>(), MissionManager.UpdateMissionOption.Default);
		Assert.True(missions.hasOldMissionData);
		missions.ProcessUpdateMissionOption(MissionManager.UpdateMissionOption.ClearOldData);
		Assert.False(missions.hasOldMissionData);
		TMissionInfo other = new TMissionInfo { Mission_id = 3, Mission_slot = 1, Mission_step_progress_desc = "0 of 2 duels won",
			Mission_boss_desc = new TMissionBossDesc { Mission_id = 3, Name = "Belle Starr", Boss_id = 2000000002 } };
		missions.UpdateMissionInfo(new System.Collections.Generic.List<TMissionInfo> { other });
		Assert.Equal(3, missions.GetMissionBySlot(1).MissionGUID);

		AlertDialogModule.RecordDailySurprise(new TDialog { Slug = "daily_surprise", Title = "2", Items = new System.Collections.Generic.List<string>() });
		Assert.Null(UserContext.instance.dailySurpriseItem);
		AlertDialogModule.RecordDailySurprise(new TDialog { Slug = "daily_surprise", Title = "2",
			Items = new System.Collections.Generic.List<string> { "wampum", "wampum_pack_small", "dynamite_1", "lasso_1" } });
		Assert.Equal(2, UserContext.instance.dailySurpriseDays);
		Assert.Equal(new[] { "dynamite_1", "lasso_1" }, UserContext.instance.dailySurpriseItem["21"]);
		Assert.True(AlertDialogModule.IsDailySurpriseMessage("daily_surprise_week"));
	}

	// A mission's state: an activated boss step raises its boss, a waiting one does not; a boss stays while its mission keeps
	// its id and leaves with a mission of another id in the slot; the old copy (AUTO_COMPLETE) keeps the state before.
	[Fact]
	public void MissionStatesRaiseAndDropTheirBosses()
	{
		new UserContext(new HNPlayer());
		MissionManager missions = UserContext.instance.missionManager;
		TMissionInfo waiting = new TMissionInfo { Mission_id = 1, Mission_slot = 1, Mission_state = MissionState.WAITING,
			Mission_step_type = MissionStepType.BOSS, Mission_step_progress_desc = "1 of 1 duels won",
			Mission_boss_desc = new TMissionBossDesc { Mission_id = 1, Name = "Black Bart", Boss_id = 2000000001 } };
		missions.UpdateMissionInfo(new System.Collections.Generic.List<TMissionInfo> { waiting });
		Assert.False(missions.IsBoss(2000000001));
		Assert.Equal("1/1 duels won", missions.GetMissionBySlot(1).MissionStepProgressDesc);
		waiting.Mission_state = MissionState.ACTIVATED;
		missions.UpdateMissionInfo(new System.Collections.Generic.List<TMissionInfo> { waiting });
		Assert.True(missions.IsBoss(2000000001));
		waiting.Mission_state = MissionState.COMPLETED;
		missions.UpdateMissionInfo(new System.Collections.Generic.List<TMissionInfo> { waiting }, MissionManager.UpdateMissionOption.AUTO_COMPLETE);
		Assert.True(missions.IsBoss(2000000001));
		Assert.Equal(MissionState.ACTIVATED, missions.GetOldMissionBySlot(1).MissionState);
		Assert.Equal(MissionState.COMPLETED, missions.GetMissionBySlot(1).MissionState);
		missions.UpdateMissionInfo(new System.Collections.Generic.List<TMissionInfo> { new TMissionInfo { Mission_id = 2, Mission_slot = 1,
			Mission_step_progress_desc = "0 of 3 duels won", Mission_boss_desc = new TMissionBossDesc { Mission_id = 2, Boss_id = 2000000002 } } });
		Assert.False(missions.IsBoss(2000000001));
		Assert.Equal(0, missions.GetCurrentBossesCount());
	}

	// The level-up's rewards: the hit points as sent, the unlocked items as sent, the dresses of the player's own gender only,
	// and the functions that open at the new level (none at a level that opens nothing).
	[Fact]
	public void LevelUpRewardsFollowTheLevelAndTheGender()
	{
		new UserContext(new HNPlayer { Is_female = true });
		LevelUpScene scene = (LevelUpScene)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(LevelUpScene));
		System.Reflection.BindingFlags own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
		System.Func<LevelUpMessage, System.Collections.Hashtable> rewards = level => {
			typeof(LevelUpScene).GetField("levelInfo", own).SetValue(scene, level);
			return (System.Collections.Hashtable)typeof(LevelUpScene).GetMethod("PopulateData", own).Invoke(scene, null);
		};
		System.Collections.Hashtable data = rewards(new LevelUpMessage { Level = 2, Hp_increase = 20,
			Equip_slugs = System.Text.Encoding.UTF8.GetBytes("{\"armor_2\":\"indian-trading-post\"}"),
			Wear_slugs = System.Text.Encoding.UTF8.GetBytes("{\"male_hat_la001_01_preset01\":\"western-wear\",\"female_hat_la001_1_preset01\":\"western-wear\"}") });
		Assert.Equal((short)20, data["hp_key"]);
		Assert.Equal("indian-trading-post", ((System.Collections.Hashtable)data["unlocked_items"])["armor_2"]);
		System.Collections.Hashtable dresses = (System.Collections.Hashtable)data["unlocked_dresses"];
		Assert.Equal(new object[] { "female_hat_la001_1_preset01" }, dresses.Keys.Cast<object>().ToArray());
		Assert.True(((System.Collections.Hashtable)data["unlocked_funcs"]).ContainsKey(TutorialUtils.LOCKED_BUTTONS.STEAL_GOLD));
		data = rewards(new LevelUpMessage { Level = 4, Hp_increase = 20 });
		Assert.Empty((System.Collections.Hashtable)data["unlocked_items"]);
		Assert.Empty((System.Collections.Hashtable)data["unlocked_dresses"]);
		Assert.Empty((System.Collections.Hashtable)data["unlocked_funcs"]);
	}
}
