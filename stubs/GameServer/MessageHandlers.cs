// Game-server stand-in: the answers to the client's socket requests, one handler per request type, over the records
// in memory. A handler returns the response message the client waits for, or null where the client waits for none.
// Requests other than settings, ping, log and sign-in need a player signed in on the connection. The store, the guns
// and the wampum products come from the server's content (Content): the item list tells each item's price and what the
// player owns of it; buying takes the price in money or wampum, as the item asks, and gives the item, or is refused with
// the code and dialog the client shows; the gun list is the player's guns and duel items. Blocked players are kept per
// player; a duration item bought lasts its time. The requests of each part of the game are in MessageHandlers.<part>.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Thrift.Protocol;

namespace GameServerStandIn
{
	sealed partial class MessageHandlers
	{
		readonly GameServer server;
		readonly Accounts accounts;
		readonly Content content;
		readonly Dictionary<Type, Func<Connection, TBase, TBase>> table = new Dictionary<Type, Func<Connection, TBase, TBase>>();

		public MessageHandlers(GameServer server)
		{
			this.server = server;
			accounts = server.Accounts;
			content = server.Content;
			On<GetServerSettingsMessage>((c, m) => ServerSettings());
			On<PingMessage>((c, m) => new PongMessage { Flag = m.Flag, Ping_time = m.Ping_time, Pong_time = GameServer.Epoch(DateTime.UtcNow) });
			On<LogMessage>((c, m) => null);
			On<SSOSignInMessage>(SignIn);
			On<SSOSignUpMessage>(SignUp);
			On<ReplaceSSOAccountMessage>((c, m) => ReplaceAccount(m));
			OnPlayer<SSOChangeNameMessage>(ChangeName);
			OnPlayer<SetPlayerStateMessage>((c, m) => Change(() => c.Player.Player.State = Presence[m.State]));
			OnPlayer<ConnectionLostMessage>((c, m) => Change(() => c.Player.Player.State = PLAYER_STATE.OFFLINE));
			OnPlayer<ChangeDressingMessage>((c, m) => Change(() => c.Player.Player.Dressing = m.Dressing));
			OnPlayer<SetHNUTutorialFixedStepMessage>((c, m) => Change(() => c.Player.TutorialStep = m.Hnu_tutorial_fixed_step));
			OnPlayer<ListPlayersMessage>((c, m) => ListPlayers());
			OnPlayer<ShitlistGetOnlinePlayersCountMessage>((c, m) => new ShitlistGetOnlinePlayersCountResponseMessage {
				Players_count = server.Sockets.OnlinePlayers().Count(p => c.Player.Shitlist.Contains(p.Player.Id))
			});
			OnPlayer<ShitlistAddPlayerMessage>(ShitlistAdd);
			OnPlayer<ShitlistRemovePlayerMessage>((c, m) => {
				c.Player.Shitlist.Remove(m.Player_id);
				return new ShitlistRemovePlayerResponseMessage { Code = GENERIC_CODE.SUCCESS, Player_id = m.Player_id };
			});
			OnPlayer<ListItemMessage>((c, m) => ItemList(c.Player));
			OnPlayer<ListGunMessage>((c, m) => Guns(c.Player));
			OnPlayer<ItemTransactionMessage>(Buy);
			OnPlayer<GetProductsMessage>((c, m) => new GetProductsResponseMessage { Result_code = GET_PRODUCTS_CODE.SUCCESS, Wampums = content.Wampums });
			OnPlayer<BlockPlayerMessage>(Block);
			OnPlayer<UnblockPlayerMessage>((c, m) => {
				Change(() => c.Player.Blocked.Remove(m.Player_id));
				return new UnblockPlayerResponseMessage { Code = GENERIC_CODE.SUCCESS, Player_id = m.Player_id };
			});
			OnPlayer<RegisterPlayerStateMessage>((c, m) => PlayerState(m.Player_id));
			Duels();
			Missions();
			City();
			Social();
		}

