// Game-server stand-in: the duel. A quick fight pairs two players asking at once, else (after a few tries) one of the
// opponents the server plays; a challenge pairs the player with the opponent it names, a played one or a free player
// online (who gets Challenged too); a boss challenge with the boss named. After DuelReady from both sides the server
// sends DuelStart; it plays its opponents (they fire at intervals by their gun and hit by chance), relays shots and
// items between two players, keeps both sides' hit points from the hits the clients report, and ends the duel with
// DuelResult2 when one side's hit points reach zero, one side runs or does not answer in time. The winner gains
// experience and money and a level at the content's thresholds. Duels are kept in memory only; a timer per duel
// plays the server's side and its deadlines under server.Gate. Also stealing money and the tutorial's level 2.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;
using Thrift.Protocol;

namespace GameServerStandIn
{
	sealed partial class MessageHandlers
	{
		// One side of a duel: a player signed in, or an opponent the server plays (Played set). A player's connection is the
		// one it challenged or got ready on (another device of the same account keeps out of the duel).
		sealed class Side
		{
			public PlayerRecord Record;
			public Connection Connection;
			public Content.Opponent Played;
			public Gun Gun;
			public string Item;
			public double Hp, MaxHp;
			public bool Ready;
			public DateTime NextShot;
			public readonly Dictionary<string, int> Consumed = new Dictionary<string, int>();
		}

		sealed class Duel
		{
			public Side A, B;
			public bool Started, Over;
			// Until DuelStart, when both must be ready; then when the duel times out.
			public DateTime Deadline;
			public Timer Timer;

			public Side Of(PlayerRecord player)
			{
				return A.Record == player ? A : B;
			}

			public Side Other(Side side)
			{
				return side == A ? B : A;
			}
		}

		static readonly TimeSpan HolsterTime = TimeSpan.FromSeconds(3);

		readonly Dictionary<PlayerRecord, Content.Opponent> played = new Dictionary<PlayerRecord, Content.Opponent>();
		readonly Dictionary<PlayerRecord, Duel> duels = new Dictionary<PlayerRecord, Duel>();
		// Players waiting in a quick fight, with the time they last asked.
		readonly Dictionary<PlayerRecord, DateTime> quickFighters = new Dictionary<PlayerRecord, DateTime>();
		// The loser of each winner's last duel, whom it may rob once.
		readonly Dictionary<PlayerRecord, PlayerRecord> robbable = new Dictionary<PlayerRecord, PlayerRecord>();
		readonly Random random = new Random();

		partial void Duels()
		{
			foreach (Content.Opponent o in content.Opponents) {
				PlayerRecord record = new PlayerRecord(o.Id);
				record.Player.Name = o.Name;
				record.Player.Level = o.Level;
				record.Player.Money = o.Money;
				record.Player.Is_female = o.Is_female;
				record.Guns.Add(o.Gun);
				played[record] = o;
				if (!o.Boss)
					accounts.Played.Add(record);
			}
			OnPlayer<ChallengeAnyoneMessage>(QuickFight);
			OnPlayer<ChallengeMessage>(Challenge);
			OnPlayer<ChallengeMissionBossMessage>((c, m) => {
				PlayerRecord boss = played.Keys.FirstOrDefault(p => played[p].Boss && p.Player.Id == m.Mission_boss_id);
				return boss == null ? ChallengeFailed("There is no such boss.") : Pair(c, boss, "You face " + boss.Player.Name + ".");
			});
			OnPlayer<DuelReadyMessage>(Ready);
			OnPlayer<ShootMessage>(Shoot);
			OnPlayer<HolsterFaultMessage>((c, m) => InDuel(c, (d, me) => {
				me.Hp -= content.Duel.HolsterFaultDamage;
				HolsterFaultResponseMessage fault = new HolsterFaultResponseMessage { Fault_player_id = me.Record.Player.Id, Hp = me.Hp };
				Push(d.A, fault);
				Push(d.B, fault);
				if (me.Hp <= 0)
					End(d, d.Other(me), DUEL_RESULT_CODE.HOLSTER_FAULT);
			}));
			OnPlayer<EscapeMessage>((c, m) => InDuel(c, (d, me) => End(d, d.Other(me), d.Started ? DUEL_RESULT_CODE.ESCAPE_IN_DUEL : DUEL_RESULT_CODE.ESCAPE_BEFORE_DUEL)));
			// The player used its duel item on the other side (a dynamite hurts it).
			OnPlayer<ApplyItemMessage>((c, m) => InDuel(c, (d, me) => {
				if (m.Item_slug == null || m.Item_slug != me.Item)
					return;
				Consume(me, m.Item_slug);
				Push(d.Other(me), new ApplyItemMessage { Item_slug = m.Item_slug });
				Hurt(d, me, ItemEffect(m.Item_slug, "DynamiteEffect", "points"));
			}));
			// The other side's passive item (armor, teeth) took the player's shot.
			OnPlayer<ItemBeAppliedMessage>((c, m) => InDuel(c, (d, me) => {
				if (m.Item_slug == null || m.Item_slug != d.Other(me).Item)
					return;
				Consume(d.Other(me), m.Item_slug);
				Push(d.Other(me), new ItemBeAppliedMessage { Item_slug = m.Item_slug });
			}));
			OnPlayer<StealMoneyMessage>(Steal);
			OnPlayer<UpToLevel2Message>(UpToLevel2);
		}

