using System;
using System.Linq;
using GameServerStandIn;
using Xunit;

// The city's jobs, played from the saloon: my city (taking a building) and creating a gang.
public class CityTests
{
	// Calls a static method of the game's, e.g. CityScene.Open, as the screen that opens it does.
	static void Call(World world, string type, string method, params object[] args)
	{
		Type t = ((object)world.Static("HNSceneManager", "instance")).GetType().Assembly.GetType(type);
		t.GetMethods().First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(null, args);
	}

	[Fact]
	public void MyCityTakesABuilding()
	{
		using (World world = World.Veteran(r => r.Player.Money = 500))
		{
			Call(world, "CityScene", "Open");
			world.Play("wait 30", "tap general_store", "wait 10", "tap UpgradeButton", "wait 10");
			PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Equal("TAKING", me.CityBuildings[2].State.ToString());
			Assert.Equal(450, me.Player.Money);
			Assert.Equal(450, (int)world.Static("UserContext", "instance").City_state.Creds);
		}
	}

	[Fact]
	public void CreatingAGangReturnsToTheSaloon()
	{
		using (World world = World.Veteran(r => r.Player.Wampum = 8))
		{
			Call(world, "CreateGangScene", "Open");
			world.Play("wait 10", "type gangNameInput Daltons", "tap CreateGangButton", "wait 5");
			Assert.Null(world.Server.Accounts.Players().Single().GangName);
			world.Play("type gangTagInput DAL", "tap CreateGangButton", "until loading level SaloonScene", "wait 5");
			PlayerRecord me = world.Server.Accounts.Players().Single();
			Assert.Equal("Daltons", me.GangName);
			Assert.Equal(3, me.Player.Wampum);
			Assert.Equal("DAL", (string)world.Static("GangContext", "Instance").tag);
		}
	}
}
