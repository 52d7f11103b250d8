// Game-server stand-in: the server's notices (content.json "Notices"): dialogs shown once at sign-in to each player of
// the notice's level or above; the offer to save the character (content.json "SaveCharacter").
using System.Collections.Generic;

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
	}
}
