// Game-server stand-in: the answers to the client's socket requests, one handler per request type, over the records
// in memory. A handler returns the response message the client waits for, or null where the client waits for none.
// Requests other than settings, ping, log and sign-in need a player signed in on the connection. The stand-in holds
// no game content: the mission list, the store catalogue and the player's guns and duration items are empty.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Thrift.Protocol;

namespace GameServerStandIn
{
	sealed class MessageHandlers
	{
		readonly GameServer server;
		readonly Accounts accounts;
		readonly Dictionary<Type, Func<Connection, TBase, TBase>> table = new Dictionary<Type, Func<Connection, TBase, TBase>>();

		public MessageHandlers(GameServer server)
		{
			this.server = server;
			accounts = server.Accounts;
			On<GetServerSettingsMessage>((c, m) => ServerSettings());
			On<PingMessage>((c, m) => new PongMessage { Flag = m.Flag, Ping_time = m.Ping_time, Pong_time = GameServer.Epoch(DateTime.UtcNow) });
			On<LogMessage>((c, m) => null);
			On<SSOSignInMessage>(SignIn);
			On<SSOSignUpMessage>(SignUp);
			On<ReplaceSSOAccountMessage>((c, m) => ReplaceAccount(m));
			OnPlayer<SSOChangeNameMessage>(ChangeName);
			OnPlayer<SetPlayerStateMessage>((c, m) => Change(() => c.Player.Player.State = (PLAYER_STATE)m.State));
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
			OnPlayer<GetMissionInfoListMessage>((c, m) => new GetMissionInfoListResponseMessage { Mission_info_list = new List<TMissionInfo>() });
			OnPlayer<ListItemMessage>((c, m) => new ListItemResponseMessage { Items = new List<TItem>() });
			OnPlayer<ListGunMessage>((c, m) => Guns());
			OnPlayer<ListDurationItemsMessage>((c, m) => new ListDurationItemsResponseMessage {
				Duration_items = new List<ExpiredItem>(), Duration_guns = new List<Gun>(), Duration_items_version = m.Duration_items_version
			});
		}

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

		// The configs the client reads (AppController.Get*Config): the account service and help pages on this server.
		TBase ServerSettings()
		{
			Dictionary<string, object> settings = new Dictionary<string, object> {
				{ "ssoHttpUrl", server.BaseUrl + "/sso" },
				{ "faqHttpUrl", server.BaseUrl + "/faq/" },
				{ "logsPeriod", 10 },
				{ "logsConfigure", "{}" },
				{ "pingInterval", 6 },
				{ "listPlayersInterval", 5 },
				{ "enableKochava", false }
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
				reply.Result_code = SIGN_UP_CODE.SUCCEED;
				reply.Get_my_info_resp = MyInfo(c.Player);
			}
			return reply;
		}

		void SignedIn(Connection c, PlayerRecord player)
		{
			c.Player = player;
			Change(() => player.Player.State = PLAYER_STATE.FREE);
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
				Blocked_players_resp = new GetBlockedPlayersResponseMessage { Players = new List<TPlayer>() },
				List_players_resp = ListPlayers(),
				List_gun_resp = Guns(),
				Hnu_tutorial_fixed_step = me.TutorialStep
			};
		}

		ListPlayersResponseMessage ListPlayers()
		{
			return new ListPlayersResponseMessage { Version = accounts.Version, Players = server.Sockets.OnlinePlayers().Select(p => p.Player).ToList() };
		}

		static ListGunResponseMessage Guns()
		{
			return new ListGunResponseMessage { Guns = new List<Gun>(), Secondary_items = new List<TItemDesc>() };
		}

		TBase Change(Action change)
		{
			change();
			accounts.Changed();
			return null;
		}
	}
}
