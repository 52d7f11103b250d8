// Game-server stand-in: the city's requests (CityScene, Building and the city's dialogs) and founding a gang. A building
// the player has not taken is USURPED (DISABLED on a layer still locked; BUILDING_REQUESTING for one to be built: BUILD
// pays its taking creds and makes it BUILDING for its taking time, then TAKEN); taking it (creds, or wampum at once) makes it
// TAKING for its taking time, then TAKEN: its yield waits to be collected into the player's creds, after which it
// produces (UPGRADE_READY; a gang building UPGRADING_REQUESTING, whose boost dialog the client asks for with the flag
// "BoostPopup": READY_FOR_BOOST_SELECT until a boost is chosen, then IDLE, the reselect) for its producing time and is
// TAKEN again. Upgrading (creds, or wampum at once) makes it
// UPGRADING for its upgrading time, then a level higher. States are computed from the stored start time when asked; the
// client asks again when its countdown ends. A speed-up finishes the time for wampum. A request that cannot be done
// (wrong state, too few creds or too little wampum, no worker free, no gang) answers the building's state unchanged,
// its Prev_state equal to its state, so the client reopens no dialog. Creds are the player's own, apart from its money
// (earned by a won duel's Reward_creds and the buildings' yields), diamonds its wampum.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Thrift.Protocol;

namespace GameServerStandIn
{
	sealed partial class MessageHandlers
	{
		partial void City()
		{
			OnPlayer<CityStateMessage>((c, m) => CityStates(c.Player, m.Flag));
			OnPlayer<CityBuildingStateMessage>((c, m) => BuildingAnswer(c.Player, FindBuilding(m.Building_id), m.Flag, true));
			OnPlayer<CityBuildingActionMessage>(BuildingAction);
			OnPlayer<CityBuildingSpeedUpMessage>((c, m) => SpeedUp(c.Player, FindBuilding(m.Building_id)));
			OnPlayer<BuildingCollectReadyMessage>((c, m) => new BuildingCollectReadyMessageResponseMessage {
				Building_collect_states = content.CityBuildings
					.Where(b => (m.Building_id == -1 || m.Building_id == b.Id) && Record(c.Player, b).State == CITYBUILDING_STATE.TAKEN)
					.Select(b => new BuildingCollectState { Icon = "cred", Value = Yield(b, Record(c.Player, b)), Building_id = b.Id, Slug = b.Slug, Producing_time = b.ProduceTime })
					.ToList()
			});
			OnPlayer<LayerRequirementsMessage>((c, m) => new LayerRequirementsMessageResponseMessage {
				Layer_level = m.Layer_level, Json_requirements = LayerRequirements(c.Player, m.Layer_level)
			});
			OnPlayer<LayerUnlockActionMessage>(UnlockLayer);
			OnPlayer<GangBuildingReselectRequirementsMessage>(ReselectRequirements);
			OnPlayer<GangBuildingReselectMessage>(Reselect);
			OnPlayer<GangCreationMessage>(CreateGang);
		}

		static double Now()
		{
			return GameServer.Epoch(DateTime.UtcNow);
		}

		Content.CityBuilding FindBuilding(long id)
		{
			return content.CityBuildings.Find(b => b.Id == id);
		}

		// The building's record as it is now: a timed state whose time has run passes on (the record is stored once acted on;
		// before, its Prev_state is its state, so the client's reopening of a dialog does not ask again and again).
		PlayerRecord.CityBuildingRecord Record(PlayerRecord me, Content.CityBuilding b)
		{
			PlayerRecord.CityBuildingRecord r;
			if (!me.CityBuildings.TryGetValue(b.Id, out r)) {
				CITYBUILDING_STATE state = b.Layer > me.CityLayer ? CITYBUILDING_STATE.DISABLED : b.Build ? CITYBUILDING_STATE.BUILDING_REQUESTING : CITYBUILDING_STATE.USURPED;
				return new PlayerRecord.CityBuildingRecord { State = state, Prev = state };
			}
			for (int time = Duration(b, r.State); time > 0 && Now() >= r.Start + time; time = Duration(b, r.State)) {
				r.Start += time;
				r.Prev = r.State;
				if (r.State == CITYBUILDING_STATE.UPGRADING)
					r.Level++;
				r.State = r.State == CITYBUILDING_STATE.UPGRADING ? CITYBUILDING_STATE.UPGRADE_READY : CITYBUILDING_STATE.TAKEN;
			}
			return r;
		}

