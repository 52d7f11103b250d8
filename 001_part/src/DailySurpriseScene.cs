/*
 * Modal scene for collecting the daily surprise: OpenScene builds it from a Resources prefab and
 * pushes it. While it lives, the player is marked busy and navigation on resume is suppressed.
 * OnSurprise closes it, sends the accept message and can then open the saloon.
 */
using UnityEngine;

public class DailySurpriseScene :  HNNGUIScene
{
	private const string DAILY_SURPRISE_PREFAB_PATH = "NGUI/DailySurprise/DailyDeputy_Prefab";
	
	public static DailySurpriseScene instance;
	static bool gotoSaloon = false;
	public static void OpenScene(HNSceneManager.SCENE_TRANSITION transition, bool bGotoSaloon = false)
	{
		// A second open is ignored while an instance is registered, which prevents stacking two
		// copies.
		if (instance != null)
		{
			return;
		}
		// Static, so the choice from the latest OpenScene call decides what OnSurprise does.
		gotoSaloon = bGotoSaloon;
		
		GameObject dailySurprisePrefabGo = Instantiate(Resources.Load(DAILY_SURPRISE_PREFAB_PATH)) as GameObject;
		HNSceneManager.instance.PushScene(dailySurprisePrefabGo.GetComponent<DailySurpriseScene>(), transition);
	}
	
	public override void Awake()
	{
		Enable = true;
		base.Awake ();
		instance = this;
		AppController.instance.dontNavigateWhenGameResumed = true;
		needMyDetailTab = false;
		
		HNPlayerStateManager.MarkBusy();
	}
	
	public void OnDestroy()
	{
		// Undoes both settings made in Awake, keeping the busy mark balanced.
		AppController.instance.dontNavigateWhenGameResumed = false;
		
		HNPlayerStateManager.UnmarkBusy();
	}
	
	public void OnSurprise()
	{
		HNSceneManager.instance.PopScene(this);
		// Flagged so the item dictionary is rebuilt, since accepting changes the player's items.
		UserContext.instance.itemDictDirty = true;
		sendAcceptMessage();
		UserContext.instance.dailySurpriseItem = null;
		
		if (gotoSaloon)
		{
			SaloonScene.Open();
		}

	}
	
	void sendAcceptMessage()
	{
		DialogResultMessage drm = new DialogResultMessage();
        drm.Slug = "daily_surprise";
        drm.Button = "yes";
        drm.Text_field = "accept";
        SocketsManager.instance.Send(drm);
	}
	
}
