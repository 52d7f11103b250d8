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
			Assert.Equal(3, (int)world.Server.Accounts.Players().Single().Player.Level);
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
			Assert.Equal(0, (int)world.Server.Accounts.Players().Single().Player.Wampum);
			Assert.Equal("MissionScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			Assert.Contains("Mission complete!", world.Screen);
			world.Play("tap CollectRewardBtn", "wait 150", "tap ContinueBtn", "wait 60");
			Assert.Equal("SaloonScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			Assert.Equal(100, (int)world.Static("UserContext", "instance").me.Money);
			Assert.Equal(100, (int)world.Server.Accounts.Players().Single().Player.Money);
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

	// The server's daily surprise (with the mission list at sign-in) is recorded; after a lost duel's result the surprise
	// opens in its turn, and choosing it sends DialogResult: the day's 2 wampum reach the record and the saloon's player.
	[Fact]
	public void TheDailySurpriseOpensAfterADuelAndItsChoiceGivesTheDaysWampum()
	{
		using (World world = World.Veteran(r => r.Player.Wampum = 3))
		{
			Assert.Equal(1, (int)world.Static("UserContext", "instance").dailySurpriseDays);
			world.Play("tap wildcatPrefab(Clone)", "until loading level ChallengeScene", "wait 70", "tap Button - Fight", "until StoreScene.Open",
				"wait 120", "tap ReturnBtn", "wait 60");
			Assert.Equal("DailySurpriseScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
			world.Play("tap Surprise", "wait 90");
			Assert.Equal(5, (int)world.Server.Accounts.Players().Single().Player.Wampum);
			Assert.Equal(5, (int)world.Static("UserContext", "instance").me.Wampum);
			Assert.Equal("SaloonScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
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
			Assert.Equal(2, (int)world.Server.Accounts.Players().Single().Player.Level);
			Assert.Equal("LevelUpScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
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
}