		// Count is the client's try: a player waiting is paired with another asking within two seconds, or with a
		// played opponent of about its level after the content's tries.
		TBase QuickFight(Connection c, ChallengeAnyoneMessage m)
		{
			PlayerRecord me = c.Player;
			DateTime now = DateTime.UtcNow;
			foreach (PlayerRecord gone in quickFighters.Where(q => now - q.Value > TimeSpan.FromSeconds(2) || server.Sockets.ConnectionsOf(q.Key).LastOrDefault() == null).Select(q => q.Key).ToList())
				quickFighters.Remove(gone);
			quickFighters.Remove(me);
			PlayerRecord other = quickFighters.Keys.FirstOrDefault(p => !duels.ContainsKey(p));
			if (other == null && m.Count >= content.Duel.QuickFightTries) {
				List<PlayerRecord> near = accounts.Played.Where(p => p.Player.Level <= me.Player.Level + 1).ToList();
				if (near.Count == 0)
					near = accounts.Played;
				other = near[random.Next(near.Count)];
			}
			if (other == null || duels.ContainsKey(me)) {
				quickFighters[me] = now;
				return new ChallengeAnyoneFailedMessage();
			}
			quickFighters.Remove(other);
			return Pair(c, other, "A quick fight with " + other.Player.Name + "!");
		}

		TBase Challenge(Connection c, ChallengeMessage m)
		{
			PlayerRecord target = accounts.FindPlayer(m.Opponent_id, -1);
			if (target == null || target == c.Player)
				return ChallengeFailed("There is no such player.");
			if (!played.ContainsKey(target) && server.Sockets.ConnectionsOf(target).LastOrDefault() == null)
				return ChallengeFailed(target.Player.Name + " is offline.");
			// Not its State: the client's AWAY arrives as IN_DUEL (SetPlayerState).
			if (duels.ContainsKey(target))
				return ChallengeFailed(target.Player.Name + " is busy.");
			return Pair(c, target, c.Player.Player.Name + " challenges " + target.Player.Name + "!");
		}

		static TBase ChallengeFailed(string text)
		{
			return new ChallengeFailedMessage { Dialog = new TDialog { Slug = "challenge-failed", Title = "Challenge", Desc = text, Yes_btn = "OK", Show_now = true } };
		}

		// Starts the duel: the opponent, if a player, is Challenged by the challenger; the challenger gets its answer.
		TBase Pair(Connection c, PlayerRecord opponent, string reason)
		{
			PlayerRecord me = c.Player;
			if (duels.ContainsKey(me))
				return ChallengeFailed("You are in a duel already.");
			Duel d = new Duel { A = NewSide(me), B = NewSide(opponent), Deadline = DateTime.UtcNow.AddSeconds(content.Duel.CountDown + 10) };
			d.A.Connection = c;
			foreach (Side s in new[] { d.A, d.B }.Where(s => s.Played == null)) {
				duels[s.Record] = d;
				s.Record.Player.State = PLAYER_STATE.IN_DUEL;
				s.Record.Player.In_duel_start_time = GameServer.Epoch(DateTime.UtcNow);
				s.Record.Player.Opp_name_in_duel = d.Other(s).Record.Player.Name;
			}
			accounts.Changed();
			d.Timer = new Timer(Tick, d, 500, 500);
			Push(d.B, Challenged(me, reason));
			return Challenged(opponent, reason);
		}

