// Game-server stand-in: the notices a player was shown, by slug, with the button it answered ("" until it answers).
using System.Collections.Generic;

namespace GameServerStandIn
{
	sealed partial class PlayerRecord
	{
		public readonly Dictionary<string, string> Notices = new Dictionary<string, string>();
	}
}
