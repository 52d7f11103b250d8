// Game-server stand-in: the missions' part of the content (content.json "Missions", "Ranks", "Surprises"): the missions
// on the saloon's board, each with its slot, the duels to win, its boss (an opponent with Boss), its reward and its
// auto-complete prices in wampum; the mission ranks with the points that fill each and the reward for leaving it; the
// daily surprises, given day after day in turn.
using System.Collections.Generic;

namespace GameServerStandIn
{
	sealed partial class Content
	{
#pragma warning disable CS0649 // The file fills the fields in.
		public sealed class Mission
		{
			public int Id, Slot, Wins, Exp, Money, Wampum, Autocomplete1, Autocomplete2;
			public long Boss;
		}

		public sealed class Rank
		{
			public string Title;
			public int Points, Exp, Money, Wampum;
		}

		// Wampum (shown as the lucky draw with its image), or two items, one of each.
		public sealed class Surprise
		{
			public int Wampum;
			public string Image;
			public List<string> Items = new List<string>();
		}

		public List<Mission> Missions = new List<Mission>();
		public List<Rank> Ranks = new List<Rank>();
		public List<Surprise> Surprises = new List<Surprise>();
#pragma warning restore CS0649
	}
}