		Side NewSide(PlayerRecord record)
		{
			Content.Opponent o;
			played.TryGetValue(record, out o);
			Side side = new Side { Record = record, Played = o, Ready = o != null, Gun = content.FindGun(o != null ? o.Gun : content.StartingGun) };
			side.Hp = side.MaxHp = o != null ? o.Hp : content.Duel.BaseHp + content.Duel.HpPerLevel * (record.Player.Level - 1);
			return side;
		}

		ChallengedMessage Challenged(PlayerRecord opponent, string reason)
		{
			return new ChallengedMessage { Opponent = opponent.Player, Challenge_reason = reason, DuelStartCountDown = content.Duel.CountDown };
		}

		// The player's gun and duel item, where it owns them (a gun bought for hours until it expires); DuelStart when both are ready.
		TBase Ready(Connection c, DuelReadyMessage m)
		{
			return InDuel(c, (d, me) => {
				if (d.Started)
					return;
				me.Connection = c;
				if ((c.Player.Guns.Contains(m.Weapon_slug) || c.Player.Durations.GetValueOrDefault(m.Weapon_slug) > DateTime.UtcNow) && content.FindGun(m.Weapon_slug) != null)
					me.Gun = content.FindGun(m.Weapon_slug);
				Content.Item item = content.FindItem(m.Secondary_item_slug ?? string.Empty);
				me.Item = item != null && item.Secondary && Owned(c.Player, item.Slug) > 0 ? item.Slug : null;
				me.Ready = true;
				if (d.Other(me).Ready)
					Start(d);
			});
		}

		void Start(Duel d)
		{
			DateTime start = DateTime.UtcNow + HolsterTime;
			d.Started = true;
			d.Deadline = start + TimeSpan.FromSeconds(content.Duel.DuelSeconds);
			foreach (Side s in new[] { d.A, d.B }) {
				// The client shows its first shots a few seconds after the holster scene.
				s.NextShot = start + HolsterTime + Interval(s);
				Push(s, new DuelStartMessage {
					Conf = new TDuelConf { Holster_scene_stop_time = GameServer.Epoch(start) },
					My_data = Data(s),
					Opponent_data = Data(d.Other(s))
				});
			}
		}

		TPlayerData Data(Side s)
		{
			Content.Item item = s.Item == null ? null : content.FindItem(s.Item);
			return new TPlayerData {
				Player_id = s.Record.Player.Id, State = 1, Hp = s.Hp, Max_hp = s.MaxHp, Base_hp = s.MaxHp, Mv = 100,
				Stand_state_duration_min = 3, Stand_state_duration_max = 5, Weapon = s.Gun,
				Secondary_item = item == null ? null : new TItemDesc {
					Slug = item.Slug, Qty = Owned(s.Record, item.Slug), Apply_interval = item.Apply_interval, Is_passive = item.Is_passive,
					Effects = Encoding.UTF8.GetBytes(content.DuelItemEffects[item.Slug].GetRawText())
				}
			};
		}

		TimeSpan Interval(Side s)
		{
			return TimeSpan.FromSeconds(s.Gun.Shoot_interval * (2 + random.NextDouble()));
		}

		// Runs a handler on the duel the player is in; the client waits for no answer.
		TBase InDuel(Connection c, Action<Duel, Side> handler)
		{
			Duel d;
			if (duels.TryGetValue(c.Player, out d))
				handler(d, d.Of(c.Player));
			return null;
		}