		// The handlers of each part of the game, in MessageHandlers.<part>.cs.
		partial void Duels();
		partial void Missions();
		partial void City();
		partial void Social();

		// A duel's end, for what the other parts keep of it: the mission progress in the result, and the journal.
		partial void MissionsAfterDuel(PlayerRecord me, PlayerRecord opponent, bool won, DuelResult2Message result);
		partial void JournalAfterDuel(PlayerRecord me, PlayerRecord opponent, bool won);
		// The server's own dialogs at a sign-in, and the answers to them (MessageHandlers.Services.cs).
		partial void AfterSignIn(Connection c, PlayerRecord player);
		partial void NoticeAnswered(PlayerRecord player, DialogResultMessage m);

		// The presence the client tells (PRESENCE_STATE: none, free, away, in battle, expired) as the lists tell a player's state.
		static readonly PLAYER_STATE[] Presence = { PLAYER_STATE.NONE, PLAYER_STATE.FREE, PLAYER_STATE.AWAY, PLAYER_STATE.IN_DUEL, PLAYER_STATE.OFFLINE };

		void On<T>(Func<Connection, T, TBase> handler) where T : TBase
		{
			table[typeof(T)] = (c, m) => handler(c, (T)m);
		}

		void OnPlayer<T>(Func<Connection, T, TBase> handler) where T : TBase
		{
			table[typeof(T)] = (c, m) => {
				if (c.Player != null)
					return handler(c, (T)m);
				GameServer.Log("#" + c.Id + " refused: nobody is signed in");
				return null;
			};
		}

		// Called under server.Gate.
		public void Answer(Connection c, TBase request)
		{
			GameServer.Log("#" + c.Id + " <- " + request);
			Func<Connection, TBase, TBase> handler;
			if (!table.TryGetValue(request.GetType(), out handler)) {
				GameServer.Log("#" + c.Id + " no handler for " + request.GetType().Name);
				return;
			}
			TBase reply = handler(c, request);
			if (reply != null) {
				GameServer.Log("#" + c.Id + " -> " + reply);
				c.Send(reply);
			}
		}

		// The configs the client reads (AppController.Get*Config): the account service, help pages and content update on this server; the
		// free-wampum offers (SponsorPay video and offer wall, Tapjoy's) are on.
		TBase ServerSettings()
		{
			Dictionary<string, object> settings = new Dictionary<string, object> {
				{ "ssoHttpUrl", server.BaseUrl + "/sso" },
				{ "faqHttpUrl", server.BaseUrl + "/faq/" },
				{ "resourceUpdateURL", server.BaseUrl + "/content" },
				{ "logsPeriod", 10 },
				{ "logsConfigure", "{}" },
				{ "pingInterval", 6 },
				{ "listPlayersInterval", 5 },
				{ "enableKochava", false },
				{ "enableSponsorpay", true },
				{ "enableTapjoy", true },
				{ "enableTapjoyOffers", true }
			};
			return new GetServerSettingsResponseMessage { Server_settings = JsonSerializer.Serialize(settings) };
		}

		// An unknown session must sign in anew; an account without a player must sign up (AccountManageScene).
		TBase SignIn(Connection c, SSOSignInMessage m)
		{
			SSOSignInResponseMessage reply = new SSOSignInResponseMessage();
			Session session = accounts.FindSession(m.Session_id);
			if (session == null) {
				reply.Result_code = SIGN_IN_CODE.NEW_SIGNIN;
				reply.Desc = "The session is unknown or has expired: please sign in again.";
			}
			else if (session.Account.Player == null) {
				reply.Result_code = SIGN_IN_CODE.NEED_SSO_SIGNUP;
				reply.Desc = "This account has no player yet.";
			}
			else {
				SignedIn(c, session.Account.Player);
				reply.Result_code = SIGN_IN_CODE.SUCCEED;
				reply.Get_my_info_resp = MyInfo(c.Player);
				reply.Win_count = c.Player.Wins;
				reply.Lose_count = c.Player.Losses;
			}
			return reply;
		}

