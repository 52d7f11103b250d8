// Game-server stand-in: the game content the answers come from, read at start from content.json beside the program:
// the store items (the slugs of the client's catalogue, StreamingAssets/StoreItems), the guns with their duel
// statistics, the gun a new player starts with, the wampum products, and the opponents the server plays.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GameServerStandIn
{
	sealed partial class Content
	{
#pragma warning disable CS0649 // The file fills the fields in.
		// One item of the store, as TItem tells it the client; a secondary item is a duel item (ListGun's Secondary_items).
		public sealed class Item
		{
			public string Slug;
			public ITEM_CONSUME_TYPE Consume_type;
			public int Required_level, Price, Wampum, Max_owned_qty;
			public bool Secondary, Is_passive;
			public double Apply_interval;
			// The store page that shows it, for the items a level-up unlocks (LevelUpMessage.Equip_slugs).
			public string Page;
		}

		// A player the server plays itself: in the player lists, in quick fights and challenges, and as a mission's boss.
		public sealed class Opponent
		{
			public long Id;
			public string Name, Gun;
			public int Level, Hp, Money;
			public bool Is_female, Boss;
			public double Lat, Lon;	// where the ladder's nearby ranges place it (0, 0: nowhere)
		}

		public string StartingGun;
		public List<Item> Items = new List<Item>();
		public List<Gun> Guns = new List<Gun>();
		public List<TWampum> Wampums = new List<TWampum>();
		public List<Opponent> Opponents = new List<Opponent>();
#pragma warning restore CS0649

		static readonly JsonSerializerOptions FileFormat = new JsonSerializerOptions {
			IncludeFields = true,
			Converters = { new JsonStringEnumConverter() }
		};

		public static Content Load()
		{
			return Read(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "content.json")));
		}

		public static Content Read(string json)
		{
			return JsonSerializer.Deserialize<Content>(json, FileFormat);
		}

		public Item FindItem(string slug)
		{
			return Items.Find(i => i.Slug == slug);
		}

		public Gun FindGun(string slug)
		{
			return Guns.Find(g => g.Slug == slug);
		}
	}
}
