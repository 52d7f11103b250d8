// Game-server stand-in: the city's content (content.json): its layers, each unlocked by creds (the player's own)
// and gang buildings taken on the layer above; its buildings, ordinary and gang ones, with what taking, upgrading
// and finishing at once cost, how long each takes and what they yield (in seconds, per level); the boosts a gang
// building may choose; what founding a gang costs.
using System.Collections.Generic;

namespace GameServerStandIn
{
	sealed partial class Content
	{
#pragma warning disable CS0649 // The file fills the fields in.
		public sealed class CityLayer
		{
			public int Level, Creds, GangBuildings;
		}

		// Yield and upgrade cost are per level; creds are the player's own, wampum its diamonds. Build: the building is built
		// (for its taking creds and time) before it is the player's, in place of being taken.
		public sealed class CityBuilding
		{
			public long Id;
			public string Slug;
			public int Layer, TakeCreds, TakeTime, Yield, ProduceTime, UpgradeCreds, UpgradeTime, MaxLevel, InstantWampum, SpeedUpWampum;
			public bool Gang, Build;
		}

		// A gang building's boost adds its points to the building's yield.
		public sealed class GangBoost
		{
			public string Slug;
			public int Points;
		}

		// How many buildings may be taken or upgraded at once; creds a wampum pays for where the player lacks them.
		public int CityWorkers, CityCredsPerWampum, GangReselectWampum, GangWampum, GangLevel;
		public List<CityLayer> CityLayers = new List<CityLayer>();
		public List<CityBuilding> CityBuildings = new List<CityBuilding>();
		public List<GangBoost> GangBoosts = new List<GangBoost>();
#pragma warning restore CS0649
	}
}
