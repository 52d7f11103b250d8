// Game-server stand-in: the content of the social part: the duration items (a store item or gun that lasts some
// hours once bought; the client tells them apart by their expired type) and the push notification groups the
// settings list, each with its notification types.
using System.Collections.Generic;

namespace GameServerStandIn
{
	sealed partial class Content
	{
#pragma warning disable CS0649 // The file fills the fields in.
		public sealed class DurationItem
		{
			public string Slug;
			public int Expired_type, Hours;
		}

		public List<DurationItem> DurationItems = new List<DurationItem>();
		public List<TAPNsList> PushGroups = new List<TAPNsList>();
#pragma warning restore CS0649

		public DurationItem FindDurationItem(string slug)
		{
			return DurationItems.Find(d => d.Slug == slug);
		}
	}
}
