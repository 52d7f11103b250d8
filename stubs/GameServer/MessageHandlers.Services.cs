// Game-server stand-in: the server's own dialogs. At a sign-in, the player's other connections are told of the
// duplicate login (AlertDialogModule.DUPLICATE_LOGIN_SLUG), and a player past the tutorial gets the notices of its level it has not been shown yet;
// the button it answers a notice with (DialogResult) is kept. The debug screen's DEBUGSetPlayer edits the player's record.
// A gun bought for its hours has its end scheduled on the device as a local notification, as has a full energy after
// energy is spent; a refill or a level that fills the energy first calls that one off.
using System;
using System.Linq;
using Thrift.Protocol;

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
			// The step's name as the client sends it: END's value may come under one of its other names (HNU_TUTORIAL_COMPLETED...).
			TutorialUtils.TUTORIAL_FIXED_STEPS step;
			bool done = Enum.TryParse(player.TutorialStep, out step) && step >= TutorialUtils.TUTORIAL_FIXED_STEPS.END;
			foreach (Content.Notice notice in content.Notices.Where(n => done && player.Player.Level >= n.Level && !player.Notices.ContainsKey(n.Dialog.Slug))) {
				Change(() => player.Notices[notice.Dialog.Slug] = "");
				c.Send(new DialogMessage { Dialog = notice.Dialog });
			}
		}

		// The debug screen's edits of the player (only the fields it sets); it disconnects without reading an answer.
		TBase DebugSetPlayer(Connection c, DEBUGSetPlayerMessage m)
		{
			TPlayer p = c.Player.Player;
			Change(() => {
				if (!string.IsNullOrEmpty(m.Username))
					p.Name = m.Username;
				if (m.__isset.level) {
					p.Level = m.Level;
					p.Level_bounty = content.Duel.Levels[Math.Min(p.Level, content.Duel.Levels.Count) - 1];
				}
				if (m.__isset.reward)
					p.Bounty = m.Reward;
				if (m.__isset.wampum)
					p.Wampum = m.Wampum;
				if (m.__isset.money)
					p.Money = m.Money;
				if (m.__isset.is_female)
					p.Is_female = m.Is_female;
			});
			return null;
		}

		// A gun bought for its hours: the device is to tell the player when it runs out (a local notification the client
		// schedules, LocalNotificationType.GUN_EXPIRE), at the server's time of its end.
		void GunExpiryNotification(PlayerRecord me, string slug)
		{
			if (content.FindGun(slug) == null)
				return;
			foreach (Connection c in server.Sockets.ConnectionsOf(me))
				c.Send(new ScheduleLocalNotificationMessage {
					Fire_time = (me.Durations[slug] - DateTime.UnixEpoch).TotalSeconds, Local_notification_type = 5,
					Title = "Gun returned", Notification_body = "Your " + slug + " has gone back to the gun shop."
				});
		}

		// Energy spent comes back one point every EnergyMinutes; the client counts down to the next (TPlayer.Energy_count_down).
		void RegainEnergy(PlayerRecord me)
		{
			TPlayer p = me.Player;
			if (p.Energy >= p.Max_energy)
				return;
			TimeSpan point = TimeSpan.FromMinutes(content.Duel.EnergyMinutes);
			int back = Math.Min(p.Max_energy - p.Energy, (int)((DateTime.UtcNow - me.EnergySince) / point));
			Change(() => {
				p.Energy += back;
				me.EnergySince += back * point;
				p.Energy_count_down = p.Energy < p.Max_energy ? (int)(me.EnergySince + point - DateTime.UtcNow).TotalSeconds : 0;
			});
		}

		// The device is to tell the player when its energy is full again (LocalNotificationType.ENERGY_FULL), or no more.
		void EnergyNotification(PlayerRecord me)
		{
			TPlayer p = me.Player;
			DateTime full = me.EnergySince + (p.Max_energy - p.Energy) * TimeSpan.FromMinutes(content.Duel.EnergyMinutes);
			foreach (Connection c in server.Sockets.ConnectionsOf(me))
				c.Send(p.Energy >= p.Max_energy ? new CancelLocalNotificationMessage { Local_notification_type = 1 }
					: new ScheduleLocalNotificationMessage {
						Fire_time = (full - DateTime.UnixEpoch).TotalSeconds, Local_notification_type = 1,
						Title = "Energy full", Notification_body = "Your energy is full again."
					});
		}

		partial void NoticeAnswered(PlayerRecord player, DialogResultMessage m)
		{
			if (player.Notices.ContainsKey(m.Slug))
				Change(() => player.Notices[m.Slug] = m.Button);
		}
	}
}
