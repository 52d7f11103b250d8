// Game-server stand-in: a sign-in session of the account service, which the client hands to the game socket.
using System;

namespace GameServerStandIn
{
	sealed class Session
	{
		public readonly string Id;
		public readonly Account Account;
		public readonly string Method;
		public readonly DateTime Expires;

		public Session(Account account, string method, DateTime expires, string id = null)
		{
			Id = id ?? Guid.NewGuid().ToString("N");
			Account = account;
			Method = method;
			Expires = expires;
		}
	}
}
