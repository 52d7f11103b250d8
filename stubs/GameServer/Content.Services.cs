// Game-server stand-in: the server's notices (content.json "Notices"): dialogs shown once at sign-in to each player of
// the notice's level or above; the offer to save the character (content.json "SaveCharacter"); the content update
// (content.json "ContentUpdate").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace GameServerStandIn
{
	sealed partial class Content
	{
		public sealed class Notice
		{
			public int Level;
			public TDialog Dialog;
		}

		public List<Notice> Notices = new List<Notice>();
		// Carried by the duel results of an anonymous player of this level or above (DuelResult2Message.Save_character_info).
		public Notice SaveCharacter;
		// The client's content update (ResourceManager under resourceUpdateURL): its depends.json, the labels the game
		// asks for and the files they need ("secondary_level"), which are the client's catalogue as installed (Data/assets
		// beside the program). hashes.json gives each file's hash by its name, hashes.json.md5 the hash of that list.
		public Dictionary<string, Dictionary<string, List<string>>> ContentUpdate = new Dictionary<string, Dictionary<string, List<string>>>();

		// The text of a file of the update by its path under resourceUpdateURL, or null.
		public string UpdateFile(string path)
		{
			string depends = JsonSerializer.Serialize(ContentUpdate);
			List<string> files = ContentUpdate.TryGetValue("secondary_level", out Dictionary<string, List<string>> labels)
				? labels.Values.SelectMany(l => l).Distinct().ToList() : new List<string>();
			Dictionary<string, string> hashes = files.ToDictionary(f => Path.GetFileName(f), f => Md5(Installed(f)));
			hashes["depends.json"] = Md5(depends);
			string hashesJson = JsonSerializer.Serialize(hashes);
			if (path.EndsWith("/hashes.json"))
				return hashesJson;
			if (path.EndsWith("/hashes.json.md5"))
				return Md5(hashesJson);
			if (path == "/depends.json")
				return depends;
			return files.Contains(path) ? Installed(path) : null;
		}

		static string Installed(string path)
		{
			return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "assets", path.TrimStart('/')));
		}

		static string Md5(string text)
		{
			return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
		}
	}
}