		TBase Shoot(Connection c, ShootMessage m)
		{
			return InDuel(c, (d, me) => {
				if (!d.Started)
					return;
				Side other = d.Other(me);
				other.Hp = Math.Max(0, other.Hp - m.Hp);
				Push(other, new ShootMessage { Hp = m.Hp, Hit_part_color = m.Hit_part_color });
				Push(other, new UpdateTPlayerHpMessage { My_hp = other.Hp });
				if (other.Hp <= 0)
					End(d, me, DUEL_RESULT_CODE.DUEL_FINISHED);
			});
		}

		void Hurt(Duel d, Side by, double damage)
		{
			Side other = d.Other(by);
			other.Hp = Math.Max(0, other.Hp - damage);
			if (other.Hp <= 0 && d.Started)
				End(d, by, DUEL_RESULT_CODE.DUEL_FINISHED);
		}

		double ItemEffect(string slug, string effect, string key)
		{
			JsonElement effects, value;
			if (slug == null || !content.DuelItemEffects.TryGetValue(slug, out effects))
				return 0;
			foreach (JsonElement e in effects.EnumerateArray())
				if (e.GetProperty("effect").GetString() == effect && e.TryGetProperty(key, out value))
					return value.GetDouble();
			return 0;
		}

		// One of the player's duel items is used up.
		void Consume(Side s, string slug)
		{
			int qty;
			if (s.Played != null || slug == null || !s.Record.Items.TryGetValue(slug, out qty) || qty <= 0)
				return;
			Change(() => {
				if (qty > 1)
					s.Record.Items[slug] = qty - 1;
				else
					s.Record.Items.Remove(slug);
			});
			s.Consumed[slug] = s.Consumed.GetValueOrDefault(slug) + 1;
		}

		// The duel's timer: the deadlines, and the shots of the opponents the server plays.
		void Tick(object state)
		{
			lock (server.Gate) {
				Duel d = (Duel)state;
				DateTime now = DateTime.UtcNow;
				if (d.Over)
					return;
				if (now > d.Deadline) {
					Side late = d.A.Ready ? d.B : d.A;
					if (d.Started)
						End(d, d.A.Hp >= d.B.Hp ? d.A : d.B, d.A.Hp == d.B.Hp ? DUEL_RESULT_CODE.NO_ONE_WINS : DUEL_RESULT_CODE.DUEL_TIMEOUT);
					else
						End(d, d.Other(late), DUEL_RESULT_CODE.LOSER_FAILED_TO_RESPOND);
					return;
				}
				foreach (Side s in new[] { d.A, d.B }.Where(s => d.Started && !d.Over && s.Played != null && now >= s.NextShot)) {
					Side target = d.Other(s);
					bool hit = random.NextDouble() < content.Duel.HitChance, head = hit && random.NextDouble() < content.Duel.HeadChance;
					double damage = !hit ? 0 : (head ? s.Gun.Damage_head_shoot : s.Gun.Damage_shoot) * s.Gun.Pellets_per_bullet;
					target.Hp = Math.Max(0, target.Hp - damage);
					s.NextShot = now + Interval(s);
					Push(target, new ShootMessage { Hp = damage, Hit_part_color = !hit ? PLAYER_PART_COLOR.NONE : head ? PLAYER_PART_COLOR.HEAD : PLAYER_PART_COLOR.BODY });
					Push(target, new UpdateTPlayerHpMessage { My_hp = target.Hp });
					if (target.Hp <= 0)
						End(d, s, DUEL_RESULT_CODE.DUEL_FINISHED);
				}
			}
		}

		// Sends a message to a side that is a player signed in now, on the side's connection where it has one; a closed socket
		// loses it.
		void Push(Side s, TBase message)
		{
			Connection c = s.Played == null ? s.Connection ?? server.Sockets.ConnectionsOf(s.Record).LastOrDefault() : null;
			if (c == null)
				return;
			GameServer.Log("#" + c.Id + " -> " + message);
			try {
				c.Send(message);
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) {
				GameServer.Log("#" + c.Id + " " + e.GetType().Name + ": " + e.Message);
			}
		}

