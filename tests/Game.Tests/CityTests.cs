using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

// The city's jobs: my city (taking, upgrading, speeding up and collecting buildings, unlocking a district), gang buildings,
// the city reward after a won duel and creating a gang; then the rules they rest on.
public class CityTests
{
	// Calls a static method of the game's, e.g. CityScene.Open, as the screen that opens it does.
	static void Call(World world, string type, string method, params object[] args)
	{
		Type t = ((object)world.Static("HNSceneManager", "instance")).GetType().Assembly.GetType(type);
		t.GetMethods().First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(null, args);
	}

	// A player in a gang (the server tells the gang at sign-in): the saloon's hideout opens the city. Once the building's
	// countdown runs out the client asks the server for its state again.
	[Fact]
	public void MyCityTakesABuilding()
	{
		using (World world = World.Veteran(r => { r.Creds = 500; r.GangName = "Daltons"; r.GangTag = "DAL"; }))
		{
			world.Play("tap gang-hideout", "until loading level CityScene", "wait 30", "tap general_store", "wait 10", "tap UpgradeButton", "wait 10");
			PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Equal("TAKING", me.CityBuildings[2].State.ToString());
			Assert.Equal(450, me.Creds);
			Assert.Equal(450, (int)world.Static("UserContext", "instance").City_state.Creds);
			dynamic store = ((IEnumerable)world.Static("CityScene", "instance").buildings).Cast<dynamic>().Single(b => (string)b.state.Slug == "general_store");
			Assert.Equal("TAKING", store.state.State.ToString());
			// Taken, the store reopens as the take left it (CityScene.ReopenDialogId), which collects its yield: it produces.
			world.Play("until CityBuildingStateMessage(Building_id: 2", "wait 10");
			Assert.Equal("UPGRADE_READY", store.state.State.ToString());
			Assert.Equal(490, me.Creds);
			Assert.Equal(490, (int)world.Static("UserContext", "instance").City_state.Creds);
		}
	}

	// A building to be built (BUILDING_REQUESTING): its dialog offers its build option, whose own dialog builds it for creds;
	// it reopens as BUILDING (the speed-up bar), and once built it is taken: reopened, it collects its yield.
	[Fact]
	public void MyCityBuildsABuilding()
	{
		using (World world = World.Veteran(r => r.Creds = 500))
		{
			Call(world, "CityScene", "Open");
			world.Play("wait 30", "tap gold_mine", "wait 30", "tap Button_gold_mine", "wait 30", "tap Button_Build!", "wait 10");
			PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Equal("BUILDING", me.CityBuildings[6].State.ToString());
			Assert.Equal(420, me.Creds);
			Assert.NotNull(world.Static("BarController", "instance"));
			dynamic mine = ((IEnumerable)world.Static("CityScene", "instance").buildings).Cast<dynamic>().Single(b => (string)b.state.Slug == "gold_mine");
			world.Play("until CityBuildingStateMessage(Building_id: 6", "wait 10");
			Assert.Equal("UPGRADE_READY", mine.state.State.ToString());
			Assert.Equal(450, me.Creds);
			Assert.Equal(450, (int)world.Static("UserContext", "instance").City_state.Creds);
		}
	}

	// Too few creds and too little wampum to buy them out: the dialog's finish opens the purchase screen.
	[Fact]
	public void MyCityWithTooLittleToTakeOpensThePurchaseScreen()
	{
		using (World world = World.Veteran(r => { r.Creds = 10; r.Player.Wampum = 1; }))
		{
			Call(world, "CityScene", "Open");
			world.Play("wait 30", "tap general_store", "wait 10", "tap UpgradeButton", "wait 10", "tap FinishButton", "wait 20");
			Assert.StartsWith("scenes: PurchaseScene(Clone)", world.Screen.Split('\n').First(l => l.StartsWith("scenes:")));
			Assert.False(world.Server.Accounts.Players().Single().CityBuildings.ContainsKey(2));
		}
	}

	// The saloon producing (ready to upgrade) for a minute yet, and the general store's yield waiting to be collected.
	static void Producing(PlayerRecord r)
	{
		r.Creds = 500;
		r.Player.Wampum = 10;
		r.CityBuildings[1] = new PlayerRecord.CityBuildingRecord { State = CITYBUILDING_STATE.UPGRADE_READY, Start = GameServer.Epoch(DateTime.UtcNow) + 60 };
		r.CityBuildings[2] = new PlayerRecord.CityBuildingRecord { State = CITYBUILDING_STATE.TAKEN };
	}

