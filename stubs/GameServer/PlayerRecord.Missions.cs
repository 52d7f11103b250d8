// Game-server stand-in: what a player has done of the missions: each mission's step (1, win duels; 2, beat the boss)
// and wins, by the mission's id; the mission rewards not yet paid; the day of the last daily surprise and the run of days.
// The mission rank is the TPlayer's Mission_rank_info.
using System.Collections.Generic;

namespace GameServerStandIn
{
	sealed partial class PlayerRecord
	{
		public sealed class MissionStep
		{
			public int Step = 1, Wins;
		}

		public readonly Dictionary<int, MissionStep> Missions = new Dictionary<int, MissionStep>();
		public int DueMoney, DueWampum, DueExp;
		public string SurpriseDate;
		public int SurpriseDays;
	}
}
