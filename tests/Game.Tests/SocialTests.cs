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
			world.Play("back", "wait 20", "tap ChangeSettings", "wait 20");
			Assert.Equal("MainSettingsScene", Top(world));
			world.Play("back", "wait 20", "tap GetMoreWampum", "wait 20");
			Assert.Equal("GoogleIABScene", Top(world));
			world.Play("back", "wait 20", "tap SaveCharacter", "wait 20");
			Assert.Equal("SSOLoginSelectScene", Top(world));
		}
	}

	// The id field is as wide as the player's own id (AddFriendViewController.LoadData), so the player's id is given the
	// width of the server's opponents' ids. The saloon counts the hit list's players online (Calamity Rose, whom the server
	// plays); an id that is no number gets the scene's check, an unknown one the server's refusal.
	[Fact]
	public void AddFriendByIdPutsThePlayerOnTheHitList()
	{
		using (World world = World.Veteran(r => { r.Player.Hn_id = 1000000099; r.Shitlist.Add(1000000002); }))
		{
			Assert.Equal(1, (int)world.Static("SaloonScene", "instance").onlineCount);
			world.Play("tap PersonalDetail", "wait 10", "tap Social", "wait 10", "type input abc", "tap AddToShitlistBtn",
				"until That is not a valid player ID.", "wait 20", "tap Button_OK", "wait 20", "type input 1000000098", "tap AddToShitlistBtn",
				"until No such player.", "wait 20", "tap Button_OK", "wait 20");
			Assert.Equal(new[] { 1000000002L }, world.Server.Accounts.Players().Single().Shitlist);
			world.Play("type input 1000000001", "tap AddToShitlistBtn", "wait 10");
			Assert.Equal(new[] { 1000000002L, 1000000001L }, world.Server.Accounts.Players().Single().Shitlist);
			Assert.Contains(1000000001L, (System.Collections.Generic.HashSet<long>)world.Static("UserContext", "instance").shitlistIdSet);
			world.Play("tap OK", "wait 5", "tap Back", "wait 10", "tap ViewShitlist", "wait 10");
			Assert.Equal("ShitlistScene", Top(world));
		}
	}
	// The saloon shows the opponents the server plays; `female` is Calamity Rose (1000000002). Stealing, the hit list and
	// blocking open at level 2 (TutorialUtils.NEW_FUNC_UNLOCKED_LEVELS); the buttons are tapped by their handlers' names
	// (OnStealGold...); each second tap undoes the first.
	[Fact]
	public void OpponentProfileStealsGoldAndTogglesHitListAndBlock()
	{
		using (World world = World.Veteran(r => { r.Player.Level = 3; r.Player.Money = 500; }))
		{
			GameServerStandIn.PlayerRecord me = world.Server.Accounts.Players().Single();
			GameServerStandIn.PlayerRecord rose = world.Server.Accounts.Played.Single(p => p.Player.Id == 1000000002L);
			world.Play("tap female", "wait 20", "tap StealGold", "wait 20");
			Assert.Equal("OpponentDetailScene", Top(world));
			Assert.Equal(54, rose.Player.Money);
			Assert.Equal(506, me.Player.Money);
			// The client learns its own money from the saloon's next poll of the players (ListPlayers).
			world.Play("until Sending message to server: ListPlayersMessage", "wait 5");
			Assert.Equal(506, (int)world.Static("UserContext", "instance").me.Money);
			Assert.Contains("\"$54\"", world.Screen);
			world.Play("tap Shitlist", "wait 10");
			Assert.Equal(new[] { 1000000002L }, me.Shitlist);
			world.Play("tap Block", "wait 10");
			Assert.Equal(new[] { 1000000002L }, me.Blocked);
			world.Play("tap Button_OK", "wait 5", "tap Shitlist", "wait 10", "tap Block", "wait 10");
			Assert.Empty(me.Shitlist);
			Assert.Empty(me.Blocked);
			Assert.False((bool)world.Static("HNSceneManager", "instance").currentScene.shitlisted);
		}
	}
	// Two opponents on the player's hit list, and an account with the player on its own (the reverse tab); an unknown
	// id in add friend gets the server's refusal. A row is named after its player (ShitlistItemBaseViewController).
	[Fact]
	public void HitListTabsListTheirPlayersAndARowOpensTheProfile()
	{
		using (World world = World.Veteran(r => { r.Player.Hn_id = 1000000099; r.Shitlist.AddRange(new[] { 1000000001L, 1000000002L }); }))
		{
			GameServerStandIn.PlayerRecord me = world.Server.Accounts.Players().Single(), fan;
			lock (world.Server.Gate)
			{
				fan = world.Server.Accounts.CreatePlayer(world.Server.Accounts.Create(null, null));
				fan.Player.Name = "Wes";
				fan.Shitlist.Add(me.Player.Id);
			}
			world.Play("tap PersonalDetail", "wait 10", "tap ViewShitlist", "wait 20");
			Assert.Contains("\"Dusty Pete\", \"1\", \"$0\", \"Calamity Rose\"", world.Screen);
			world.Play("tap AddToShitlist", "wait 10", "type input 1000000077", "tap AddToShitlistBtn", "wait 10");
			dynamic dialog = world.Static("AlertDialogModule", "CurrentDialog");
			System.Type label = ((object)dialog).GetType().Assembly.GetType("UILabel");
			Assert.Contains("No such player.", ((System.Collections.IEnumerable)dialog.GetComponentsInChildren(label, true)).Cast<dynamic>().Select(l => (string)l.text));
			Assert.Equal(2, me.Shitlist.Count);
			world.Play("tap Button_OK", "wait 5", "tap Back", "wait 10", "tap ReverseShitlist", "wait 20");
			Assert.Contains("\"Wes\"", world.Screen);
			Assert.DoesNotContain("Dusty Pete", world.Screen);
			world.Play("tap " + fan.Player.Id + "-ShitlistItem", "wait 20");
			Assert.Equal("OpponentDetailScene", Top(world));
			Assert.Equal("Wes", (string)world.Static("HNSceneManager", "instance").currentScene.playerInfo.Name);
		}
	}
	// A telegram to Calamity Rose from her profile: the send button does nothing while the text is empty; back, answered
	// "No" to "Discard this telegram?", keeps it; a sent one is kept by the server for her and shows in the player's list,
	// whose opponent button opens her profile again.
	[Fact]
	public void TelegramFromAProfileShowsInTheListAndAnEmptyOneIsNotSent()
	{
		using (World world = World.Veteran())
		{
			GameServerStandIn.PlayerRecord rose = world.Server.Accounts.Played.Single(p => p.Player.Id == 1000000002L);
			world.Play("tap female", "wait 20", "tap SendTelegram", "wait 20", "tap Button - Send", "wait 10");
			Assert.Equal("TelegramComposeScene", Top(world));
			Assert.Empty(rose.Telegrams);
			world.Play("type input Howdy partner", "back", "wait 10", "tap Button_No", "wait 10", "tap Button - Send", "wait 30");
			Assert.Equal("TelegramListScene", Top(world));
			Assert.Equal("HOWDY PARTNER", rose.Telegrams.Single().Text);
			Assert.Contains("\"Calamity Rose\"", world.Screen);
			Assert.Contains("\"HOWDY PARTNER\"", world.Screen);
			world.Play("tap Button - Opponent", "wait 20");
			Assert.Equal("OpponentDetailScene", Top(world));
		}
	}
	// The ladder around Calamity Rose from her profile, by wealth: the rows in the server's order (its top ten, then the
	// ladder, rows "999NNN-PlayerDetails", which LadderScene.HandleUIEventWithObject turns into OnPlayerDetails); the last row, Dusty Pete, opens his profile.
	[Fact]
	public void LadderFromAProfileListsTheServersRankingAndARowOpensTheProfile()
	{
		using (World world = World.Veteran(r => { r.Player.Name = "Tex"; r.Player.Level = 3; r.Player.Money = 500; }))
		{
			world.Play("tap female", "wait 20", "tap ViewRanking", "wait 30", "tap MostWealthy", "wait 20");
			Assert.Equal("LadderScene", Top(world));
			Assert.Contains("\"Tex\", \"500\", \"1\", \"Lv. 3\", \"Belle Starr\", \"250\", \"2\", \"Lv. 2\", \"Black Bart\", \"150\", \"3\", "
				+ "\"Lv. 2\", \"Calamity Rose\", \"60\", \"4\", \"Lv. 1\", \"Dusty Pete\", \"40\", \"5\"", world.Screen);
			world.Play("tap 999010-PlayerDetails", "wait 20");
			Assert.Equal("Dusty Pete", (string)world.Static("HNSceneManager", "instance").currentScene.playerInfo.Name);
		}
	}
	// The player's journal, newest first, with a link to another account's profile (the server's own opponents and
	// bosses are not linked: JournalScene.isNotBossOrNPC); an entry is named after its link.
	[Fact]
	public void JournalListsTheEntriesAndALinkOpensTheProfile()
	{
		using (World world = World.Veteran())
		{
			GameServerStandIn.PlayerRecord me = world.Server.Accounts.Players().Single(), wes;
			lock (world.Server.Gate)
			{
				wes = world.Server.Accounts.CreatePlayer(world.Server.Accounts.Create(null, null));
				wes.Player.Name = "Wes";
				long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				me.Journal.Add(new TJournal { Timestamp = now - 60, Desc = "You beat <a href=\"redirect://opp_detail/player_id=" + wes.Player.Id + "\">Wes</a> in a duel." });
				me.Journal.Add(new TJournal { Timestamp = now - 7200, Desc = "You lost a duel to an outlaw." });
			}
			world.Play("tap PersonalDetail", "wait 10", "tap ViewJournal", "wait 20");
			Assert.Equal("JournalScene", Top(world));
			Assert.Contains("\"You beat Wes in a duel.\", \"a minute ago\", \"You lost a duel to an outlaw.\", \"2 hours ago\"", world.Screen);
			world.Play("tap Content_000_\"redirect://opp_detail/player_id=" + wes.Player.Id + "\"", "wait 20");
			Assert.Equal("Wes", (string)world.Static("HNSceneManager", "instance").currentScene.playerInfo.Name);
		}
	}
	// The ladder's ranges and filters (LadderScene, LadderSceneViewController): the filter tabs check one of the two; the
	// nearby ranges hold who is near the device's position (Dallas): Calamity Rose (Fort Worth) for the local range, and
	// Belle Starr (Austin) too for the national one, and are refused while the server keeps no position (the server's
	// words in an alert); the hit list range has no top section and only the subject's hit list (Calamity Rose has
	// nobody on hers); the worldwide tab shows the subject's world rank.
	[Fact]
	public void LadderRangesAndFiltersCheckTheirTabsAndShowTheirRows()
	{
		using (World world = World.Veteran(r => { r.Player.Name = "Tex"; r.Player.Level = 3; r.Player.Money = 500; }))
		{
			world.Play("location 32.78 -96.8", "until SendLocationMessage", "wait 5", "tap female", "wait 20", "tap ViewRanking", "wait 30");
			dynamic view = world.Static("HNSceneManager", "instance").currentScene.viewController;
			Assert.True((bool)view.nearbyButton.isChecked);
			Assert.True((bool)view.mostWantedButton.isChecked);
			Assert.False((bool)view.nearbyBottomButton.gameObject.activeSelf);
			// Nearby takes the national range, whose switch below (shown for the national and local ranges) turns to the local one and back.
			world.Play("tap Nearby", "until Range: NATIONAL", "wait 20", "tap NearbyBottom", "until Range: AREA", "wait 20");
			Assert.Contains("\"Tex\"", world.Screen);
			Assert.Contains("\"Calamity Rose\"", world.Screen);
			Assert.DoesNotContain("\"Belle Starr\"", world.Screen);
			Assert.DoesNotContain("\"Dusty Pete\"", world.Screen);
			Assert.Contains("\"2nd\", \"Nearby\"", world.Screen);
			world.Play("tap NearbyBottom", "until Range: NATIONAL", "wait 20");
			Assert.Contains("\"Belle Starr\"", world.Screen);
			Assert.Contains("\"3rd\", \"Local\"", world.Screen);
			world.Play("tap MostWealthy", "wait 20");
			Assert.True((bool)view.mostWealthyButton.isChecked);
			Assert.False((bool)view.mostWantedButton.isChecked);
			Assert.Equal("Reward", (string)view.topRewardText.text);
			world.Play("tap Shitlist", "wait 20");
			Assert.True((bool)view.shitlistButton.isChecked);
			Assert.False((bool)view.topTitle.activeSelf);
			Assert.Contains("buttons: 999001-PlayerDetails, ", world.Screen);
			Assert.DoesNotContain("999002", world.Screen);
			world.Play("tap Worldwide", "wait 20");
			Assert.True((bool)view.worldwideButton.isChecked);
			Assert.False((bool)view.nearbyBottomButton.gameObject.activeSelf);
			Assert.Contains("\"4th\"", world.Screen);
			Assert.Contains("999009-PlayerDetails", world.Screen);
			// With no position kept, Nearby gets the server's refusal; the tabs then go on from the worldwide ladder, and Back works.
			GameServerStandIn.PlayerRecord me = world.Server.Accounts.Players().Single();
			lock (world.Server.Gate)
				me.Lat = me.Lon = 0;
			world.Play("tap Nearby", "until Your location is unknown.", "wait 20");
			Assert.True((bool)world.Static("AlertDialogModule", "CurrentAlerting"));
			world.Play("tap Button_OK", "wait 10", "tap MostWanted", "until Range: WORLD_WIDE", "wait 20", "tap Back", "wait 30");
			Assert.Equal("OpponentDetailScene", Top(world));
		}
	}

	// The hit list's paging (ShitlistScene, server pages of ten): Dusty Pete and twelve outlaws show ten and "view more"
	// for three, which adds the other three; unchecking Dusty Pete's box takes him off the list.
	[Fact]
	public void HitListPagesByTenAndARowsBoxTakesThePlayerOff()
	{
		using (World world = World.Veteran(r => r.Shitlist.Add(1000000001L)))
		{
			GameServerStandIn.PlayerRecord me = world.Server.Accounts.Players().Single();
			lock (world.Server.Gate)
				for (int i = 1; i <= 12; i++)
				{
					GameServerStandIn.PlayerRecord p = world.Server.Accounts.CreatePlayer(world.Server.Accounts.Create(null, null));
					p.Player.Name = "Outlaw " + i;
					me.Shitlist.Add(p.Player.Id);
				}
			world.Play("tap PersonalDetail", "wait 10", "tap ViewShitlist", "wait 20");
			Assert.Contains("\"Outlaw 9\"", world.Screen);
			Assert.DoesNotContain("\"Outlaw 10\"", world.Screen);
			Assert.Contains("ViewMorePeopleBtn", world.Screen);
			world.Play("tap ViewMorePeopleBtn", "wait 20");
			Assert.Contains("\"Outlaw 12\"", world.Screen);
			Assert.Contains("\"Outlaw 1\"", world.Screen);
			Assert.DoesNotContain("ViewMorePeopleBtn", world.Screen);
			world.Play("tap 1000000001-ShitlistCheckbox", "wait 10");
			Assert.Equal(12, me.Shitlist.Count);
			Assert.DoesNotContain(1000000001L, (System.Collections.Generic.HashSet<long>)world.Static("UserContext", "instance").shitlistIdSet);
		}
	}
	// The telegram list's states: with a telegram push pending (type 12, CHAT), a telegram sent from a profile first
	// fetches the player's telegrams (marked fetched and unread on the server, TelegramComposeScene.GoToTelegramListScene);
	// the list shows the general ones (not the postmaster's), and the received one seen there is marked read on the
	// server when the list closes.
	[Fact]
	public void TelegramListShowsTheGeneralTelegramsAndMarksTheSeenOnesRead()
	{
		int now = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		using (World world = World.Veteran(r => {
			r.Telegrams.Add(new GameServerStandIn.PlayerRecord.Telegram { Id = 1, From = 1000000001, Name = "Dusty Pete", Text = "HI TEX", Timestamp = now - 60 });
			r.Telegrams.Add(new GameServerStandIn.PlayerRecord.Telegram { Id = 2, Name = "POSTMASTER", Text = "NEWS", Timestamp = now - 30 });
		}))
		{
			GameServerStandIn.PlayerRecord me = world.Server.Accounts.Players().Single();
			world.Play("push {\"type\": 12, \"aps\": {\"alert\": \"Dusty Pete: HI TEX\"}}", "tap female", "wait 20", "tap SendTelegram",
				"wait 20", "type input Howdy", "tap Button - Send", "wait 30");
			Assert.All(me.Telegrams, t => Assert.Equal("FETCHED_AND_UNREAD", t.State.ToString()));
			Assert.Equal("TelegramListScene", Top(world));
			Assert.Contains("\"HI TEX\"", world.Screen);
			Assert.Contains("\"HOWDY\"", world.Screen);
			Assert.DoesNotContain("NEWS", world.Screen);
			world.Play("tap Button - Back", "wait 20");
			Assert.Equal("READ", me.Telegrams[0].State.ToString());
			Assert.Equal("FETCHED_AND_UNREAD", me.Telegrams[1].State.ToString());
		}
	}
	// Calamity Rose's hit lists from her profile: hers (Wes, an account) first, then the players who have her on theirs
	// (the player); a row is named after its tab (OpponentShitlistItem_opp/_reverse) and opens its player's profile.
	[Fact]
	public void OpponentsHitListsShowTheirRowsAndARowOpensTheProfile()
	{
		using (World world = World.Veteran(r => { r.Player.Name = "Tex"; r.Player.Level = 3; r.Shitlist.Add(1000000002L); }))
		{
			GameServerStandIn.PlayerRecord wes;
			lock (world.Server.Gate)
			{
				wes = world.Server.Accounts.CreatePlayer(world.Server.Accounts.Create(null, null));
				wes.Player.Name = "Wes";
				world.Server.Accounts.Played.Single(p => p.Player.Id == 1000000002L).Shitlist.Add(wes.Player.Id);
			}
			world.Play("tap female", "wait 20", "tap ViewShitlist", "wait 20");
			Assert.Equal("OpponentShitlistScene", Top(world));
			Assert.Contains("\"Wes\"", world.Screen);
			Assert.DoesNotContain("\"Tex\"", world.Screen);
			world.Play("tap OnTheShitlistOf", "wait 5");
			Assert.Contains("\"Tex\", \"3\"", world.Screen);
			Assert.DoesNotContain("\"Wes\"", world.Screen);
			world.Play("tap Shitlist", "wait 5", "tap OpponentShitlistItem_opp", "wait 20");
			Assert.Equal("OpponentDetailScene", Top(world));
			Assert.Equal("Wes", (string)world.Static("HNSceneManager", "instance").currentScene.playerInfo.Name);
		}
	}
	// A telegram from Dusty Pete waits on the server; with its push pending, the telegram to Calamity Rose fetches it, and
	// the list shows both. His cell's reply sends him one and comes back to the list; its delete, confirmed by "Delete and
	// block", takes the cell out, and leaving the list marks it read on the server.
	[Fact]
	public void TelegramListRepliesToACellAndDeletesIt()
	{
		int now = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		using (World world = World.Veteran(r => r.Telegrams.Add(new GameServerStandIn.PlayerRecord.Telegram { Id = 1, From = 1000000001, Name = "Dusty Pete", Text = "HI TEX", Timestamp = now - 60 })))
		{
			GameServerStandIn.PlayerRecord me = world.Server.Accounts.Players().Single();
			GameServerStandIn.PlayerRecord pete = world.Server.Accounts.Played.Single(p => p.Player.Id == 1000000001L);
			world.Play("push {\"type\": 12, \"aps\": {\"alert\": \"Dusty Pete: HI TEX\"}}", "tap female", "wait 20", "tap SendTelegram",
				"wait 20", "type input Howdy", "tap Button - Send", "wait 30", "tap ReceivedMessagePrefab(Clone)/Button - Reply", "wait 20");
			Assert.Equal("TelegramComposeScene", Top(world));
			world.Play("type input Thanks", "tap Button - Send", "wait 30");
			Assert.Equal("THANKS", pete.Telegrams.Single().Text);
			Assert.Equal("TelegramListScene", Top(world));
			Assert.Contains("\"THANKS\"", world.Screen);
			world.Play("tap ReceivedMessagePrefab(Clone)/Button - Delete", "wait 10", "tap Button_Delete and block", "wait 10");
			Assert.DoesNotContain("\"HI TEX\"", world.Screen);
			Assert.DoesNotContain(((System.Collections.IEnumerable)world.Static("UserContext", "instance").chatLog).Cast<dynamic>(), c => (string)c.Content == "HI TEX");
			world.Play("tap Button - Back", "wait 20");
			Assert.Equal("READ", me.Telegrams.Single().State.ToString());
		}
	}
	// The profile's challenge: the server pairs the player with Calamity Rose (Challenged), and the challenge screen opens
	// for her duel.
	[Fact]
	public void ProfileChallengeOpensTheChallengeScreenForThatOpponent()
	{
		using (World world = World.Veteran(r => r.Player.Level = 3))
		{
			world.Play("tap female", "wait 20", "tap Challenge", "until loading level ChallengeScene", "wait 10");
			Assert.Equal("ChallengeScene", Top(world));
			dynamic duel = world.Static("DuelContext", "instance");
			Assert.Equal(1000000002L, (long)duel.opponent.Id);
			Assert.False((bool)duel.fromWildcat);
		}
	}
	// After a won duel with Calamity Rose challenged from her profile, the result's telegram button composes one to her;
	// sent, the list's opponent button opens her profile.
	[Fact]
	public void DuelResultTelegramGoesToTheOpponentAndTheListOpensHerProfile()
	{
		using (World world = World.Veteran(r => r.Player.Level = 3))
		{
			GameServerStandIn.PlayerRecord rose = world.Server.Accounts.Played.Single(p => p.Player.Id == 1000000002L);
			world.Play("tap female", "wait 20", "tap Challenge", "until loading level ChallengeScene", "wait 70", "tap Button - Fight",
				"until Duel scheduled to start NOW", "wait 10", "aim g_Head_collider", "tap g_Head_collider", "wait 30", "tap g_Head_collider",
				"wait 30", "tap g_Head_collider", "wait 30", "tap g_Head_collider", "until StoreScene.Open", "wait 90", "tap SendTelegramBtn", "wait 20");
			Assert.Equal("TelegramComposeScene", Top(world));
			world.Play("type input Good duel", "tap Button - Send", "wait 30", "tap Button - Opponent", "wait 20");
			Assert.Equal("GOOD DUEL", rose.Telegrams.Single().Text);
			Assert.Equal("Calamity Rose", (string)world.Static("HNSceneManager", "instance").currentScene.playerInfo.Name);
		}
	}
	// A second player's telegram reaches the player in the saloon by the telegram updater's poll (ListChat every 30 s,
	// TelegramUpdater): Wes's telegram gets to the server after the player's game has started (into the server's record,
	// so no push brings it); the poll fetches it (marked fetched and unread on the server, one unread in the game), and
	// the player's list shows it after a telegram of the player's own.
	[Fact]
	public void TelegramUpdaterBringsATelegramTheServerGotWhileThePlayerIsInTheSaloon()
	{
		using (World world = World.Veteran())
		{
			GameServerStandIn.PlayerRecord me = world.Server.Accounts.Players().Single();
			lock (world.Server.Gate)
			{
				GameServerStandIn.PlayerRecord wes = world.Server.Accounts.CreatePlayer(world.Server.Accounts.Create(null, null));
				wes.Player.Name = "Wes";
				me.Telegrams.Add(new GameServerStandIn.PlayerRecord.Telegram { Id = ++me.LastTelegramId, From = wes.Player.Id, Name = "Wes", Text = "HOWDY TEX",
					Timestamp = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
			}
			world.Play("until list chat messages: msg.Chats.Count = 1", "wait 5");
			Assert.Equal("FETCHED_AND_UNREAD", me.Telegrams.Single().State.ToString());
			dynamic user = world.Static("UserContext", "instance");
			Assert.Equal(1, (int)user.localUnreadChatMsgCount);
			world.Play("tap female", "wait 20", "tap SendTelegram", "wait 20", "type input Howdy", "tap Button - Send", "wait 30");
			Assert.Equal("TelegramListScene", Top(world));
			Assert.Contains("\"Wes\"", world.Screen);
			Assert.Contains("\"HOWDY TEX\"", world.Screen);
		}
	}
}
