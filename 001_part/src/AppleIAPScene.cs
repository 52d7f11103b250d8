/// <summary>
/// Apple purchase store scene that adds no behaviour to PurchaseScene.
/// </summary>
public class AppleIAPScene : PurchaseScene
{
	public AppleIAPScene()
	{
	}
}
