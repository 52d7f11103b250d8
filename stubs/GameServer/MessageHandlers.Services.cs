// Game-server stand-in: the server's own dialogs. At a sign-in, the player's other connections are told of the
// duplicate login (AlertDialogModule.DUPLICATE_LOGIN_SLUG), and a player past the tutorial gets the notices of its level it has not been shown yet;
// the button it answers a notice with (DialogResult) is kept.
using System.Linq;

namespace GameServerStandIn
{
	sealed partial class MessageHandlers
	{
		partial void AfterSignIn(Connection c, PlayerRecord player)
		{
			foreach (Connection other in server.Sockets.ConnectionsOf(player).Where(o => o != c))
				other.Send(new DialogMessage { Dialog = new TDialog {
					Slug = "duplicate-login", Title = "Signed in elsewhere", Desc = "Your account has signed in on another device.", Yes_btn = "OK", Show_now = true
				} });
			foreach (Content.Notice notice in content.Notices.Where(n => player.TutorialStep == "END" && player.Player.Level >= n.Level && !player.Notices.ContainsKey(n.Dialog.Slug))) {
				Change(() => player.Notices[notice.Dialog.Slug] = "");
				c.Send(new DialogMessage { Dialog = notice.Dialog });
			}
		}

		partial void NoticeAnswered(PlayerRecord player, DialogResultMessage m)
		{
			if (player.Notices.ContainsKey(m.Slug))
				Change(() => player.Notices[m.Slug] = m.Button);
		}
	}
}
