/// <summary>
/// HNScene manager delegates. Instead of having lot of different functions within HNSceneManager,
/// we'll have only one function for each hunch. Use the designated delegates as index.
/// </summary>
public class HNSceneDelegates
{
	public delegate void OpenGetWampumScene(bool outOfWampum);
	public static OpenGetWampumScene openGetWampumScene;
	
	public delegate void OpenExhaustedScene(bool firstTime);
	public static OpenExhaustedScene openExhaustedScene;
	
	public delegate void OpenAccountManageScene(AccountUtils.SITUATION situation);
	public static OpenAccountManageScene			openAccountManageScene;
	
	public delegate HNNGUIiHud OpenMyDetailTab(bool inSaloon);
	public static OpenMyDetailTab openMyDetailTab;
	
	public delegate void OpenTelegramListScene(HNSceneManager.SCENE_TRANSITION transition, bool hasNewSendFromMe);
	public static OpenTelegramListScene openTelegramListScene;
}
