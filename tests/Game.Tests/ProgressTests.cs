using System.Linq;
using Xunit;

// The player's progress played from the saloon: the level up after a won duel.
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
}
