using System.Linq;
using GameServerStandIn;
using Xunit;

// The store (job 18): a player past the tutorial opens the store from the top HUD, browses the gun shop, previews
// and buys a gun with money, and leaves back to the saloon.
public class StoreTests
{
	[Fact]
	public void PlayerBuysAGunWithMoneyAndLeavesToTheSaloon()
	{
		using (World world = World.Veteran(r => r.Player.Money = 1000))
		{
			world.Play("tap Store", "until Resource 'before_store'", "wait 20", "tap Index_gun-shop", "wait 20",
				"tap Item-rusty-shotgun", "wait 10");
			Assert.Contains("\"Rusty Shotgun\"", world.Screen);
			world.Play("tap BuyBtn", "until Item bought = rusty-shotgun", "wait 10", "tap BackBtn", "wait 10", "tap BackBtn",
				"until loading level SaloonScene", "wait 10");
			Assert.Equal(700, (int)world.Static("UserContext", "instance").me.Money);
			PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Equal(700, me.Player.Money);
			Assert.True(me.Durations.ContainsKey("rusty-shotgun"), "the gun, bought for its hours, is not the player's");
			Assert.Equal("SaloonScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
		}
	}
}
