// Game-server stand-in: a player kept in memory: the TPlayer the client reads, its tutorial step, its hit list, the
// players it blocked, and what it owns of the content (items by slug with their quantity, guns by slug).
// A new player starts as the client's own blank detail tab shows one (MyDetailTab.DisplayDefaults): level 1,
// no money, full energy of 10, no name until SSOChangeName; sign-up gives it the content's starting gun.
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace GameServerStandIn
{
	sealed partial class PlayerRecord
	{
		public readonly TPlayer Player;
		// A name of TutorialUtils.TUTORIAL_FIXED_STEPS, as SetHNUTutorialFixedStep sends it; a new player starts the tutorial.
		public string TutorialStep = "INTRO";
		public readonly List<long> Shitlist = new List<long>();
		public readonly List<long> Blocked = new List<long>();
		public readonly Dictionary<string, int> Items = new Dictionary<string, int>();
		public readonly List<string> Guns = new List<string>();
		// Duels won and lost against other players (not ones the server plays), which sign-in gives the client.
		public int Wins, Losses;
		// While the energy is below its maximum: when the point that comes back next began (MessageHandlers.RegainEnergy).
		public DateTime EnergySince;

		// For the accounts file, which fills the fields in.
		[JsonConstructor]
		PlayerRecord() : this(0) { }

		public PlayerRecord(long id)
		{
			Player = new TPlayer {
				Id = id,
				Hn_id = (int)id,
				Name = string.Empty,
				Level = 1,
				Money = 0,
				Wampum = 0,
				Bounty = 0,
				Energy = 10,
				Max_energy = 10,
				State = PLAYER_STATE.FREE,
				Sign_up_time = DateTime.UtcNow.ToString("yyyy-MM-dd")
			};
		}
	}
}
