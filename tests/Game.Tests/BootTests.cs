using Xunit;

// The boot to the lobby as ./start.sh runs it: a new player who taps Later at the login choice, then a player
// starting again on the data the player and the server kept, also from a push.
public class BootTests
{
	[Fact]
	public void NewPlayerBootsThroughSignUpToTheSaloon()
	{
		using (World world = new World(null, World.NewPlayer))
		{
			Assert.True(world.Static("SaloonScene", "instance") != null, "SaloonScene not reached");
			Assert.Equal("NEED_GENDER_PICK", world.Static("AccountManageScene", "situation").ToString());
		}
	}

	[Fact]
	public void ReturningPlayerSignsInToTheSaloon()
	{
		string folder;
		long id;
		using (World first = new World(null, World.NewPlayer))
		{
			folder = first.Folder;
			id = first.Static("UserContext", "instance").me.Id;
		}
		using (World second = new World(folder, "until OnSSOSignInResponseMessage=======SUCCEED", "until loading level SaloonScene"))
		{
			Assert.Equal(id, (long)second.Static("UserContext", "instance").me.Id);
			Assert.Single(second.Server.Accounts.Players());
		}
		// Opened from a push whose data names no screen (no type), the game goes on to the saloon.
		using (World third = new World(folder))
		{
			third.SetStatic("com.elletro.daysofcrime.HNUnityPlayerActivity", "notificationData", "{\"aps\":{\"alert\":\"Hello\"}}");
			third.Play("until OnSSOSignInResponseMessage=======SUCCEED", "until loading level SaloonScene");
		}
	}
}
