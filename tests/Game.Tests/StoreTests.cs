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

	// Buying wampum (job 19): the purchase screen lists the server's packs at the billing's prices; the billing does not
	// pay, so the game shows the failure and the wampum stays.
	[Fact]
	public void PlayerBuysWampumButTheBillingDoesNotPay()
	{
		using (World world = World.Veteran(r => r.Player.Wampum = 5))
		{
			world.Play("tap GetMoreWampum", "wait 20");
			Assert.Contains("\"$4.99\"", world.Screen);
			world.Play("tap Product-wampum_pack_small", "until HandleProductsEvent====PurchaseFailed", "wait 10");
			Assert.Equal("The purchase could not be made. Please try again later.",
				(string)world.Static("AlertDialogModule", "immediateDialogs").First.Value.message);
			Assert.Equal(5, (int)world.Static("UserContext", "instance").me.Wampum);
			Assert.Equal(5, world.Server.Accounts.Players().Single().Player.Wampum);
		}
	}

	// Paid by the billing (set by the test), the purchase is finished at the server, which credits the pack's wampum.
	[Fact]
	public void PaidWampumPurchaseIsCreditedByTheServer()
	{
		using (World world = World.Veteran(r => r.Player.Wampum = 5))
		{
			((object)world.Static("AppController", "instance")).GetType().Assembly.GetType("GoogleIAB").GetField("Paid").SetValue(null, true);
			world.Play("tap GetMoreWampum", "wait 20", "tap Product-wampum_pack_large",
				"until HandleProductsEvent====PurchaseSucceeded", "wait 10");
			Assert.Equal(125, (int)world.Static("UserContext", "instance").me.Wampum);
			Assert.Equal(125, world.Server.Accounts.Players().Single().Player.Wampum);
			Assert.Contains("\"125\"", world.Screen);
		}
	}

	// Free wampum (job 20): the saloon's ATM offers a video and the offer wall, the purchase screen the Tapjoy wall; the ad
	// services have no offers: the game says there is no video, the walls close, and nothing is credited.
	[Fact]
	public void PlayerLooksForFreeWampumButThereAreNoOffers()
	{
		using (World world = World.Veteran(r => r.Player.Wampum = 5))
		{
			world.Play("tap atm", "wait 20");
			Assert.Equal("Watch a video or check the daily offers to earn free wampum.",
				(string)world.Static("AlertDialogModule", "immediateDialogs").First.Value.message);
			world.Play("tap Button_Watch a video", "wait 30");
			Assert.Equal("There are no videos to watch right now. Try again later.",
				(string)world.Static("AlertDialogModule", "immediateDialogs").First.Value.message);
			world.Play("tap Button_OK", "wait 15", "tap atm", "wait 20", "tap Button_Daily offers",
				"wait 15", "tap GetMoreWampum", "wait 20", "tap GetFree", "wait 30");
			Assert.Equal(5, (int)world.Static("UserContext", "instance").me.Wampum);
			Assert.Equal(5, world.Server.Accounts.Players().Single().Player.Wampum);
		}
	}

	// The store's special items (job 18): an empty new name is refused by the game itself, a name is bought with wampum; the
	// gender change and the energy refill are bought and take effect.
	[Fact]
	public void PlayerChangesNameAndGenderAndRefillsEnergy()
	{
		using (World world = World.Veteran(r => { r.Player.Wampum = 20; r.Player.Energy = 3; }))
		{
			world.Play("tap Store", "until Resource 'before_store'", "wait 20", "tap Index_general-store", "wait 20", "tap CategorySpecial",
				"wait 20", "tap Item-change_username", "wait 10", "tap BuyBtn", "wait 15", "tap Button_OK", "wait 15");
			Assert.Equal(20, world.Server.Accounts.Players().Single().Player.Wampum);
			world.Play("tap BuyBtn", "wait 15", "type Input Wyatt", "tap Button_OK", "wait 20", "tap Item-change_gender", "wait 10",
				"tap BuyBtn", "wait 15", "tap Button_Yes", "until Item bought = change_gender", "wait 30", "tap Item-energy_refill", "wait 10",
				"tap BuyBtn", "until Item bought = energy_refill", "wait 10");
			dynamic me = world.Static("UserContext", "instance").me;
			Assert.Equal("Wyatt", (string)me.Name);
			Assert.True((bool)me.Is_female);
			Assert.Equal(10, (int)me.Energy);
			Assert.Equal(8, (int)me.Wampum);
			PlayerRecord record = world.Server.Accounts.Players().Single();
			Assert.Equal("Wyatt", record.Player.Name);
			Assert.True(record.Player.Is_female);
			Assert.Equal(10, record.Player.Energy);
			Assert.Equal(8, record.Player.Wampum);
		}
	}

	// Rules of prices, currencies and locks: an item priced in wampum takes only wampum, a level-5 item is open at level 5,
	// and a gun too dear for the player's money is refused with nothing taken.
	[Fact]
	public void PricesTakeTheirCurrencyAndLocksFollowTheLevel()
	{
		using (World world = World.Veteran(r => { r.Player.Level = 5; r.Player.Wampum = 12; r.Player.Money = 100; }))
		{
			world.Play("tap Store", "until Resource 'before_store'", "wait 20", "tap Index_indian-trading-post", "wait 20", "tap Item-armor_2",
				"wait 15", "tap BuyBtn", "until Item bought = armor_2", "wait 10", "tap BackBtn", "wait 15", "tap Index_gun-shop", "wait 20",
				"tap Item-rusty-shotgun", "wait 10", "tap BuyBtn", "wait 30");
			PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Equal(1, me.Items["armor_2"]);
			Assert.Equal(2, me.Player.Wampum);
			Assert.Equal(100, me.Player.Money);
			Assert.False(me.Durations.ContainsKey("rusty-shotgun"), "a gun too dear was sold");
			Assert.Equal(100, (int)world.Static("UserContext", "instance").me.Money);
			Assert.Equal(2, (int)world.Static("UserContext", "instance").me.Wampum);
		}
	}
}
