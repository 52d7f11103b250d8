// Game-server stand-in: the missions on the saloon's board (MissionManager, MissionScene), the mission rank, the ladder
// (LadderScene) and the daily surprise. Each mission of the content has two steps: win some duels, then beat its boss
// (an opponent the server plays); won duels advance them (MissionsAfterDuel), and so does wampum (MissionAutoComplete).
// A mission done gives its reward and a rank point, and starts again; a full rank gives the rank's reward and the next
// rank. Rewards are paid when the client next asks for its missions, as it does once it has shown them collected (it
// adds them to its own numbers then; the duel result's player would count them twice). The ladder ranks the accounts'
// players and the opponents by bounty or money. The daily surprise is offered, once a session, to a player past the
// tutorial who has not had today's: a DialogMessage before the mission list, which the client keeps until a duel ends
// and then shows (DailySurpriseScene); its answer (DialogResult) gives the day's wampum or items (sent as the item list).
using System;
using System.Collections.Generic;
using System.Linq;
using Thrift.Protocol;

namespace GameServerStandIn
{
	sealed partial class MessageHandlers
	{
		const string SurpriseSlug = "daily_surprise";

		// The connections offered today's surprise: the client records it once (AlertDialogModule.RecordDailySurprise).
		readonly HashSet<long> surpriseOffered = new HashSet<long>();

		partial void Missions()
		{
			OnPlayer<GetMissionInfoListMessage>(MissionList);
			OnPlayer<MissionAutoCompleteMessage>(AutoComplete);
			OnPlayer<LadderMessage>(Ladder);
			OnPlayer<DialogResultMessage>((c, m) => {
				if (m.Slug == SurpriseSlug)
					TakeSurprise(c);
				NoticeAnswered(c.Player, m);
				return null;
			});
		}

		TBase MissionList(Connection c, GetMissionInfoListMessage m)
		{
			PlayerRecord me = c.Player;
			TPlayer player = me.Player;
			if (me.DueMoney != 0 || me.DueWampum != 0 || me.DueExp != 0 || player.Mission_rank_info == null) {
				Change(() => {
					player.Money += me.DueMoney;
					player.Wampum += me.DueWampum;
					player.Collected_level_bounty += me.DueExp;
					me.DueMoney = me.DueWampum = me.DueExp = 0;
					Rank(me);
				});
			}
			OfferSurprise(c);
			return MissionInfoList(me);
		}

		// A won duel: one more win for each mission at its first step, and the mission of a beaten boss done. The player's
		// side of the result gets the rank now, which MissionScene compares with the rank before the duel.
		partial void MissionsAfterDuel(PlayerRecord me, PlayerRecord opponent, bool won, DuelResult2Message result)
		{
			MissionRewardMessage reward = null;
			MissionRankUpRewardMessage rankUp = null;
			bool progressed = false;
			if (won) {
				foreach (Content.Mission mission in content.Missions) {
					PlayerRecord.MissionStep step = Progress(me, mission);
					if (step.Step == 1) {
						progressed = true;
						if (++step.Wins >= mission.Wins)
							step.Step = 2;
					}
					else if (opponent != null && opponent.Player.Id == mission.Boss) {
						progressed = true;
						reward = Complete(me, mission, out rankUp);
					}
				}
				accounts.Changed();
			}
			TPlayer mine = result.Winner != null && result.Winner.Id == me.Player.Id ? result.Winner : result.Loser;
			if (mine != null)
				mine.Mission_rank_info = Rank(me);
			if (progressed)
				result.Mission_progress = new MissionProgressMessageList { Mission_list = MissionInfoList(me).Mission_info_list, Mission_reward = reward,
					Level_info = reward != null ? MissionLevelUp(me) : null };
			if (rankUp != null)
				result.Mission_rankup_reward = rankUp;
		}

