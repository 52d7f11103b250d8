// Game-server stand-in: an account of the account service; an anonymous one has no email. It owns at most one player.
namespace GameServerStandIn
{
	sealed class Account
	{
		public readonly int Id;
		public string Email;
		public string Password;
		public PlayerRecord Player;

		public Account(int id, string email, string password)
		{
			Id = id;
			Email = email;
			Password = password;
		}
	}
}
