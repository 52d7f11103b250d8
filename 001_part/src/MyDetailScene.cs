/*
 * Shows the local player's own profile and opens related scenes from its buttons: friends,
 * shitlist, journal, settings, account save and purchase. Open keeps a single instance through the
 * static go. If go still carries a MyDetailScene, that scene is refreshed with
 * UserContext.instance.me and brought to the front instead of being rebuilt. UpdatePlayerInfo
 * packs the player fields into a Hashtable, and MyDetailSceneViewController.LoadData reads those
 * keys. Each button handler disables this scene before opening the next one.
 */
using UnityEngine;
using System.Collections;

class MyDetailScene : PlayerDetailScene
{
	/// <summary>
	/// An expediency for immidiate deleting the go
	/// </summary>
	public static GameObject go = null;
	
	protected override void UpdatePlayerInfo()
	{
		base.UpdatePlayerInfo();
		// A null sign-up time becomes an empty string, because the view calls ToString on this
		// entry and would throw on null.
		string signUpTime = string.Empty;
		if (playerInfo.Sign_up_time != null)
		{
			signUpTime = playerInfo.Sign_up_time;	
		}
		
		Hashtable table = new Hashtable()
		{
			{"name", playerInfo.Name},
			{"level", playerInfo.Level},
			{"reward", playerInfo.Bounty},
			{"gold", playerInfo.Money},
			{"wampum", playerInfo.Wampum},
			{"ranktitle", playerInfo.RankTitle},
			{"ranklevel", playerInfo.RankLevel},
			{"safebox_timer", playerInfo.Money_in_safe_expire_time},
			{"showSaveCharacter", showSaveCharacter()},			
			{"level_bounty", playerInfo.Level_bounty},
			{"collected_level_bounty", playerInfo.Collected_level_bounty},
			{"sign_up_time", signUpTime},
		};
		
		this.viewController.LoadData(table);
	}

	/// <summary>
	/// True only for an anonymous session, and that is the case in which the view shows the
	/// save-character button.
	/// </summary>
	private bool showSaveCharacter()
	{
		if(AccountUtils.HaveAnonymousSession())
		{
			return true;
		}
		return false;
	}
	
	public void OnSocial(GameObject go)
	{
		this.Enable = false;

		AddFriendScene.Open();
	}
	
	public void OnViewShitlist(GameObject go)
	{
		this.Enable = false;

		ShitlistScene.Open();
	}
	
	public void OnViewJournal(GameObject go)
	{
		this.Enable = false;

		JournalScene.Open();
	}
	
	public void OnChangeSettings(GameObject go)
	{
		this.Enable = false;

		MainSettingsScene.Open();
	}
	
	public void OnSaveCharacter(GameObject go)
	{
		this.Enable = false;
		
		AccountManageScene.Open(AccountUtils.SITUATION.DETAIL);
	}

	public void OnGetMoreWampum(GameObject go)
	{
		this.Enable = false;

		PurchaseScene.Open(false);
	}

	public static MyDetailScene Open(HNSceneManager.SCENE_TRANSITION transition)
	{
		if (go != null)
		{
			MyDetailScene scene = go.GetComponent<MyDetailScene>();
			if (scene != null) {
				scene.playerInfo = UserContext.instance.me;
				HNSceneManager.instance.BringSceneToFront(scene, transition);
				return scene;
			} else {
				// A leftover object without the scene component is destroyed, and a fresh prefab
				// is instantiated below.
				GameObject.Destroy(go);
			}
		}
		go = MonoBehaviour.Instantiate(Resources.Load("NGUI/MyDetailScene")) as GameObject;
		MyDetailScene myDetailScene = go.GetComponent<MyDetailScene>();

		myDetailScene.playerInfo = UserContext.instance.me;
		
		HNSceneManager.instance.PushScene(myDetailScene, transition);

		return myDetailScene;
	}
}