		static int Duration(Content.CityBuilding b, CITYBUILDING_STATE state)
		{
			return state == CITYBUILDING_STATE.TAKING || state == CITYBUILDING_STATE.BUILDING ? b.TakeTime : state == CITYBUILDING_STATE.UPGRADING ? b.UpgradeTime
				: state == CITYBUILDING_STATE.UPGRADE_READY || state == CITYBUILDING_STATE.UPGRADING_REQUESTING ? b.ProduceTime : 0;
		}

		int Yield(Content.CityBuilding b, PlayerRecord.CityBuildingRecord r)
		{
			Content.GangBoost boost = content.GangBoosts.Find(g => g.Slug == r.Boost);
			return b.Yield * r.Level + (boost == null ? 0 : boost.Points);
		}

		static bool Owned(PlayerRecord.CityBuildingRecord r)
		{
			return r.State != CITYBUILDING_STATE.USURPED && r.State != CITYBUILDING_STATE.DISABLED;
		}

		static string Json(params object[] pairs)
		{
			Dictionary<string, object> json = new Dictionary<string, object>();
			for (int i = 0; i < pairs.Length; i += 2)
				json[(string)pairs[i]] = pairs[i + 1];
			return JsonSerializer.Serialize(json);
		}

		// A cost in creds; where the player lacks them, the wampum that buys the rest out (the client's NotEnoughResouces).
		string CredsNeeded(PlayerRecord me, int creds)
		{
			if (me.Creds >= creds)
				return Json("type", "creds", "creds", creds, "match?", true);
			return Json("type", "creds", "creds", creds, "match?", false, "buy_out", new Dictionary<string, int> { { "diamonds", BuyOut(me, creds) } });
		}

		int BuyOut(PlayerRecord me, int creds)
		{
			return (creds - me.Creds + content.CityCredsPerWampum - 1) / content.CityCredsPerWampum;
		}

		static string WampumNeeded(TPlayer p, int wampum)
		{
			return Json("type", "diamonds", "diamonds", wampum, "match?", p.Wampum >= wampum);
		}

		static string Product(int creds)
		{
			return Json("creds", creds, "products", 0, "followers", 0);
		}

		bool PayCreds(PlayerRecord me, int creds, bool useWampum)
		{
			if (me.Creds >= creds)
				me.Creds -= creds;
			else if (useWampum && me.Player.Wampum >= BuyOut(me, creds)) {
				me.Player.Wampum -= BuyOut(me, creds);
				me.Creds = 0;
			}
			else
				return false;
			return true;
		}

		static bool PayWampum(TPlayer p, int wampum)
		{
			if (p.Wampum < wampum)
				return false;
			p.Wampum -= wampum;
			return true;
		}

		bool WorkerFree(PlayerRecord me)
		{
			return content.CityBuildings.Count(b => Record(me, b).State == CITYBUILDING_STATE.TAKING || Record(me, b).State == CITYBUILDING_STATE.UPGRADING
				|| Record(me, b).State == CITYBUILDING_STATE.BUILDING) < content.CityWorkers;
		}

		CityState Town(PlayerRecord me)
		{
			return new CityState { Diamonds = me.Player.Wampum, Layer_level = me.CityLayer, Workers = content.CityWorkers, Creds = me.Creds, Products = 0, Followers = 0 };
		}

		List<CityItemDesc> BoostOptions()
		{
			return content.GangBoosts.Select(g => new CityItemDesc { Slug = g.Slug, Effects = "[" + Json("points", g.Points, "effect", "creds") + "]" }).ToList();
		}

