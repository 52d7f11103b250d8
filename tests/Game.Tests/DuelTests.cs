using System.Linq;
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
}
