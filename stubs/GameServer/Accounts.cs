// Game-server stand-in: the accounts, sign-in sessions and players, kept in memory for the life of the server and,
// where the server is given a data folder, in its file accounts.json between runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GameServerStandIn
{
	sealed class Accounts
	{
		static readonly TimeSpan SessionLife = TimeSpan.FromDays(30);

		readonly List<Account> accounts = new List<Account>();
		readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
		long lastPlayerId;

		// The players the server plays itself (MessageHandlers.Duels): found by id, never saved.
		public readonly List<PlayerRecord> Played = new List<PlayerRecord>();

		// Raised on every change of a player, so the client's player lists know what is newer.
		public long Version { get; private set; }

		public Account Create(string email, string password)
		{
			Account account = new Account(accounts.Count + 1, email, password);
			accounts.Add(account);
			return account;
		}

		public Account FindByEmail(string email)
		{
			return accounts.Find(a => a.Email != null && string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase));
		}

		public PlayerRecord FindPlayer(long id, int hnId)
		{
			Account owner = accounts.Find(a => a.Player != null && (a.Player.Player.Id == id || a.Player.Player.Hn_id == hnId));
			return owner != null ? owner.Player : Played.Find(p => p.Player.Id == id || p.Player.Hn_id == hnId);
		}

		// A player whose account has no email yet (an anonymous session's).
		public bool Anonymous(PlayerRecord player)
		{
			return accounts.Exists(a => a.Player == player && a.Email == null);
		}

		public IEnumerable<PlayerRecord> Players()
		{
			return accounts.Where(a => a.Player != null).Select(a => a.Player);
		}

		public bool NameTaken(string name, PlayerRecord other)
		{
			return accounts.Exists(a => a.Player != null && a.Player != other && string.Equals(a.Player.Player.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		public Session OpenSession(Account account, string method)
		{
			Session session = new Session(account, method, DateTime.UtcNow + SessionLife);
			sessions[session.Id] = session;
			return session;
		}

		// The session of that id, or null when it is unknown or has expired.
		public Session FindSession(string id)
		{
			Session session;
			if (id == null || !sessions.TryGetValue(id, out session))
				return null;
			if (session.Expires > DateTime.UtcNow)
				return session;
			sessions.Remove(id);
			return null;
		}

		public bool CloseSession(string id)
		{
			return FindSession(id) != null && sessions.Remove(id);
		}

		public PlayerRecord CreatePlayer(Account account)
		{
			account.Player = new PlayerRecord(++lastPlayerId);
			Changed();
			return account.Player;
		}

		public void Changed()
		{
			Version++;
		}

		// What the file holds: the accounts with their players, and the open sessions by their account's id.
		sealed class Saved
		{
			public List<Account> Accounts = new List<Account>();
			public List<SavedSession> Sessions = new List<SavedSession>();
			public long LastPlayerId;
		}

		sealed class SavedSession
		{
			public string Id, Method;
			public int Account;
			public DateTime Expires;
		}

		static readonly JsonSerializerOptions FileFormat = new JsonSerializerOptions {
			IncludeFields = true,
			PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate
		};

		public void Load(string file)
		{
			if (!File.Exists(file))
				return;
			Saved saved = JsonSerializer.Deserialize<Saved>(File.ReadAllText(file), FileFormat);
			accounts.AddRange(saved.Accounts);
			foreach (SavedSession s in saved.Sessions)
				sessions[s.Id] = new Session(accounts.Find(a => a.Id == s.Account), s.Method, s.Expires, s.Id);
			lastPlayerId = saved.LastPlayerId;
		}

		public void Save(string file)
		{
			Saved saved = new Saved { Accounts = accounts, LastPlayerId = lastPlayerId };
			saved.Sessions.AddRange(sessions.Values.Select(s => new SavedSession { Id = s.Id, Method = s.Method, Account = s.Account.Id, Expires = s.Expires }));
			File.WriteAllText(file, JsonSerializer.Serialize(saved, FileFormat));
		}
	}
}