		// Wampum for the mission's step now (the content's price, not the client's); refusals as the saloon shows them.
		TBase AutoComplete(Connection c, MissionAutoCompleteMessage m)
		{
			PlayerRecord me = c.Player;
			Content.Mission mission = content.Missions.Find(x => x.Id == m.Mission_id);
			PlayerRecord.MissionStep step = mission == null ? null : Progress(me, mission);
			if (step == null || step.Step != m.Mission_step)
				return MissionRefusal("autocomplete_failed_cannot", "This mission step cannot be completed now.");
			int price = step.Step == 1 ? mission.Autocomplete1 : mission.Autocomplete2;
			if (me.Player.Wampum < price)
				return MissionRefusal("autocomplete_failed_lackofwampum", "You do not have enough wampum.");
			MissionAutoCompleteResponseMessage reply = new MissionAutoCompleteResponseMessage();
			me.Player.Wampum -= price;
			if (step.Step == 1)
				step.Step = 2;
			else {
				MissionRankUpRewardMessage rankUp;
				reply.Mission_progress = new MissionProgressMessageList { Mission_reward = Complete(me, mission, out rankUp), Level_info = MissionLevelUp(me) };
				if (rankUp != null)
					reply.Mission_rankup_reward = rankUp;
			}
			accounts.Changed();
			reply.Mission_list = MissionInfoList(me);
			reply.Mission_rank_info = Rank(me);
			return reply;
		}

		static TBase MissionRefusal(string slug, string text)
		{
			return new DialogMessage { Dialog = new TDialog { Slug = slug, Title = "Missions", Desc = text, Yes_btn = "OK", Show_now = true } };
		}

		// The mission's reward and a rank point (the rank's reward too where the rank fills), owed; the mission starts again.
		MissionRewardMessage Complete(PlayerRecord me, Content.Mission mission, out MissionRankUpRewardMessage rankUp)
		{
			me.Missions[mission.Id] = new PlayerRecord.MissionStep();
			me.DueMoney += mission.Money;
			me.DueWampum += mission.Wampum;
			me.DueExp += mission.Exp;
			TMissionRankInfo rank = Rank(me);
			rankUp = null;
			if (rank.Current_points + 1 < rank.Max_points || rank.Rank_level >= content.Ranks.Count)
				me.Player.Mission_rank_info = RankInfo(rank.Rank_level, Math.Min(rank.Current_points + 1, rank.Max_points));
			else {
				Content.Rank full = content.Ranks[rank.Rank_level - 1];
				me.DueMoney += full.Money;
				me.DueWampum += full.Wampum;
				me.DueExp += full.Exp;
				rankUp = new MissionRankUpRewardMessage {
					Rank_info = RankInfo(rank.Rank_level, rank.Max_points), Rankup_reward_bounty = full.Exp, Rankup_reward_money = full.Money,
					Rankup_reward_wampum = full.Wampum
				};
				me.Player.Mission_rank_info = RankInfo(rank.Rank_level + 1, 0);
			}
			return new MissionRewardMessage {
				Mission_id = mission.Id, Mission_curstep_reward_bounty = mission.Exp, Mission_curstep_reward_money = mission.Money,
				Mission_curstep_reward_wampum = mission.Wampum
			};
		}

		// The level that the owed experience reaches, raised now (the experience itself is paid with the other rewards).
		LevelUpMessage MissionLevelUp(PlayerRecord me)
		{
			me.Player.Collected_level_bounty += me.DueExp;
			LevelUpMessage level = LevelUp(me);
			me.Player.Collected_level_bounty -= me.DueExp;
			return level;
		}

		// The player's rank; a player without one starts at the first.
		TMissionRankInfo Rank(PlayerRecord me)
		{
			if (me.Player.Mission_rank_info == null)
				me.Player.Mission_rank_info = RankInfo(1, 0);
			return me.Player.Mission_rank_info;
		}

