// Game-server stand-in: the social part of the game. Telegrams are kept by their receiver until its client fetches
// them (ListChat, then SetChatsState); one sent to a player online is also pushed on its connections, where the
// saloon's telegram updater takes it. The journal records each duel's end and theft; the hit lists are read from every
// player's Shitlist; a profile is a player's or a server opponent's; push settings and location are kept per player.
// The store's name change costs the content's change_username wampum. Duration items last the content's hours from
// purchase; the list the client polls with ListPlayers is sent when its version is not the player's. A wampum
// purchase is started only for a product of the content; a paid one, finished with the start's payload for this
// player, credits the product's wampum.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Thrift.Protocol;

namespace GameServerStandIn
{
	sealed partial class MessageHandlers
	{
		const int ShitlistPage = 10, JournalLength = 30;

		partial void Social()
		{
			OnPlayer<ChatMessage>(Telegram);
			OnPlayer<ListChatMessage>((c, m) => new ListChatResponseMessage {
				Chats = c.Player.Telegrams.Where(t => t.State == CHAT_MESSAGE_STATE.UNFETCH).Select(Chat).ToList()
			});
			OnPlayer<SetChatsStateMessage>((c, m) => Change(() => {
				foreach (PlayerRecord.Telegram t in c.Player.Telegrams.Where(t => m.Chat_ids.Contains(t.Id)))
					t.State = m.State;
			}));
			OnPlayer<ListJournalMessage>((c, m) => {
				PlayerRecord p = accounts.FindPlayer(m.Player_id, -1);
				return new ListJournalResponseMessage { Player_id = m.Player_id, Journals = p == null ? new List<TJournal>() : p.Journal };
			});
			OnPlayer<PlayerGetAllShitlistsMessage>(AllShitlists);
			OnPlayer<ShitlistGetSomeMessage>(ShitlistPart);
			OnPlayer<GetPlayerMessage>(Profile);
			OnPlayer<LocationMessage>((c, m) => Change(() => { c.Player.Lat = m.Lat; c.Player.Lon = m.Lon; }));
			OnPlayer<PNRegisterMessage>((c, m) => {
				Change(() => c.Player.PushId = m.Reg_id);
				return new PNRegisterResponseMessage { Result_code = (int)Result.OK };
			});
			OnPlayer<PNUnRegisterMessage>((c, m) => {
				Change(() => c.Player.PushId = null);
				return new PNUnRegisterResponseMessage { Result_code = (int)Result.OK };
			});
			OnPlayer<ChangeAPNSettingsMessage>((c, m) => Change(() => {
				c.Player.PushOff.Clear();
				c.Player.PushOff.AddRange(m.Off_apns.Distinct());
			}));
			OnPlayer<GetAPNSettingsInfoMessage>((c, m) => new GetAPNSettingsInfoResponseMessage {
				Apns_info = content.PushGroups, Off_apns = new List<APNS_TYPE>(c.Player.PushOff)
			});
			OnPlayer<DEBUGSetPlayerMessage>(DebugSetPlayer);
			OnPlayer<ChangeUsernameMessage>(ChangeUsername);
			OnPlayer<IABv3StartTransactionMessage>((c, m) => content.Wampums.Exists(w => w.Wid == m.Wid)
				? new IABv3StartTransactionResponseMessage { Result_code = IAB_START_TRANS_CODE.SUCCESS, Payload = c.Player.Player.Id + ":" + m.Wid + ":" + Guid.NewGuid().ToString("N") }
				: new IABv3StartTransactionResponseMessage { Result_code = IAB_START_TRANS_CODE.FAILURE, Desc = "This product is not for sale." });
			OnPlayer<IABv3FinishTransactionMessage>(FinishTransaction);
			OnPlayer<ListDurationItemsMessage>((c, m) => DurationItems(c.Player));
			// The client asks for its duration items inside ListPlayers: they go first, when the player's have changed.
			Func<Connection, TBase, TBase> listPlayers = table[typeof(ListPlayersMessage)];
			table[typeof(ListPlayersMessage)] = (c, m) => {
				ListDurationItemsMessage asked = ((ListPlayersMessage)m).Duration_items_msg;
				if (c.Player != null && asked != null) {
					ListDurationItemsResponseMessage items = DurationItems(c.Player);
					if (items.Duration_items_version != asked.Duration_items_version) {
						GameServer.Log("#" + c.Id + " -> " + items);
						c.Send(items);
					}
				}
				return listPlayers(c, m);
			};
		}

		static TChat Chat(PlayerRecord.Telegram t)
		{
			return new TChat {
				Chat_id = t.Id, Opponent_id = t.From, Opponent_name = t.Name, Content = t.Text, Timestamp = t.Timestamp,
				Is_read = t.State == CHAT_MESSAGE_STATE.READ, Is_send_from_me = false
			};
		}

