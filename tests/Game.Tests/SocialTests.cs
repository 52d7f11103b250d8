using System.Linq;
using Xunit;

// The social jobs as a player past the tutorial plays them from the saloon: the top HUD and the player's profile.
public class SocialTests
{
	static string Top(World world) { return (string)world.Static("HNSceneManager", "instance").currentScene.GetType().Name; }

	[Fact]
	public void MyDetailTabShowsThePlayerAndOpensTheProfileAndItsScenes()
	{
		using (World world = World.Veteran(r => { r.Player.Name = "Tex"; r.Player.Money = 500; r.Player.Wampum = 20; }))
		{
			dynamic tab = world.Static("SaloonScene", "instance").myDetailTab.viewController;
			Assert.Equal("Tex", (string)tab.nameLabel.text);
			Assert.Equal("10/10", (string)tab.energyNumLabel.text);
			world.Play("tap PersonalDetail", "wait 10");
			Assert.Equal("MyDetailScene", Top(world));
			Assert.Contains("\"500\", \"20\"", world.Screen);
			world.Play("tap Social", "wait 10");
			Assert.Equal("AddFriendScene", Top(world));
			world.Play("tap Back", "wait 10", "tap ViewJournal", "wait 10");
			Assert.Equal("JournalScene", Top(world));
		}
	}

	// The id field is as wide as the player's own id (AddFriendViewController.LoadData), so the player's id is given the
	// width of the server's opponents' ids.
	[Fact]
	public void AddFriendByIdPutsThePlayerOnTheHitList()
	{
		using (World world = World.Veteran(r => r.Player.Hn_id = 1000000099))
		{
			world.Play("tap PersonalDetail", "wait 10", "tap Social", "wait 10", "type input 1000000001", "tap AddToShitlistBtn", "wait 10");
			Assert.Equal(new[] { 1000000001L }, world.Server.Accounts.Players().Single().Shitlist);
			Assert.Contains(1000000001L, (System.Collections.Generic.HashSet<long>)world.Static("UserContext", "instance").shitlistIdSet);
			world.Play("tap OK", "wait 5", "tap Back", "wait 10", "tap ViewShitlist", "wait 10");
			Assert.Equal("ShitlistScene", Top(world));
		}
	}
}
