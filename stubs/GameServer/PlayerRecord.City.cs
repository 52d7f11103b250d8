// Game-server stand-in: a player's city: its creds, the layers unlocked, and each building it has acted on, with its state,
// the state before, its level, when its timed state (taking, upgrading, producing) began and the boost it chose; its gang.
using System.Collections.Generic;

namespace GameServerStandIn
{
	sealed partial class PlayerRecord
	{
		public sealed class CityBuildingRecord
		{
			public CITYBUILDING_STATE State, Prev;
			public int Level = 1;
			public double Start;
			public string Boost;
		}

		public int Creds, CityLayer;
		public readonly Dictionary<long, CityBuildingRecord> CityBuildings = new Dictionary<long, CityBuildingRecord>();
		public string GangName, GangTag;
	}
}