		static TDialog Dialog(string title, string text)
		{
			return new TDialog { Slug = "social", Title = title, Desc = text, Yes_btn = "OK", Show_now = true };
		}

		TBase Telegram(Connection c, ChatMessage m)
		{
			PlayerRecord to = accounts.FindPlayer(m.Opponent_id, -1);
			string text = (m.Desc ?? string.Empty).Trim();
			if (to == null || to == c.Player)
				return new ChatResponseMessage { Dialog = Dialog("Telegram", "Nobody here receives telegrams by that name.") };
			if (to.Blocked.Contains(c.Player.Player.Id))
				return new ChatResponseMessage { Dialog = Dialog("Telegram", to.Player.Name + " does not take your telegrams.") };
			if (text.Length == 0)
				return new ChatResponseMessage { Dialog = Dialog("Telegram", "The telegram is empty.") };
			int now = (int)GameServer.Epoch(DateTime.UtcNow);
			PlayerRecord.Telegram t = new PlayerRecord.Telegram {
				Id = ++to.LastTelegramId, From = c.Player.Player.Id, Name = c.Player.Player.Name, Text = text, Timestamp = now
			};
			Change(() => to.Telegrams.Add(t));
			foreach (Connection other in server.Sockets.ConnectionsOf(to)) {
				ListChatResponseMessage push = new ListChatResponseMessage { Chats = new List<TChat> { Chat(t) } };
				GameServer.Log("#" + other.Id + " -> " + push);
				other.Send(push);
			}
			return new ChatResponseMessage { Timestamp = now };
		}

		partial void JournalAfterDuel(PlayerRecord me, PlayerRecord opponent, bool won)
		{
			Journal(me, opponent, won ? "You beat {0} in a duel." : "You lost a duel to {0}.");
		}

		// A line of the player's journal ({0} names the opponent, linked to a real one's profile): a duel's end, a theft (Steal).
		void Journal(PlayerRecord me, PlayerRecord opponent, string line)
		{
			string who = opponent == null ? "an outlaw"
				: "<a href=\"redirect://opp_detail/player_id=" + opponent.Player.Id + "\">" + opponent.Player.Name + "</a>";
			TJournal entry = new TJournal {
				Timestamp = GameServer.Epoch(DateTime.UtcNow), Desc = string.Format(line, who)
			};
			Change(() => {
				me.Journal.Insert(0, entry);
				if (me.Journal.Count > JournalLength)
					me.Journal.RemoveAt(JournalLength);
			});
		}

		bool Online(PlayerRecord p)
		{
			return server.Sockets.OnlinePlayers().Contains(p);
		}

		// The players on p's hit list, or (reverse) those with p on theirs.
		List<PlayerRecord> Shitlist(PlayerRecord p, bool reverse)
		{
			if (p == null)
				return new List<PlayerRecord>();
			if (reverse)
				return accounts.Players().Where(o => o.Shitlist.Contains(p.Player.Id)).ToList();
			return p.Shitlist.Select(id => accounts.FindPlayer(id, -1)).Where(o => o != null).ToList();
		}

		// JSON the opponent's hit list view reads: its hit list first, then the players who have it on theirs.
		TBase AllShitlists(Connection c, PlayerGetAllShitlistsMessage m)
		{
			PlayerRecord p = accounts.FindPlayer(m.Player_id, -1);
			Func<PlayerRecord, object> entry = o => new {
				id = o.Player.Id, name = o.Player.Name, level = o.Player.Level, bounty = o.Player.Bounty, state = Online(o) ? (int)o.Player.State : 0
			};
			Dictionary<string, object> lists = new Dictionary<string, object> {
				{ "shitlist", Shitlist(p, false).Select(entry).ToList() },
				{ "on_shitlist_of", Shitlist(p, true).Select(entry).ToList() }
			};
			return new PlayerGetAllShitlistsResponseMessage { Shitlists = JsonSerializer.SerializeToUtf8Bytes(lists) };
		}

		TBase ShitlistPart(Connection c, ShitlistGetSomeMessage m)
		{
			List<PlayerRecord> all = Shitlist(c.Player, m.Is_reverse);
			int offset = Math.Clamp(m.Offset, 0, all.Count);
			List<PlayerRecord> page = all.Skip(offset).Take(ShitlistPage).ToList();
			return new ShitlistGetSomeResponseMessage {
				Is_reverse = m.Is_reverse,
				Number_left = all.Count - offset - page.Count,
				Players = page.Select(o => new TPlayerInfo {
					Id = o.Player.Id, Name = o.Player.Name, Level = o.Player.Level, Bounty = o.Player.Bounty,
					State = Online(o) ? o.Player.State : PLAYER_STATE.OFFLINE
				}).ToList()
			};
		}

