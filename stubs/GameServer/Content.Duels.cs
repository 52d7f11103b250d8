// Game-server stand-in: the duel's content: hit points by level, how the server's opponents shoot, the rewards of a
// won duel, the experience at which each level ends, and the duel items' effects (the JSON of TItemDesc.Effects that
// the client's ItemDescription reads; a dynamite's "points" are its damage).
using System.Collections.Generic;
using System.Text.Json;

namespace GameServerStandIn
{
	sealed partial class Content
	{
#pragma warning disable CS0649 // The file fills the fields in.
		public sealed class DuelRules
		{
			public int BaseHp, HpPerLevel, CountDown, HolsterFaultDamage, QuickFightTries, ExperiencePerLevel, MoneyPerLevel, StealPercent;
			// How long a duel lasts before it ends on time.
			public int DuelSeconds;
			// The minutes in which one point of energy spent comes back.
			public int EnergyMinutes;
			public double HitChance, HeadChance;
			// UpToLevel2 gives the money and experience the client adds itself (DuelResult.OnUpToLevel2ResponseMessage).
			public int Level2Reward, Level2Wampum;
			// The experience (TPlayer.Collected_level_bounty, counted from the start) at which level 1, 2, ... ends;
			// level 1's is the client's 2000 (MyDetailTabViewController).
			public List<int> Levels = new List<int>();
		}

		public DuelRules Duel;
		public Dictionary<string, JsonElement> DuelItemEffects = new Dictionary<string, JsonElement>();
#pragma warning restore CS0649
	}
}