		// What the building's dialogs read: requirements of the next step, costs at once, products now, next level and at most.
		CityBuildingState BuildingState(PlayerRecord me, Content.CityBuilding b)
		{
			PlayerRecord.CityBuildingRecord r = Record(me, b);
			TPlayer p = me.Player;
			int time = Duration(b, r.State), next = Math.Min(r.Level + 1, b.MaxLevel);
			List<string> requirements = new List<string>();
			if (r.State == CITYBUILDING_STATE.USURPED) {
				requirements.Add(CredsNeeded(me, b.TakeCreds));
				if (b.Gang)
					requirements.Add(Json("type", "gang", "match?", me.GangName != null));
			}
			else if (r.State == CITYBUILDING_STATE.BUILDING_REQUESTING)
				requirements.Add(Json("type", "creds", "creds", b.TakeCreds, "match?", me.Creds >= b.TakeCreds, "slug", b.Slug));
			else if (r.State == CITYBUILDING_STATE.UPGRADE_READY) {
				requirements.Add(CredsNeeded(me, b.UpgradeCreds * r.Level));
				requirements.Add(Json("type", "max_level", "match?", r.Level < b.MaxLevel));
			}
			return new CityBuildingState {
				Building_id = b.Id, Slug = b.Slug, Layer = b.Layer, Is_gang = b.Gang, State = r.State, Prev_state = r.Prev,
				Time_all = time, Time_left = time == 0 ? 0 : (long)Math.Ceiling(r.Start + time - Now()),
				Floors_slugs = new List<string>(), Json_requirements = requirements,
				Json_instant_requirements = new List<string> { WampumNeeded(p, b.InstantWampum) },
				Json_speedup_requirements = new List<string> { WampumNeeded(p, b.SpeedUpWampum) },
				// To be built, the product names its build option (Building.Build's button), the requirement of that slug its cost.
				Json_products = new List<string> { r.State != CITYBUILDING_STATE.BUILDING_REQUESTING ? Product(Yield(b, r))
					: Json("creds", Yield(b, r), "products", 0, "followers", 0, "buildOption", b.Slug) },
				Json_products_next = new List<string> { Product(Yield(b, r) + b.Yield * (next - r.Level)) },
				Json_products_max = new List<string> { Product(Yield(b, r) + b.Yield * (b.MaxLevel - r.Level)) },
				Producing_time = b.ProduceTime, Producing_time_next = b.ProduceTime, Producing_time_max = b.ProduceTime,
				Storage_times = 1, Storage_times_next = 1, Storage_times_max = 1,
				Taking_time = b.TakeTime, Upgrading_time = b.UpgradeTime,
				Boost_items = r.Boost == null ? new List<string>() : new List<string> { r.Boost },
				Boost_options = b.Gang ? BoostOptions() : new List<CityItemDesc>()
			};
		}

		TBase CityStates(PlayerRecord me, string flag)
		{
			return new CityStateMessageResponseMessage {
				Buildings_states = content.CityBuildings.Select(b => BuildingState(me, b)).ToList(), City_state = Town(me), Flag = flag
			};
		}

		// Done false: the request was refused, and the answer says nothing changed.
		TBase BuildingAnswer(PlayerRecord me, Content.CityBuilding b, string flag, bool done)
		{
			if (b == null)
				return null;
			if (done)
				accounts.Changed();
			CityBuildingState state = BuildingState(me, b);
			if (!done)
				state.Prev_state = state.State;
			if (flag == "BoostPopup" && state.State == CITYBUILDING_STATE.UPGRADING_REQUESTING)
				state.State = state.Boost_items.Count == 0 ? CITYBUILDING_STATE.READY_FOR_BOOST_SELECT : CITYBUILDING_STATE.IDLE;
			return new CityBuildingStateMessageResponseMessage { City_state = Town(me), Building_state = state, Flag = flag };
		}

		void Set(PlayerRecord me, Content.CityBuilding b, PlayerRecord.CityBuildingRecord r, CITYBUILDING_STATE state, double start)
		{
			r.Prev = r.State;
			r.State = state;
			r.Start = start;
			me.CityBuildings[b.Id] = r;
		}

		void Collect(PlayerRecord me, Content.CityBuilding b, PlayerRecord.CityBuildingRecord r)
		{
			me.Creds += Yield(b, r);
			Set(me, b, r, b.Gang ? CITYBUILDING_STATE.UPGRADING_REQUESTING : CITYBUILDING_STATE.UPGRADE_READY, Now());
		}