	[Fact]
	public void MyCityUpgradesSpeedsUpAndCollectsAll()
	{
		using (World world = World.Veteran(Producing))
		{
			Call(world, "CityScene", "Open");
			world.Play("wait 30", "tap saloon", "wait 10", "tap UpgradeButton", "wait 10", "tap Expansions", "wait 10");
			// The expansions report lists the one building at work.
			Assert.Single(world.Static("ExpansionsReportController", "instance").clippingPanel.GetComponentsInChildren(
				((object)world.Static("CityScene", "instance")).GetType().Assembly.GetType("ExpansionsReportItemController")));
			world.Play("tap CloseButton", "wait 10", "tap saloon", "wait 10", "tap FinishButton", "wait 10");
			PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Equal(2, me.CityBuildings[1].Level);
			Assert.Equal(470, me.Creds);
			Assert.Equal(9, me.Player.Wampum);
			world.Play("tap Collect", "wait 10", "tap CollectButton", "wait 10");
			Assert.Equal("UPGRADE_READY", me.CityBuildings[2].State.ToString());
			Assert.Equal(510, me.Creds);
			Assert.Equal(510, (int)world.Static("UserContext", "instance").City_state.Creds);
		}
	}

	[Fact]
	public void MyCitySwipesToTheLockedDistrictAndUnlocksIt()
	{
		using (World world = World.Veteran(r => {
			r.Creds = 500;
			r.GangName = "Daltons";
			r.CityBuildings[3] = new PlayerRecord.CityBuildingRecord { State = CITYBUILDING_STATE.TAKEN };
		}))
		{
			Call(world, "CityScene", "Open");
			world.Play("wait 30", "swipe down", "wait 10", "tap UnlockButton", "wait 10");
			PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Equal(1, me.CityLayer);
			Assert.Equal(300, me.Creds);
			Assert.Equal(1, (int)world.Static("UserContext", "instance").City_state.Layer_level);
			Assert.Equal(1, (int)world.Static("CityScene", "instance").Layer);
		}
	}

	[Fact]
	public void GangBuildingTakenOverTimeIsBoostedSpedUpAndCollected()
	{
		using (World world = World.Veteran(r => { r.Creds = 500; r.Player.Wampum = 10; r.GangName = "Daltons"; }))
		{
			Call(world, "CityScene", "Open");
			world.Play("wait 30", "tap gang_hideout", "wait 10", "tap TakeButton", "wait 10");
			PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Equal("TAKING", me.CityBuildings[3].State.ToString());
			Assert.Equal(400, me.Creds);
			// Tapped while taking: the gang's dialog, where the second boost is chosen, then its speed-up for wampum; taken, it
			// reopens and collects its yield with the boost's points.
			world.Play("tap gang_hideout", "wait 10", "tap Sprite - AvatarBgRight", "tap DoneButton", "wait 10");
			Assert.Equal("boost_dealers", me.CityBuildings[3].Boost);
			world.Play("tap gang_hideout", "wait 10", "tap FinishButton", "wait 20");
			Assert.Equal("UPGRADING_REQUESTING", me.CityBuildings[3].State.ToString());
			Assert.Equal(8, me.Player.Wampum);
			Assert.Equal(485, me.Creds);
			Assert.Equal(485, (int)world.Static("UserContext", "instance").City_state.Creds);
		}
	}

	[Fact]
	public void GangBuildingTakenInstantlyForWampum()
	{
		using (World world = World.Veteran(r => { r.Player.Wampum = 10; r.GangName = "Daltons"; }))
		{
			Call(world, "CityScene", "Open");
			world.Play("wait 30", "tap gang_hideout", "wait 10", "tap InstantButton", "wait 10");
			PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Equal("TAKEN", me.CityBuildings[3].State.ToString());
			Assert.Equal(7, me.Player.Wampum);
			dynamic hideout = ((IEnumerable)world.Static("CityScene", "instance").buildings).Cast<dynamic>().Single(b => (string)b.state.Slug == "gang_hideout");
			Assert.Equal("TAKEN", hideout.state.State.ToString());
			Assert.Equal(7, (int)world.Static("UserContext", "instance").City_state.Diamonds);
		}
	}

