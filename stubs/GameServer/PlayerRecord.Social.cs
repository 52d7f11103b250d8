// Game-server stand-in: what a player keeps of the social part of the game: the telegrams sent to it (with their
// state: not yet fetched, fetched and unread, read), its journal (newest first), its push registration and the
// notifications it turned off, its last location, and the duration items it bought with their expiry.
using System;
using System.Collections.Generic;

namespace GameServerStandIn
{
	sealed partial class PlayerRecord
	{
		public sealed class Telegram
		{
			public int Id, Timestamp;
			public long From;
			public string Name, Text;
			public CHAT_MESSAGE_STATE State;
		}

		public readonly List<Telegram> Telegrams = new List<Telegram>();
		public int LastTelegramId;
		public readonly List<TJournal> Journal = new List<TJournal>();
		public string PushId;
		public readonly List<APNS_TYPE> PushOff = new List<APNS_TYPE>();
		public double Lat, Lon;
		// Duration item slug -> when it expires (UTC); the version the client compares, raised on each change.
		public readonly Dictionary<string, DateTime> Durations = new Dictionary<string, DateTime>();
		public long DurationsVersion;
	}
}
