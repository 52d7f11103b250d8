using System.Linq;
using GameServerStandIn;
using Xunit;

// The store: a player past the tutorial opens the store from the top HUD, browses the gun shop, previews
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

	// A hat previewed on the character, bought with money and worn: leaving the store sends ChangeDressing (and ListGun),
	// and the server keeps the hat in the player's dressing.
	[Fact]
	public void PlayerWearsABoughtHatAndLeavesWithIt()
	{
		using (World world = World.Veteran(r => r.Player.Money = 1000))
		{
			world.Play("tap Store", "until Resource 'before_store'", "wait 20", "tap Index_western-wear", "wait 20",
				"tap Item-male_hat_la001_01_preset01", "wait 10", "tap BuyBtn", "until Item bought", "wait 10", "tap UseBtn", "wait 10",
				"tap BackBtn", "wait 10", "tap BackBtn", "until loading level SaloonScene", "wait 10");
			PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Equal(880, me.Player.Money);
			Assert.Contains("\"hat\":\"male_hat_la001_01_preset01\"", System.Text.Encoding.UTF8.GetString(me.Player.Dressing));
			Assert.Equal("SaloonScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
		}
	}

	// Out of energy, the quick fight's exhausted screen links to the store (general-store-popup?slug=energy_refill): the store
	// opens on the general store's special category with the refill popped up, and buying it fills the energy.
	[Fact]
	public void TheExhaustedScreensLinkOpensTheStoreOnTheEnergyRefill()
	{
		using (World world = World.Veteran(r => { r.Player.Energy = 0; r.EnergySince = System.DateTime.UtcNow; r.Player.Wampum = 5; }))
		{
			world.Play("tap wildcatPrefab(Clone)", "wait 60", "tap GetJuiced", "until StoreScene.Open", "wait 120");
			Assert.Contains("\"Energy Refill\"", world.Screen);
			world.Play("tap BuyBtn", "until Item bought = energy_refill", "wait 10");
			Assert.Equal(10, world.Server.Accounts.Players().Single().Player.Energy);
			Assert.Equal(3, (int)world.Static("UserContext", "instance").me.Wampum);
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

	// Buying wampum: the purchase screen lists the server's packs at the billing's prices; the billing does not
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

	// Free wampum: the saloon's ATM offers a video and the offer wall, the purchase screen the Tapjoy wall; the ad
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

	// The store's special items: an empty new name is refused by the game itself, a name is bought with wampum; the
	// gender change and the energy refill are bought and take effect; the top bar shows the new name and energy at once, and
	// its profile button opens the profile.
	[Fact]
	public void PlayerChangesNameAndGenderAndRefillsEnergy()
	{
		using (World world = World.Veteran(r => { r.Player.Wampum = 20; r.Player.Energy = 3; r.EnergySince = System.DateTime.UtcNow; }))
		{
			world.Play("tap Store", "until Resource 'before_store'", "wait 20", "tap Index_general-store", "wait 20", "tap CategorySpecial",
				"wait 20", "tap Item-change_username", "wait 10", "tap BuyBtn", "wait 15", "tap Button_OK", "wait 15");
			Assert.Equal(20, world.Server.Accounts.Players().Single().Player.Wampum);
			world.Play("tap BuyBtn", "wait 15", "type Input Wyatt", "tap Button_OK", "wait 20");
			Assert.Contains("\"Wyatt\", \"$0\"", world.Screen);
			world.Play("tap Item-change_gender", "wait 10",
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
			Assert.Contains("\"10/10\"", world.Screen);
			world.Play("tap PersonalDetail", "wait 60");
			Assert.Equal("MyDetailScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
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

	// The store's links and slugs, on the catalogue the game reads: a link names its page before "-popup" or "?" (an unknown
	// page none), the popped item lies in its page's categories, each gender sees its own wear, a slug has its title; an
	// item at the player's level is new (the store's badge) until seen, and items below the level of the first visit are not.
	[Fact]
	public void StoreLinksAndSlugsFindTheirPagesItemsAndBadges()
	{
		System.Environment.SetEnvironmentVariable("UNITY_STANDIN_DATA", System.IO.Directory.CreateTempSubdirectory().FullName);
		UnityEngine.EngineHost.Reset();
		System.Func<string, System.Xml.XmlDocument> xml = name => {
			System.Xml.XmlDocument document = new System.Xml.XmlDocument();
			document.Load(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data", "assets", "StoreItems", name));
			return document;
		};
		UserContext.storeInfo = new StoreInfo(xml("items.xml"), xml("item_strings_English.xml"), xml("cloths.xml"), xml("clothesgangs.xml"));
		new UserContext(new HNPlayer { Level = 5 });
		System.Reflection.MethodInfo page = typeof(StoreScene).GetMethod("FetchPageInfo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		StoreScene.storeItemLink = "general-store-popup?slug=energy_refill";
		Assert.NotNull(((StoreGenderFreePageInfo)page.Invoke(null, null)).GetCategoryInfo("special").GetItemInfo("energy_refill"));
		StoreScene.storeItemLink = "gun-shop?from=saloon";
		Assert.Equal("gun-shop", ((StoreGenderFreePageInfo)page.Invoke(null, null)).name);
		StoreScene.storeItemLink = "expression";
		Assert.Null(page.Invoke(null, null));
		StoreGenderFreePageInfo wear = UserContext.storeInfo.GetPageInfo("western-wear").GetGenderFreePageInfo(false);
		Assert.NotNull(wear.GetCategoryInfo("hat").GetItemInfo("male_hat_la001_01_preset01"));
		Assert.Null(wear.GetCategoryInfo("hat").GetItemInfo("female_hat_la001_1_preset01"));
		Assert.Equal("Energy Refill", UserContext.storeInfo.GetItemTitleBySlug("energy_refill"));
		Assert.Equal(string.Empty, UserContext.storeInfo.GetItemTitleBySlug("golden_spurs"));
		Assert.Equal(new[] { "rusty-revolver", "rusty-shotgun" }, UserContext.storeInfo.GetGunSlugs());

		UserContext.instance.itemDict = new System.Collections.Generic.Dictionary<string, TItem> {
			{ "armor_1", new TItem { Slug = "armor_1", Required_level = 1 } }, { "teeth_1", new TItem { Slug = "teeth_1", Required_level = 1 } },
			{ "armor_2", new TItem { Slug = "armor_2", Required_level = 5 } } };
		Assert.Equal(1, UserContext.storeInfo.GetStorePageNotSeen("indian-trading-post"));
		UserContext.storeInfo.SetStoreItemSeen("armor_2");
		Assert.Equal(0, UserContext.storeInfo.GetStorePageNotSeen("indian-trading-post"));
	}

	// The purchase flow's states as the billing helper tells the purchase screen: the store's prices for the server's packs,
	// an unpaid purchase failed, the server's finish succeeded with the player's wampum, or refused: failed.
	[Fact]
	public void ThePurchaseFlowTellsPricesFailuresAndTheServersFinish()
	{
		UnityEngine.EngineHost.Reset();
		System.Collections.Generic.List<string> events = new System.Collections.Generic.List<string>();
		Callback<string, string> hear = (name, param) => events.Add(name + ":" + param);
		Messenger.AddListener<string, string>(MessengerEventType.PRODUCTS_EVENT, hear);
		try
		{
			HNGoogleIABHelper helper = new UnityEngine.GameObject("AppController").AddComponent<HNGoogleIABHelper>();
			helper.RequestProducts(new System.Collections.Generic.List<TWampum> { new TWampum { Wid = "wampum_pack_small" }, new TWampum { Wid = "wampum_pack_large" } });
			Assert.Equal("$9.99", helper.WProducts[helper.WProductIds["wampum_pack_large"]].price);
			helper.PurchaseProduct("wampum_pack_small", "1:wampum_pack_small:nonce");
			helper.OnIABv3FinishTransactionResponseMessage(new IABv3FinishTransactionResponseMessage { Result_code = IAB_FINISH_TRANS_CODE.SUCCESS, Wampum = 125 });
			helper.OnIABv3FinishTransactionResponseMessage(new IABv3FinishTransactionResponseMessage { Result_code = IAB_FINISH_TRANS_CODE.FAILURE, Wampum = 5 });
			string failed = "PurchaseFailed:" + HNStrings.Get(HNString.INAPP_PURCHASE_TRY_LATER);
			Assert.Equal(new[] { "GetWampumProductsSucceeded:", failed, "PurchaseSucceeded:125", failed }, events);
		}
		finally
		{
			Messenger.RemoveListener<string, string>(MessengerEventType.PRODUCTS_EVENT, hear);
		}
	}
}