		TBase SignUp(Connection c, SSOSignUpMessage m)
		{
			SSOSignUpResponseMessage reply = new SSOSignUpResponseMessage();
			Session session = accounts.FindSession(m.Session_id);
			if (session == null) {
				reply.Result_code = SIGN_UP_CODE.ANONYMOUS_MISSING;
				reply.Desc = "The session is unknown or has expired.";
			}
			else if (session.Account.Player != null) {
				reply.Result_code = SIGN_UP_CODE.NEED_SSO_SIGNIN;
				reply.Desc = "This account has a player already.";
			}
			else {
				SignedIn(c, accounts.CreatePlayer(session.Account));
				c.Player.Guns.Add(content.StartingGun);
				reply.Result_code = SIGN_UP_CODE.SUCCEED;
				reply.Get_my_info_resp = MyInfo(c.Player);
			}
			return reply;
		}

		void SignedIn(Connection c, PlayerRecord player)
		{
			c.Player = player;
			Change(() => player.Player.State = PLAYER_STATE.FREE);
			RegainEnergy(player);
			if (player.GangName != null)
				c.Send(GangInfo(player));
			AfterSignIn(c, player);
		}

		// Moves the player of an anonymous session to the account of the new session; RELOGIN when that one has a player.
		TBase ReplaceAccount(ReplaceSSOAccountMessage m)
		{
			ReplaceSSOAccountResponseMessage reply = new ReplaceSSOAccountResponseMessage();
			Session old = accounts.FindSession(m.Old_session_id);
			Session next = accounts.FindSession(m.New_session_id);
			if (old == null || next == null)
				reply.Result_code = REPLACE_SSOACCOUNT_CODE.SESSION_VERIFY_FAILED;
			else if (old.Account.Email != null)
				reply.Result_code = REPLACE_SSOACCOUNT_CODE.NOT_ANONYMOUS_SESSION;
			else if (old.Account.Player == null)
				reply.Result_code = REPLACE_SSOACCOUNT_CODE.NO_SIGNUP_PLAYER;
			else if (next.Account.Player != null)
				reply.Result_code = REPLACE_SSOACCOUNT_CODE.RELOGIN;
			else {
				next.Account.Player = old.Account.Player;
				old.Account.Player = null;
				reply.Result_code = REPLACE_SSOACCOUNT_CODE.SUCCEED;
			}
			reply.Desc = reply.Result_code.ToString();
			return reply;
		}

		TBase ChangeName(Connection c, SSOChangeNameMessage m)
		{
			SSOChangeNameResponseMessage reply = new SSOChangeNameResponseMessage();
			string name = (m.Username ?? string.Empty).Trim();
			if (name.Length == 0) {
				reply.Result_code = CHANGE_USERNAME_CODE.NAME_INVALID;
				reply.Desc = "The name is empty.";
			}
			else if (accounts.NameTaken(name, c.Player)) {
				reply.Result_code = CHANGE_USERNAME_CODE.NAME_EXISTED;
				reply.Desc = "Another player has this name.";
			}
			else {
				Change(() => { c.Player.Player.Name = name; c.Player.Player.Is_female = m.Is_female; });
				reply.Result_code = CHANGE_USERNAME_CODE.SUCCESS;
				reply.Get_my_info_resp = MyInfo(c.Player);
			}
			return reply;
		}

		TBase ShitlistAdd(Connection c, ShitlistAddPlayerMessage m)
		{
			PlayerRecord target = accounts.FindPlayer(m.Player_id, m.Hn_id);
			if (target == null || target == c.Player)
				return new ShitlistAddPlayerResponseMessage { Code = GENERIC_CODE.FAILED, Title = "Hit list", Message = "No such player.", Button = "OK" };
			if (!c.Player.Shitlist.Contains(target.Player.Id))
				c.Player.Shitlist.Add(target.Player.Id);
			return new ShitlistAddPlayerResponseMessage { Code = GENERIC_CODE.SUCCESS, Shitlist_player = target.Player, Player_id = target.Player.Id };
		}

