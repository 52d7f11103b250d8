/*
 * Shows one level of a FAQ menu and lets the player drill down. Open fills the list view from the
 * FAQ data for its key before pushing the scene. A UI event such as "Support_3" then picks a list
 * slot, and the key stored in that slot is looked up again to open either another list scene or a
 * content scene.
 */
using UnityEngine;
using System.Collections;
using System;

public class FaqListScene : HNNGUIScene {
	string FaqContentKey;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public override void HandleUIEvent (string eventName)
	{
		base.HandleUIEvent (eventName);
		// The number after the underscore is one-based: "Support_3" gives index 3, which OnSupport
		// turns into slot 2.
		if (eventName.StartsWith ("Support_")) {
		
			string[] splits = eventName.Split ('_');
			int index = int.Parse (splits [1]);
			OnSupport (index);
		}
	}
	
	void initData(){
		if(!String.IsNullOrEmpty(FaqContentKey)){
			Hashtable contentData = GameUtils.GetFAQContents(FaqContentKey);
			(viewController as FaqListViewController).LoadData(contentData);
		}
	}
	
	public static FaqListScene Open(HNSceneManager.SCENE_TRANSITION transition,string FAQKey)
	{
		GameObject obj = Instantiate(Resources.Load("NGUI/FAQ/FaqList_Prefab")) as GameObject;
		FaqListScene controller = obj.GetComponent<FaqListScene>();
		controller.FaqContentKey = FAQKey;
		controller.initData();
		HNSceneManager.instance.PushScene(controller,transition);
		return controller;
	}
	
	public void OnBack(){
		HNSceneManager.instance.PopScene(this);
	}

	public void OnSupport(int idx){
		string itemKey = (viewController as FaqListViewController).GetListItemKey(idx-1);
		
		if(String.IsNullOrEmpty(itemKey)){
			HNDebug.LogWarning("FaqScene.OnSupport() null key idx="+idx);
			return;
		}

		Hashtable itemData = GameUtils.GetFAQContents(itemKey);
		// Only the types "list" and "content" open a scene; any other type does nothing.
		if(itemData["type"].ToString() == "list"){
			FaqListScene scene = FaqListScene.Open(HNSceneManager.SCENE_TRANSITION.TRANSITION_RIGHT, itemKey);
		}else if(itemData["type"].ToString() == "content"){
			FaqContentScene.Open(HNSceneManager.SCENE_TRANSITION.TRANSITION_RIGHT, itemKey);
		}
	}
	
	
}