	// A collected gang building produces as UPGRADING_REQUESTING: a tap asks for its boost dialog (CollectGangBuilding), ready
	// for the boost's choice while none is chosen; once chosen, the answer is IDLE and the dialog reselects for wampum.
	[Fact]
	public void GangBuildingBoostIsChosenInItsDialogThenReselected()
	{
		using (World world = World.Veteran(r => {
			r.Player.Wampum = 10;
			r.GangName = "Daltons";
			r.CityBuildings[3] = new PlayerRecord.CityBuildingRecord { State = CITYBUILDING_STATE.UPGRADING_REQUESTING, Start = GameServer.Epoch(DateTime.UtcNow) };
		}))
		{
			Call(world, "CityScene", "Open");
			world.Play("wait 30", "tap gang_hideout", "wait 10");
			// Ready for the choice: the dialog shows its done button in place of its close button.
			Assert.True((bool)world.Static("CollectGangBuildingController", "instance").ojDiamondButton.activeSelf);
			world.Play("tap Sprite - AvatarBgLeft", "tap DoneButton", "wait 10");
			PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Equal("boost_guards", me.CityBuildings[3].Boost);
			world.Play("tap gang_hideout", "wait 10");
			Assert.Equal("boost_guards", (string)world.Static("CollectGangBuildingController", "instance").remsg.Boost_items);
			world.Play("tap Sprite - AvatarBgRight", "tap ChangeButton", "wait 10");
			Assert.Equal("boost_dealers", me.CityBuildings[3].Boost);
			Assert.Equal(8, me.Player.Wampum);
			Assert.Equal("UPGRADING_REQUESTING", me.CityBuildings[3].State.ToString());
		}
	}