		// The dialogs' actions by the building's state: taking (TAKE, UPGRADE, or COLLECT from the gang dialog; INSTANT or
		// COMPLETE at once), building (BUILD, its one option), collecting, upgrading, finishing a timed state at once, and
		// choosing a gang building's boost.
		TBase BuildingAction(Connection c, CityBuildingActionMessage m)
		{
			PlayerRecord me = c.Player;
			TPlayer p = me.Player;
			bool now = m.Action == CITYBUILDING_ACTION.INSTANT || m.Action == CITYBUILDING_ACTION.COMPLETE;
			bool collect = m.Action == CITYBUILDING_ACTION.COLLECT || m.Action == CITYBUILDING_ACTION.BUILDING_COLLECT;
			if (m.Building_id == -1 && collect) {
				foreach (Content.CityBuilding ready in content.CityBuildings.Where(x => Record(me, x).State == CITYBUILDING_STATE.TAKEN))
					Collect(me, ready, Record(me, ready));
				accounts.Changed();
				return CityStates(me, m.Flag);
			}
			Content.CityBuilding b = FindBuilding(m.Building_id);
			if (b == null)
				return null;
			PlayerRecord.CityBuildingRecord r = Record(me, b);
			bool done = false;
			if (m.Action == CITYBUILDING_ACTION.BOOST || m.Action == CITYBUILDING_ACTION.BOOST_SELECT) {
				done = b.Gang && Owned(r) && r.Boost == null && m.Param >= 0 && m.Param < content.GangBoosts.Count;
				if (done)
					r.Boost = content.GangBoosts[m.Param].Slug;
			}
			else if (r.State == CITYBUILDING_STATE.USURPED && now) {
				done = (!b.Gang || me.GangName != null) && PayWampum(p, b.InstantWampum);
				if (done) {
					Set(me, b, r, CITYBUILDING_STATE.TAKING, Now() - b.TakeTime);
					Record(me, b);
				}
			}
			else if (r.State == CITYBUILDING_STATE.USURPED) {
				done = (!b.Gang || me.GangName != null) && WorkerFree(me) && PayCreds(me, b.TakeCreds, m.Use_diamond);
				if (done)
					Set(me, b, r, CITYBUILDING_STATE.TAKING, Now());
			}
			else if (r.State == CITYBUILDING_STATE.BUILDING_REQUESTING && m.Action == CITYBUILDING_ACTION.BUILD) {
				done = m.Param == 0 && WorkerFree(me) && PayCreds(me, b.TakeCreds, false);
				if (done)
					Set(me, b, r, CITYBUILDING_STATE.BUILDING, Now());
			}
			else if (r.State == CITYBUILDING_STATE.TAKEN && collect) {
				Collect(me, b, r);
				done = true;
			}
			else if (r.State == CITYBUILDING_STATE.UPGRADE_READY && r.Level < b.MaxLevel && (now || m.Action == CITYBUILDING_ACTION.UPGRADE)) {
				done = now ? PayWampum(p, b.InstantWampum) : WorkerFree(me) && PayCreds(me, b.UpgradeCreds * r.Level, m.Use_diamond);
				if (done) {
					Set(me, b, r, CITYBUILDING_STATE.UPGRADING, now ? Now() - b.UpgradeTime : Now());
					Record(me, b);
				}
			}
			else if (now)
				return SpeedUp(me, b);
			return BuildingAnswer(me, b, m.Flag, done);
		}

		// Finishes a building, a taking or an upgrading for the building's speed-up wampum.
		TBase SpeedUp(PlayerRecord me, Content.CityBuilding b)
		{
			if (b == null)
				return null;
			PlayerRecord.CityBuildingRecord r = Record(me, b);
			int time = Duration(b, r.State);
			bool done = (r.State == CITYBUILDING_STATE.TAKING || r.State == CITYBUILDING_STATE.UPGRADING || r.State == CITYBUILDING_STATE.BUILDING) && PayWampum(me.Player, b.SpeedUpWampum);
			if (done) {
				r.Start = Now() - time;
				Record(me, b);
			}
			return BuildingAnswer(me, b, null, done);
		}

		// A layer opens for creds when enough gang buildings of the layer above are taken.
		List<string> LayerRequirements(PlayerRecord me, int level)
		{
			Content.CityLayer layer = content.CityLayers.Find(l => l.Level == level);
			if (layer == null)
				return new List<string>();
			int gangs = GangsTaken(me, level - 1);
			return new List<string> {
				Json("type", "gang", "count", layer.GangBuildings, "exist", gangs, "match?", gangs >= layer.GangBuildings),
				Json("type", "creds", "creds", layer.Creds, "match?", me.Creds >= layer.Creds)
			};
		}

		int GangsTaken(PlayerRecord me, int layer)
		{
			return content.CityBuildings.Count(b => b.Gang && b.Layer == layer && Owned(Record(me, b)) && Record(me, b).State != CITYBUILDING_STATE.TAKING);
		}

		// Opens the next layer where its requirements are met; the city as it is otherwise (the client goes back a layer).
		TBase UnlockLayer(Connection c, LayerUnlockActionMessage m)
		{
			PlayerRecord me = c.Player;
			Content.CityLayer layer = content.CityLayers.Find(l => l.Level == m.Layer_level);
			if (m.Layer_level == me.CityLayer + 1 && layer != null && GangsTaken(me, me.CityLayer) >= layer.GangBuildings && me.Creds >= layer.Creds) {
				Change(() => {
					me.Creds -= layer.Creds;
					me.CityLayer = m.Layer_level;
				});
			}
			return new LayerUnlockActionMessageResponseMessage { City = Town(me) };
		}