		TMissionRankInfo RankInfo(int level, int points)
		{
			Content.Rank rank = content.Ranks[level - 1];
			return new TMissionRankInfo { Rank_level = level, Rank_title = rank.Title, Current_points = points, Max_points = rank.Points };
		}

		static PlayerRecord.MissionStep Progress(PlayerRecord me, Content.Mission mission)
		{
			PlayerRecord.MissionStep step;
			if (!me.Missions.TryGetValue(mission.Id, out step))
				me.Missions[mission.Id] = step = new PlayerRecord.MissionStep();
			return step;
		}

		GetMissionInfoListResponseMessage MissionInfoList(PlayerRecord me)
		{
			return new GetMissionInfoListResponseMessage { Mission_info_list = content.Missions.Select(mission => MissionInfo(me, mission)).ToList() };
		}

		// As Mission.ParseInfo and the board read it: progress as "N of M ..." (shown "N/M ..."), the boss image a number.
		TMissionInfo MissionInfo(PlayerRecord me, Content.Mission mission)
		{
			PlayerRecord.MissionStep step = Progress(me, mission);
			Content.Opponent boss = content.Opponents.Find(o => o.Id == mission.Boss);
			string wins = "Win " + mission.Wins + " duels";
			bool atBoss = step.Step == 2;
			return new TMissionInfo {
				Mission_id = mission.Id, Mission_slot = mission.Slot, Boss_name = boss.Name, Mission_state = MissionState.ACTIVATED,
				Mission_step_type = atBoss ? MissionStepType.BOSS : MissionStepType.COMMON,
				Mission_step_desc = atBoss ? "Beat " + boss.Name : wins, Pre_mission_step_desc = wins,
				Mission_step_progress_desc = atBoss ? "0 of 1 boss beaten" : step.Wins + " of " + mission.Wins + " duels won",
				Mission_boss_img_slug = content.Missions.IndexOf(mission).ToString(),
				Mission_boss_desc = new TMissionBossDesc { Mission_id = mission.Id, Name = boss.Name, Boss_id = boss.Id },
				Mission_reward_exp = mission.Exp, Mission_reward_money = mission.Money, Mission_reward_wampum = mission.Wampum,
				Autocomplete_wampum_step1 = mission.Autocomplete1, Autocomplete_wampum_step2 = mission.Autocomplete2
			};
		}

		// LadderScene: the subject's hit list (with the subject) or everyone, by bounty or money; the top ten, and the
		// ladder around the subject (the whole hit list). The local (AREA) range holds those kept within 100 km of the
		// asking player's position, the national one (no country is kept) within 1000 km; with no position kept (0, 0)
		// these two ranges are refused with LACK_OF_GEO_INFO, whose Desc the client shows.
		TBase Ladder(Connection c, LadderMessage m)
		{
			bool money = m.Filter == LADDER_FILTER.WEALTH, near = m.Range == LADDER_RANGE.AREA || m.Range == LADDER_RANGE.NATIONAL;
			if (near && c.Player.Lat == 0 && c.Player.Lon == 0)
				return new LadderResponseMessage { Code = LADDER_CODE.LACK_OF_GEO_INFO, Desc = "Your location is unknown." };
			Func<double, double, bool> within = (lat, lon) => !near || (lat != 0 || lon != 0) && 6371 * Math.Acos(Math.Min(1,
				Math.Sin(Rad(lat)) * Math.Sin(Rad(c.Player.Lat)) + Math.Cos(Rad(lat)) * Math.Cos(Rad(c.Player.Lat)) * Math.Cos(Rad(lon - c.Player.Lon))))
				<= (m.Range == LADDER_RANGE.AREA ? 100 : 1000);
			PlayerRecord subject = accounts.FindPlayer(m.Player_id, -1);
			List<TPlayerLadderInfo> ladder = accounts.Players().Where(p => within(p.Lat, p.Lon)).Select(p => p.Player)
				.Select(p => new TPlayerLadderInfo { Id = p.Id, Name = p.Name, Level = p.Level, Bounty = p.Bounty, Money = p.Money })
				.Concat(content.Opponents.Where(o => within(o.Lat, o.Lon))
					.Select(o => new TPlayerLadderInfo { Id = o.Id, Name = o.Name, Level = o.Level, Bounty = 0, Money = o.Money }))
				.Where(e => m.Range != LADDER_RANGE.SHITLIST || e.Id == m.Player_id || subject != null && subject.Shitlist.Contains(e.Id))
				.OrderByDescending(e => money ? e.Money : e.Bounty).ThenByDescending(e => e.Level).ThenBy(e => e.Id).ToList();
			for (int i = 0; i < ladder.Count; i++)
				ladder[i].Rank = i + 1;
			int at = ladder.FindIndex(e => e.Id == m.Player_id);
			if (at < 0)
				return new LadderResponseMessage { Code = LADDER_CODE.LACK_OF_GEO_INFO, Desc = "No such player." };
			return new LadderResponseMessage {
				Code = LADDER_CODE.SUCCESS, Country_name = "Local", Top10 = ladder.Take(10).ToList(),
				Ladder = m.Range == LADDER_RANGE.SHITLIST ? ladder : ladder.Skip(Math.Max(0, at - 5)).Take(11).ToList()
			};
		}