	[Fact]
	public void AWonDuelShowsItsCityRewardAndOkGoesOn()
	{
		using (World world = World.Veteran())
		{
			world.Play("tap wildcatPrefab(Clone)", "until loading level ChallengeScene", "wait 70", "tap Button - Fight",
				"until Duel scheduled to start NOW", "wait 10", "aim g_Head_collider", "tap g_Head_collider", "wait 30",
				"tap g_Head_collider", "wait 30", "tap g_Head_collider", "wait 30", "tap g_Head_collider", "until StoreScene.Open",
				"wait 90", "tap ReturnBtn", "wait 10", "tap Button - OK", "wait 5");
			int creds = world.Server.Accounts.Players().Single().Player.Money;
			Assert.True(creds > 0);
			Assert.Contains("labels: \"" + creds + "\", \"SWEET!\"", world.Screen);
			// The duel won the first mission's step: OK goes on to the mission's result, as DuelResult would.
			world.Play("tap Button - OK", "wait 10");
			Assert.Equal("MissionScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
		}
	}

	[Fact]
	public void CreatingAGangReturnsToTheSaloon()
	{
		using (World world = World.Veteran(r => r.Player.Wampum = 8))
		{
			// In no gang, the saloon's hideout opens the gang's creation; in one, the city.
			world.Play("tap gang-hideout", "wait 30", "type gangNameInput Daltons", "tap CreateGangButton", "wait 5");
			Assert.Null(world.Server.Accounts.Players().Single().GangName);
			world.Play("type gangTagInput DAL", "tap CreateGangButton", "until loading level SaloonScene", "wait 5");
			PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Equal("Daltons", me.GangName);
			Assert.Equal(3, me.Player.Wampum);
			Assert.Equal("DAL", (string)world.Static("GangContext", "Instance").tag);
			world.Play("wait 30", "tap gang-hideout", "until loading level CityScene", "wait 30", "back", "wait 30");
			// The city's back key leads back to the saloon.
			Assert.Equal("SaloonScene", world.Static("HNSceneManager", "instance").currentScene.GetType().Name);
		}
	}

	[Fact]
	public void CreatingAGangWithTooLittleWampumGetsTheServersAnswerAndItsGetMoreButton()
	{
		using (World world = World.Veteran(r => r.Player.Wampum = 2))
		{
			world.Play("tap gang-hideout", "wait 30", "type gangNameInput Daltons", "type gangTagInput DAL", "tap CreateGangButton",
				"until The gang cannot be founded: NOT_ENOUGH_WAMPUM.", "wait 10", "tap Button_Get more", "wait 20");
			Assert.Null(world.Server.Accounts.Players().Single().GangName);
			Assert.Contains("scenes: PurchaseScene(Clone), CreateGang_Prefab(Clone)", world.Screen);
		}
	}

	// Rules: a tap acts by the building's state (a taken one collects at once, one being upgraded offers its speed-up, the
	// gang's own for a gang building, one on a locked district opens nothing), and creds too few are bought out with wampum.
	[Fact]
	public void BuildingTapsActByTheirStates()
	{
		using (World world = World.Veteran(r => {
			r.Creds = 10;
			r.Player.Wampum = 10;
			r.GangName = "Daltons";
			r.CityBuildings[1] = new PlayerRecord.CityBuildingRecord { State = CITYBUILDING_STATE.TAKEN };
			r.CityBuildings[3] = new PlayerRecord.CityBuildingRecord { State = CITYBUILDING_STATE.UPGRADING, Start = GameServer.Epoch(DateTime.UtcNow) + 60 };
		}))
		{
			Call(world, "CityScene", "Open");
			PlayerRecord me = world.Server.Accounts.Players().Single();
			world.Play("wait 30", "tap saloon", "wait 10");
			Assert.Equal(30, me.Creds);
			world.Play("tap gang_hideout", "wait 10");
			Assert.NotNull(world.Static("TakingGangBuilding_OngoingController", "instance"));
			Assert.Null(world.Static("BarController", "instance"));
			world.Play("tap CloseButton", "wait 10", "tap bank", "wait 10");
			Assert.Null(world.Static("TakingBuildings_newController", "instance"));
			Assert.False(me.CityBuildings.ContainsKey(4));
			// The general store costs 50 creds: 20 missing are bought out for 2 wampum.
			world.Play("tap general_store", "wait 10", "tap UpgradeButton", "wait 10", "tap FinishButton", "wait 10");
			Assert.Equal("TAKING", me.CityBuildings[2].State.ToString());
			Assert.Equal(0, me.Creds);
			Assert.Equal(8, me.Player.Wampum);
		}
	}

	// Rules: a district whose requirements are not met is not unlocked (its unlock button takes the view back a district),
	// and the view goes no higher than the first district.
	[Fact]
	public void ALockedDistrictWithRequirementsUnmetStaysLocked()
	{
		using (World world = World.Veteran(r => r.Creds = 500))
		{
			Call(world, "CityScene", "Open");
			world.Play("wait 30", "swipe down", "wait 10");
			dynamic city = world.Static("CityScene", "instance");
			Assert.Equal(1, (int)city.Layer);
			world.Play("tap UnlockButton", "wait 10");
			Assert.Equal(0, (int)city.Layer);
			Assert.Equal(0, world.Server.Accounts.Players().Single().CityLayer);
			Assert.Equal(500, world.Server.Accounts.Players().Single().Creds);
			world.Play("swipe up", "wait 10");
			Assert.Equal(0, (int)city.Layer);
		}
	}

	// Rules: the collection report adds up the ready buildings' yields by resource (creds, products, followers), one row
	// each, and leaves out a yield of another kind.
	[Fact]
	public void TheCollectionReportSumsTheYieldsByResource()
	{
		Environment.SetEnvironmentVariable("UNITY_STANDIN_DATA", Path.Combine(Path.GetTempPath(), "city-tests"));
		EngineHost.Reset();
		new GameObject("AppController").AddComponent<SocketsManager>();
		new GameObject("SceneManager").AddComponent<HNSceneManager>();
		GameObject dialog = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("NGUI/MyCity/CollectionReport"));
		CollectionReportController report = dialog.GetComponent<CollectionReportController>();
		report.LoadData(new Hashtable { { "nReady", "4 BUILDINGS READY" }, { "buidingCollectStates", new List<BuildingCollectState> {
			new BuildingCollectState { Icon = "cred", Value = 20, Building_id = 1, Slug = "saloon" },
			new BuildingCollectState { Icon = "cred", Value = 40, Building_id = 2, Slug = "general_store" },
			new BuildingCollectState { Icon = "product", Value = 5, Building_id = 3, Slug = "gang_hideout" },
			new BuildingCollectState { Icon = "follower", Value = 3, Building_id = 4, Slug = "bank" },
			new BuildingCollectState { Icon = "diamond", Value = 9, Building_id = 5, Slug = "gang_casino" } } } });
		Assert.Equal("60", report.labelCreds.text);
		Assert.Equal("5", report.labelProducts.text);
		Assert.Equal("3", report.labelFollowers.text);
		Assert.Equal("4 BUILDINGS READY", report.labelBuildingReady.text);
		Assert.Equal(5, report.clippingPanel.GetComponentsInChildren<CollectionReportItemController>().Length);
		EngineHost.Reset();
	}
}