		// The winner, unless the loser ran before the duel or it is a draw (NO_ONE_WINS: side A stands as winner), gains the
		// loser's level in experience and money (a played opponent's own money), as many city creds, and levels at the content's
		// thresholds; each player gets the result, the winner's alone with the creds.
		void End(Duel d, Side winner, DUEL_RESULT_CODE code)
		{
			Side loser = d.Other(winner);
			d.Over = true;
			d.Timer.Dispose();
			TPlayer w = winner.Record.Player, l = loser.Record.Player;
			int experience = 0, money = 0;
			LevelUpMessage level = null;
			bool draw = code == DUEL_RESULT_CODE.NO_ONE_WINS;
			if (code != DUEL_RESULT_CODE.ESCAPE_BEFORE_DUEL && !draw && winner.Played == null) {
				experience = content.Duel.ExperiencePerLevel * l.Level;
				money = loser.Played != null ? loser.Played.Money : content.Duel.MoneyPerLevel * l.Level;
				w.Collected_level_bounty += experience;
				w.Money += money;
				winner.Record.Creds += money;
				level = LevelUp(winner.Record);
			}
			if (!draw)
				robbable[winner.Record] = loser.Record;
			// Counted as the client counts them (DuelResult.ShouldCountWinOrLose).
			if (!draw && winner.Played == null && loser.Played == null && code != DUEL_RESULT_CODE.LOSER_FAILED_TO_RESPOND && code != DUEL_RESULT_CODE.CLIENT_DID_NOT_RESPOND) {
				winner.Record.Wins++;
				loser.Record.Losses++;
			}
			foreach (Side s in new[] { d.A, d.B }.Where(s => s.Played == null)) {
				duels.Remove(s.Record);
				s.Record.Player.State = PLAYER_STATE.FREE;
				s.Record.Player.Opp_name_in_duel = string.Empty;
			}
			accounts.Changed();
			string why = code == DUEL_RESULT_CODE.DUEL_FINISHED ? " shot " + l.Name + " down." : code == DUEL_RESULT_CODE.HOLSTER_FAULT
				? " won: " + l.Name + " drew too early." : code == DUEL_RESULT_CODE.DUEL_TIMEOUT ? " had more hit points at the end." : " won: " + l.Name + " ran away.";
			foreach (Side s in new[] { d.A, d.B }.Where(s => s.Played == null)) {
				bool won = s == winner && !draw;
				// The draw screen shows Desc1 and Desc2 (DuelResult.AddDrawPageParams).
				DuelResult2Message result = new DuelResult2Message {
					Winner = w, Loser = l, Result = code, Desc = w.Name + why, Winner_collected_bounty = experience, Reward_creds = won ? money : 0,
					Desc1 = draw ? "Time is up: a draw." : null, Desc2 = draw ? "Both have " + d.A.Hp + " hit points left." : null,
					Consumed_items = Encoding.UTF8.GetBytes(MiniJSON.JsonEncode(new System.Collections.Hashtable(s.Consumed)))
				};
				if (won && level != null)
					result.NewLevel = level;
				MissionsAfterDuel(s.Record, d.Other(s).Record, won, result);
				if (content.SaveCharacter != null && s.Record.Player.Level >= content.SaveCharacter.Level && accounts.Anonymous(s.Record))
					result.Save_character_info = new SaveCharacterInfo { Dialog = content.SaveCharacter.Dialog };
				Push(s, result);
				JournalAfterDuel(s.Record, d.Other(s).Record, won);
			}
		}

		// Raises the player's level while its experience reaches the level's end; the level-up for the result, or null.
		LevelUpMessage LevelUp(PlayerRecord me)
		{
			TPlayer p = me.Player;
			List<int> levels = content.Duel.Levels;
			int from = p.Level;
			while (p.Level <= levels.Count && p.Collected_level_bounty >= levels[p.Level - 1])
				p.Level++;
			p.Level_bounty = levels[Math.Min(p.Level, levels.Count) - 1];
			if (p.Level == from)
				return null;
			if (p.Energy < p.Max_energy) {
				p.Energy = p.Max_energy;
				EnergyNotification(me);
			}
			// The items the new levels unlock, each with its store page (LevelUpScene's buttons open the store on them).
			System.Collections.Hashtable unlocked = new System.Collections.Hashtable();
			foreach (Content.Item item in content.Items.Where(i => i.Page != null && i.Required_level > from && i.Required_level <= p.Level))
				unlocked[item.Slug] = item.Page;
			return new LevelUpMessage {
				Level = (short)p.Level, Hp_increase = (short)(content.Duel.HpPerLevel * (p.Level - from)),
				Current_energy = (short)p.Energy, Collected_bounty = p.Collected_level_bounty,
				Equip_slugs = Encoding.UTF8.GetBytes(MiniJSON.JsonEncode(unlocked))
			};
		}