		static double Rad(double degrees) { return degrees * Math.PI / 180; }

		static string Today { get { return DateTime.UtcNow.ToString("yyyy-MM-dd"); } }

		// Today's place in the run of days: one more than yesterday's, else the first.
		static int SurpriseDay(PlayerRecord me)
		{
			return me.SurpriseDate == DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd") ? me.SurpriseDays + 1 : 1;
		}

		Content.Surprise Surprise(int day)
		{
			return content.Surprises[(day - 1) % content.Surprises.Count];
		}

		// The dialog as RecordDailySurprise reads it: the day in the title, and for it and the four days after
		// (DailySurpriseViewController) a pair: "wampum" and the draw's image, or the two items.
		void OfferSurprise(Connection c)
		{
			PlayerRecord me = c.Player;
			TutorialUtils.TUTORIAL_FIXED_STEPS step;
			if (me.SurpriseDate == Today || !Enum.TryParse(me.TutorialStep, out step) || step < TutorialUtils.TUTORIAL_FIXED_STEPS.END
				|| !surpriseOffered.Add(c.Id))
				return;
			int day = SurpriseDay(me);
			List<string> items = new List<string>();
			for (int i = 0; i < 5; i++) {
				Content.Surprise surprise = Surprise(day + i);
				if (surprise.Wampum > 0)
					items.AddRange(new[] { "wampum", surprise.Image });
				else
					items.AddRange(surprise.Items);
			}
			DialogMessage dialog = new DialogMessage {
				Dialog = new TDialog { Slug = SurpriseSlug, Title = day.ToString(), Desc = "Your surprise of the day:", Items = items, Yes_btn = "yes", Show_now = true }
			};
			GameServer.Log("#" + c.Id + " -> " + dialog);
			c.Send(dialog);
		}

		// Items taken go to the client as its item list (ListItem's answer), which it has marked stale (DailySurpriseScene).
		void TakeSurprise(Connection c)
		{
			PlayerRecord me = c.Player;
			if (me.SurpriseDate == Today)
				return;
			int day = SurpriseDay(me);
			Content.Surprise surprise = Surprise(day);
			Change(() => {
				me.SurpriseDate = Today;
				me.SurpriseDays = day;
				me.Player.Wampum += surprise.Wampum;
				foreach (string slug in surprise.Items)
					me.Items[slug] = Math.Min(Owned(me, slug) + 1, content.FindItem(slug).Max_owned_qty);
			});
			if (surprise.Items.Count > 0) {
				ListItemResponseMessage items = ItemList(me);
				GameServer.Log("#" + c.Id + " -> " + items);
				c.Send(items);
			}
		}
	}
}