		// What HNMessageHandler.OnGetMyInfoResponseMessage reads, for sign-in, sign-up and name change.
		GetMyInfoResponseMessage MyInfo(PlayerRecord me)
		{
			return new GetMyInfoResponseMessage {
				Player = me.Player,
				Shitlist_ids_resp = new List<long>(me.Shitlist),
				Blocked_players_resp = new GetBlockedPlayersResponseMessage { Players = Players(me.Blocked) },
				List_players_resp = ListPlayers(),
				List_gun_resp = Guns(me),
				Hnu_tutorial_fixed_step = me.TutorialStep
			};
		}

		ListPlayersResponseMessage ListPlayers()
		{
			return new ListPlayersResponseMessage { Version = accounts.Version, Players = server.Sockets.OnlinePlayers().Select(p => p.Player).ToList() };
		}

		List<TPlayer> Players(List<long> ids)
		{
			return ids.Select(id => accounts.FindPlayer(id, -1)).Where(p => p != null).Select(p => p.Player).ToList();
		}

		// The player's guns, and its duel items with how many it has.
		ListGunResponseMessage Guns(PlayerRecord me)
		{
			return new ListGunResponseMessage {
				Guns = me.Guns.Select(content.FindGun).Where(g => g != null).ToList(),
				Secondary_items = content.Items.Where(i => i.Secondary && Owned(me, i.Slug) > 0).Select(i => DuelItem(me, i)).ToList()
			};
		}

		static int Owned(PlayerRecord me, string slug)
		{
			int qty;
			return me.Guns.Contains(slug) ? 1 : me.Items.TryGetValue(slug, out qty) ? qty : 0;
		}

		// The store's items with what the player owns of each (ListItem's answer).
		ListItemResponseMessage ItemList(PlayerRecord me)
		{
			return new ListItemResponseMessage { Items = content.Items.Select(i => StoreItem(me, i)).ToList() };
		}

		static TItem StoreItem(PlayerRecord me, Content.Item item)
		{
			return new TItem {
				Slug = item.Slug, Consume_type = item.Consume_type, Required_level = item.Required_level, Price = item.Price,
				Wampum = item.Wampum, Max_owned_qty = item.Max_owned_qty, Owned_qty = Owned(me, item.Slug)
			};
		}

		static TItemDesc DuelItem(PlayerRecord me, Content.Item item)
		{
			return new TItemDesc { Slug = item.Slug, Qty = Owned(me, item.Slug), Apply_interval = item.Apply_interval, Is_passive = item.Is_passive };
		}