		// What changing a gang building's boost costs, with the boosts and the one chosen; none for a building not the player's gang one.
		TBase ReselectRequirements(Connection c, GangBuildingReselectRequirementsMessage m)
		{
			Content.CityBuilding b = FindBuilding(m.Building_id);
			if (b == null || !b.Gang || !Owned(Record(c.Player, b)))
				return null;
			return new GangBuildingReselectRequirementsMessageResponseMessage {
				Building_id = b.Id, Slug = b.Slug, Json_requirements = new List<string> { WampumNeeded(c.Player.Player, content.GangReselectWampum) },
				Boost_items = Record(c.Player, b).Boost ?? string.Empty, Boost_options = BoostOptions()
			};
		}

		TBase Reselect(Connection c, GangBuildingReselectMessage m)
		{
			Content.CityBuilding b = FindBuilding(m.Building_id);
			if (b == null)
				return null;
			PlayerRecord.CityBuildingRecord r = Record(c.Player, b);
			bool done = b.Gang && Owned(r) && r.Boost != null && m.Param >= 0 && m.Param < content.GangBoosts.Count
				&& content.GangBoosts[m.Param].Slug != r.Boost && PayWampum(c.Player.Player, content.GangReselectWampum);
			if (done)
				r.Boost = content.GangBoosts[m.Param].Slug;
			return BuildingAnswer(c.Player, b, null, done);
		}

		// Founds the player's gang for wampum; the gang's details follow as GangInfoResponseMessage (HNMessageHandler keeps them;
		// the saloon's gang-hideout icon opens the city only then, else CreateGangScene).
		TBase CreateGang(Connection c, GangCreationMessage m)
		{
			PlayerRecord me = c.Player;
			string name = (m.Gang_name ?? string.Empty).Trim(), tag = (m.Gang_tag ?? string.Empty).Trim();
			GANG_CREATION_CODE code = GANG_CREATION_CODE.SUCCESS;
			string text = "Your gang " + name + " [" + tag + "] is founded.";
			if (me.GangName != null)
				code = GANG_CREATION_CODE.PLAYER_ALREADY_IN_GANG;
			else if (name.Length == 0 || name.Length > 24)
				code = GANG_CREATION_CODE.INVALID_GANG_NAME;
			else if (tag.Length == 0 || tag.Length > 4)
				code = GANG_CREATION_CODE.INVALID_GANG_TAG;
			else if (accounts.Players().Any(o => string.Equals(o.GangName, name, StringComparison.OrdinalIgnoreCase)))
				code = GANG_CREATION_CODE.NAME_ALREADY_TAKEN;
			else if (accounts.Players().Any(o => string.Equals(o.GangTag, tag, StringComparison.OrdinalIgnoreCase)))
				code = GANG_CREATION_CODE.TAG_ALREADY_TAKEN;
			else if (me.Player.Level < content.GangLevel)
				code = GANG_CREATION_CODE.NOT_REACH_REQUIRED_LEVEL;
			else if (me.Player.Wampum < content.GangWampum)
				code = GANG_CREATION_CODE.NOT_ENOUGH_WAMPUM;
			if (code != GANG_CREATION_CODE.SUCCESS)
				text = "The gang cannot be founded: " + code + ".";
			else {
				Change(() => {
					me.Player.Wampum -= content.GangWampum;
					me.GangName = name;
					me.GangTag = tag;
				});
				c.Send(GangInfo(me));
			}
			return new GangCreationResponseMessage { Result_code = code, Dialog = new TDialog { Slug = "gang-creation", Title = "Gang", Desc = text, Yes_btn = "OK", Show_now = true } };
		}

		// The player's gang, sent once founded and at each sign-in of a player in a gang (MessageHandlers.SignedIn).
		GangInfoResponseMessage GangInfo(PlayerRecord me)
		{
			return new GangInfoResponseMessage {
				Result_code = GANG_INFO_CODE.SUCCESS, Desc = me.GangName,
				Gang_data = new TGang { Id = me.Player.Id, Name = me.GangName, Tag = me.GangTag, Motto = string.Empty, Gold_bars = 0, Members = new List<TPlayer> { me.Player } }
			};
		}
	}
}
