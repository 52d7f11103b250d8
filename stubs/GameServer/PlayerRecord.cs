// Game-server stand-in: a player kept in memory: the TPlayer the client reads, its tutorial step and its hit list.
// A new player starts as the client's own blank detail tab shows one (MyDetailTab.DisplayDefaults): level 1,
// no money, full energy of 10, no name until SSOChangeName.
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace GameServerStandIn
{
	sealed class PlayerRecord
	{
		public readonly TPlayer Player;
		// A name of TutorialUtils.TUTORIAL_FIXED_STEPS, as SetHNUTutorialFixedStep sends it; a new player starts the tutorial.
		public string TutorialStep = "INTRO";
		public readonly List<long> Shitlist = new List<long>();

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
