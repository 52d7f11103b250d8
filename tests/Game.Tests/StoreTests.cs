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

	// A locked item shows its lock; one bought with wampum is the player's; one too dear gets the not-enough prompt,
	// whose Get wampum opens the purchase screen.
	[Fact]
	public void PlayerBuysWithWampumMeetsALockAndRunsShortOfWampum()
	{
		using (World world = World.Veteran(r => r.Player.Wampum = 7))
		{
			world.Play("tap Store", "until Resource 'before_store'", "wait 20", "tap Index_indian-trading-post", "wait 20",
				"tap Item-armor_2", "wait 15");
			Assert.Equal("Reach level 5 to buy Iron Armor.", (string)world.Static("AlertDialogModule", "immediateDialogs").First.Value.message);
			world.Play("tap Button_OK", "wait 15", "tap Item-armor_1", "wait 10", "tap BuyBtn", "until Item bought = armor_1", "wait 10");
			Assert.Equal(2, (int)world.Static("UserContext", "instance").me.Wampum);
			PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Equal(2, me.Player.Wampum);
			Assert.Equal(1, me.Items["armor_1"]);
			world.Play("tap BackBtn", "wait 15", "tap Item-teeth_1", "wait 10", "tap BuyBtn", "until You do not have enough wampum",
				"wait 15", "tap Button_Get wampum", "wait 30");
			Assert.Equal("PurchaseScene", world.Static("HNSceneManager", "instance").currentScene.GetType().BaseType.Name);
			Assert.Contains("\"Your wampum is too damn low!\"", world.Screen);
			Assert.Equal(2, world.Server.Accounts.Players().Single().Player.Wampum);
		}
	}
}