		// Qty 0 asks for the item's details (StorePopupController: the gun's statistics). Otherwise the price is the
		// content's, in wampum where the item has one, else in money; the client's prices in the request are not trusted.
		TBase Buy(Connection c, ItemTransactionMessage m)
		{
			PlayerRecord me = c.Player;
			TPlayer player = me.Player;
			Content.Item item = content.FindItem(m.Slug);
			ItemTransactionResponseMessage reply = new ItemTransactionResponseMessage { Slug = m.Slug, Qty = 0, Balance = player.Money, Wampum = player.Wampum };
			if (item == null)
				return Refuse(reply, ITEM_TRANSACTION_CODE.ITEM_INACTIVE, "item-inactive", "This item is not for sale.");
			Gun gun = content.FindGun(item.Slug);
			if (gun != null)
				reply.Gun = gun;
			if (m.Qty <= 0) {
				reply.Result_code = ITEM_TRANSACTION_CODE.SUCCESS;
				return reply;
			}
			int wampum = item.Wampum * m.Qty, money = item.Wampum > 0 ? 0 : item.Price * m.Qty;
			if (player.Level < item.Required_level)
				return Refuse(reply, ITEM_TRANSACTION_CODE.NOT_REACH_REQUIRED_LEVEL, "not-reach-required-level", "You need level " + item.Required_level + " for this item.");
			if (Owned(me, item.Slug) + m.Qty > item.Max_owned_qty)
				return Refuse(reply, ITEM_TRANSACTION_CODE.EXCEED_MAX_OWNED_QTY, "exceed-max-owned-qty", "You cannot own more of this item.");
			if (player.Wampum < wampum) {
				// The not-enough prompt: its Yes leads to the purchase screen (GenericUrlHandler's get_wampum link).
				Refuse(reply, ITEM_TRANSACTION_CODE.OUT_OF_WAMPUM, "out-of-wampum", "You do not have enough wampum.");
				reply.Dialog.Yes_btn = "Get wampum";
				reply.Dialog.Yes_action = "redirect://get_wampum";
				reply.Dialog.No_btn = "Cancel";
				return reply;
			}
			if (player.Money < money)
				return Refuse(reply, ITEM_TRANSACTION_CODE.NO_ENOUGH_BALANCE, "no-enough-balance", "You do not have enough money.");
			Change(() => {
				player.Wampum -= wampum;
				player.Money -= money;
				// The special items act at once: a change of gender, a full energy.
				if (item.Slug == "change_gender")
					player.Is_female = !player.Is_female;
				else if (item.Slug == "energy_refill")
					player.Energy = player.Max_energy;
				if (StartDuration(me, item.Slug, m.Qty))
					return;
				if (gun != null)
					me.Guns.Add(item.Slug);
				else if (item.Consume_type != ITEM_CONSUME_TYPE.IMMEDIATE_CONSUMABLE)
					me.Items[item.Slug] = Owned(me, item.Slug) + m.Qty;
			});
			if (item.Slug == "energy_refill")
				EnergyNotification(me);
			reply.Is_success = true;
			reply.Result_code = ITEM_TRANSACTION_CODE.SUCCESS;
			reply.Qty = m.Qty;
			reply.Balance = player.Money;
			reply.Wampum = player.Wampum;
			if (item.Secondary)
				reply.Secondary_item = DuelItem(me, item);
			return reply;
		}

		static TBase Refuse(ItemTransactionResponseMessage reply, ITEM_TRANSACTION_CODE code, string slug, string text)
		{
			reply.Is_success = false;
			reply.Result_code = code;
			reply.Dialog = new TDialog { Slug = slug, Title = "Store", Desc = text, Yes_btn = "OK", Show_now = true };
			return reply;
		}

		TBase Block(Connection c, BlockPlayerMessage m)
		{
			PlayerRecord target = accounts.FindPlayer(m.Player_id, -1);
			if (target == null || target == c.Player)
				return new BlockPlayerResponseMessage { Code = GENERIC_CODE.FAILED };
			if (!c.Player.Blocked.Contains(target.Player.Id))
				Change(() => c.Player.Blocked.Add(target.Player.Id));
			return new BlockPlayerResponseMessage { Code = GENERIC_CODE.SUCCESS, Blocked_player = target.Player };
		}

		// The client watches a player's state: registered, with the state now (OFFLINE for one not signed in).
		TBase PlayerState(long id)
		{
			PlayerRecord target = accounts.FindPlayer(id, -1);
			TPlayer player = target == null ? null : target.Player;
			bool online = server.Sockets.OnlinePlayers().Any(p => p.Player.Id == id);
			return new PlayerStateChangeMessage {
				Player_id = id, Is_registered = true, Version = accounts.Version,
				State = online ? player.State : PLAYER_STATE.OFFLINE,
				In_duel_start_time = player == null ? 0 : player.In_duel_start_time,
				Away_start_time = player == null ? 0 : player.Away_start_time,
				Opp_name_in_duel = player == null ? string.Empty : player.Opp_name_in_duel ?? string.Empty
			};
		}

		TBase Change(Action change)
		{
			change();
			accounts.Changed();
			return null;
		}
	}
}
