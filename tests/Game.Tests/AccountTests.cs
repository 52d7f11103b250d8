using System.IO;
using System.Linq;
using Xunit;

// The account jobs as a player plays them: email sign-up and log-in, character creation, the tutorial; then the
// rules they rest on.
public class AccountTests
{
	static readonly string[] EmailForm = { "until ProceedSSO", "wait 5", "tap LoginEmail", "wait 5", "type emailLabel joe@example.com" };

	[Fact]
	public void EmailSignUpThenLogInOnAnotherDevice()
	{
		string folder;
		long id;
		using (World world = new World(null, EmailForm))
		{
			world.Play("type passwordLabel secret", "tap LoginOrRegister", "until There is no account", "wait 15", "tap Button_Got it",
				"until Check your e-mail", "wait 30", "tap Button_Got it", "wait 40", "tap Continue",
				"until loading level SaloonScene");
			folder = world.Folder;
			id = world.Static("UserContext", "instance").me.Id;
			Assert.Equal("joe@example.com", world.Server.Accounts.FindByEmail("joe@example.com").Email);
			Assert.Equal(id, world.Server.Accounts.FindByEmail("joe@example.com").Player.Player.Id);
		}
		// Another device: no saved session. A wrong password gets the service's refusal, the right one the player.
		File.Delete(Path.Combine(folder, "PlayerPrefs.txt"));
		using (World world = new World(folder, EmailForm))
		{
			world.Play("type passwordLabel wrong", "tap LoginOrRegister", "until Wrong password.", "wait 30", "tap Button_Got it", "wait 5",
				"type passwordLabel secret", "tap LoginOrRegister", "until OnSSOSignInResponseMessage=======SUCCEED", "until loading level SaloonScene");
			Assert.Equal(id, (long)world.Static("UserContext", "instance").me.Id);
			Assert.Single(world.Server.Accounts.Players());
		}
	}
}
