using System.Linq;
using System.Reflection;
using Xunit;

// The saloon's map (the lobby, and the store, purchase and city jobs' way in): its icons open the store on their page, the
// purchase screen and the city; a locked icon prompts its lock.
public class SaloonTests
{
	static string TopScene(World world) { return world.Static("HNSceneManager", "instance").currentScene.GetType().Name; }

	[Fact]
	public void MapIconsOpenTheStorePageAndTheCity()
	{
		// In a gang: the hideout opens the city (in none, the gang's creation; CityTests).
		using (World world = World.Veteran(r => { r.Player.Money = 1000; r.GangName = "Daltons"; }))
		{
			world.Play("tap gun-shop", "until StoreScene.Open : gun-shop", "wait 30");
			dynamic store = world.Static("StoreScene", "instance");
			dynamic page = ((object)store).GetType().GetField("genderFreePageInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(store);
			Assert.Equal("gun-shop", (string)page.name);
			world.Play("tap BackBtn", "wait 10", "tap BackBtn", "until loading level SaloonScene", "wait 30", "tap gang-hideout",
				"until loading level CityScene", "wait 10");
			Assert.Equal("CityScene", TopScene(world));
		}
	}

	[Fact]
	public void LockedIconPromptsAndWampumOpensThePurchaseScreen()
	{
		using (World world = World.Veteran())
		{
			// The expression school unlocks at level 9999 (TutorialUtils): its icon is off, its lock answers.
			world.Play("tap expression", "wait 10");
			Assert.True((bool)world.Static("AlertDialogModule", "CurrentAlerting"), "no prompt");
			Assert.Equal("SaloonScene", TopScene(world));
			world.Play("tap Button_OK", "wait 10", "tap wampum", "wait 30");
			Assert.Equal("GoogleIABScene", TopScene(world)); // the PurchaseScene of Android
		}
	}
}
