// Game-server stand-in: the server's notices (content.json "Notices"): dialogs shown once at sign-in to each player of
// the notice's level or above.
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
	}
}