		// A player's profile, or a server opponent's from the content; no such player gets a dialog.
		TBase Profile(Connection c, GetPlayerMessage m)
		{
			PlayerRecord p = accounts.FindPlayer(m.Player_id, -1);
			Content.Opponent o = content.Opponents.Find(x => x.Id == m.Player_id);
			if (p != null) {
				TPlayer player = p.Player;
				if (!Online(p))
					player = new TPlayer { Id = player.Id, Hn_id = player.Hn_id, Name = player.Name, Level = player.Level, Bounty = player.Bounty,
						Money = player.Money, Wampum = player.Wampum, Is_female = player.Is_female, Dressing = player.Dressing, State = PLAYER_STATE.OFFLINE };
				return new GetPlayerResponseMessage { Player = player, Is_in_shitlist = c.Player.Shitlist.Contains(p.Player.Id) };
			}
			if (o != null) {
				TPlayer player = new TPlayer { Id = o.Id, Hn_id = (int)o.Id, Name = o.Name, Level = o.Level, Money = o.Money, Is_female = o.Is_female, State = PLAYER_STATE.FREE };
				return new GetPlayerResponseMessage { Player = player, Is_in_shitlist = false };
			}
			return new DialogMessage { Dialog = Dialog("Player", "No such player.") };
		}

		// The store's name change: the name rules of SSOChangeName, paid in the content's wampum for change_username.
		TBase ChangeUsername(Connection c, ChangeUsernameMessage m)
		{
			TPlayer player = c.Player.Player;
			string name = (m.Username ?? string.Empty).Trim();
			Content.Item item = content.FindItem("change_username");
			ChangeUsernameResponseMessage reply = new ChangeUsernameResponseMessage { Code = GENERIC_CODE.FAILED };
			if (item == null)
				reply.Dialog = Dialog("Store", "The name change is not for sale.");
			else if (name.Length == 0)
				reply.Dialog = Dialog("Store", "The name is empty.");
			else if (accounts.NameTaken(name, c.Player))
				reply.Dialog = Dialog("Store", "Another player has this name.");
			else if (player.Wampum < item.Wampum)
				reply.Dialog = Dialog("Store", "You do not have enough wampum.");
			else {
				Change(() => { player.Name = name; player.Wampum -= item.Wampum; });
				reply.Code = GENERIC_CODE.SUCCESS;
			}
			reply.Username = player.Name;
			reply.Money = player.Money;
			reply.Wampum = player.Wampum;
			return reply;
		}

		// The purchase's signed data holds the payload IABv3StartTransaction gave: "<player id>:<wid>:<nonce>".
		TBase FinishTransaction(Connection c, IABv3FinishTransactionMessage m)
		{
			string[] payload = (JsonDocument.Parse(m.Signed_data ?? "{}").RootElement.TryGetProperty("developerPayload", out JsonElement p)
				? p.GetString() : string.Empty).Split(':');
			TWampum pack = payload.Length == 3 && payload[0] == c.Player.Player.Id.ToString() ? content.Wampums.Find(w => w.Wid == payload[1]) : null;
			if (pack != null)
				Change(() => c.Player.Player.Wampum += pack.Quantity);
			return new IABv3FinishTransactionResponseMessage {
				Result_code = pack != null ? IAB_FINISH_TRANS_CODE.SUCCESS : IAB_FINISH_TRANS_CODE.FAILURE, Wampum = c.Player.Player.Wampum
			};
		}

		// Starts (or lengthens) a bought duration item; false for an item that does not last a time. For Buy.
		bool StartDuration(PlayerRecord me, string slug, int qty)
		{
			Content.DurationItem d = content.FindDurationItem(slug);
			if (d == null)
				return false;
			DateTime now = DateTime.UtcNow, until;
			if (!me.Durations.TryGetValue(slug, out until) || until < now)
				until = now;
			Change(() => { me.Durations[slug] = until.AddHours(d.Hours * qty); me.DurationsVersion++; });
			GunExpiryNotification(me, slug);
			return true;
		}

		// The player's duration items that have not expired (expired ones are dropped): guns apart, with their statistics.
		ListDurationItemsResponseMessage DurationItems(PlayerRecord me)
		{
			List<string> expired = me.Durations.Where(d => d.Value <= DateTime.UtcNow).Select(d => d.Key).ToList();
			if (expired.Count > 0)
				Change(() => { expired.ForEach(s => me.Durations.Remove(s)); me.DurationsVersion++; });
			List<Content.DurationItem> owned = me.Durations.Keys.Select(content.FindDurationItem).Where(d => d != null).ToList();
			return new ListDurationItemsResponseMessage {
				Duration_items = owned.Where(d => content.FindGun(d.Slug) == null).Select(d => new ExpiredItem { Item_slug = d.Slug, Expired_type = d.Expired_type }).ToList(),
				Duration_guns = owned.Select(d => content.FindGun(d.Slug)).Where(g => g != null).ToList(),
				Duration_items_version = me.DurationsVersion
			};
		}
	}
}