		// After a duel the winner may rob its loser once; from the opponent's page a theft costs one energy. The robbed
		// player's journal tells of it.
		TBase Steal(Connection c, StealMoneyMessage m)
		{
			PlayerRecord me = c.Player;
			PlayerRecord target = accounts.FindPlayer(m.Opponent_id, -1) ?? played.Keys.FirstOrDefault(p => p.Player.Id == m.Opponent_id);
			StealMoneyResponseMessage reply = new StealMoneyResponseMessage { Dialog = new TDialog { Title = "Steal", Yes_btn = "OK", Show_now = true } };
			PlayerRecord loser;
			RegainEnergy(me);
			if (target == null || target == me)
				reply.Dialog.Desc = "There is no such player.";
			else if (m.Scenario == STEAL_MONEY_SCENARIO.DUEL && (!robbable.TryGetValue(me, out loser) || loser != target))
				reply.Dialog.Desc = "You can rob only the loser of your last duel, once.";
			else if (m.Scenario != STEAL_MONEY_SCENARIO.DUEL && me.Player.Energy <= 0) {
				// The exhausted screen comes as Dialog2 (HNMessageHandler.OnStealMoneyResponseMessage); the first time out of
				// energy it is the free refill (AlertDialogModule.FREE_ENERGY_SLUG), shown once.
				reply.Dialog2 = new TDialog { Slug = me.Notices.ContainsKey("free-energy-refill") ? "out-of-energy" : "free-energy-refill", Show_now = true };
				Change(() => me.Notices["free-energy-refill"] = "");
				reply.Dialog.Desc = "You have no energy left.";
			}
			else {
				int money = target.Player.Money * content.Duel.StealPercent / 100;
				reply.Is_cost_energy = m.Scenario != STEAL_MONEY_SCENARIO.DUEL;
				Change(() => {
					robbable.Remove(me);
					if (reply.Is_cost_energy && me.Player.Energy == me.Player.Max_energy) {
						me.EnergySince = DateTime.UtcNow;
						me.Player.Energy_count_down = content.Duel.EnergyMinutes * 60;
					}
					me.Player.Energy -= reply.Is_cost_energy ? 1 : 0;
					target.Player.Money -= money;
					me.Player.Money += money;
				});
				if (reply.Is_cost_energy)
					EnergyNotification(me);
				Journal(target, me, "{0} robbed you of $" + money + ".");
				reply.Steal_money = money;
				reply.Opponent_money = target.Player.Money;
				reply.Dialog.Desc = "You stole $" + money + " from " + target.Player.Name + ".";
			}
			return reply;
		}

		// The tutorial's practice duel ends at level 2, with the money and experience the client adds itself; the mission's
		// wildcat (its collect has moved the step on to MESSAGE_1) adds them again, without a level or wampum.
		TBase UpToLevel2(Connection c, UpToLevel2Message m)
		{
			TPlayer p = c.Player.Player;
			if (p.Level != 1 && c.Player.TutorialStep == "MESSAGE_1")
				Change(() => { p.Money += content.Duel.Level2Reward; p.Collected_level_bounty += content.Duel.Level2Reward; });
			if (p.Level != 1)
				return new UpToLevel2ResponseMessage { Reward_wampum = 0 };
			Change(() => {
				p.Money += content.Duel.Level2Reward;
				p.Collected_level_bounty += content.Duel.Level2Reward;
				p.Wampum += content.Duel.Level2Wampum;
				LevelUp(c.Player);
			});
			return new UpToLevel2ResponseMessage { Reward_wampum = content.Duel.Level2Wampum };
		}
	}
}
