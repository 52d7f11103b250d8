/*
 * Shows a single FAQ answer page. Open builds the scene from its prefab, stores the FAQ key and
 * fills the view from GameUtils.GetFAQContents before the scene manager pushes it. The back, yes
 * and no handlers all pop the scene.
 */
using UnityEngine;
using System.Collections;
using System;


public class FaqContentScene : HNNGUIScene {

	string FaqContentKey;
	// Use this for initialization
	void Start () {
	}
	
	void Update () {
	

	}
	
	/// <summary>
	/// An empty key leaves the view unfilled.
	/// </summary>
	void initData(){
		if(!String.IsNullOrEmpty(FaqContentKey)){
			Hashtable contentData = GameUtils.GetFAQContents(FaqContentKey);
			(viewController as FaqContentViewController).LoadData(contentData);
		}
	}
	
	public static FaqContentScene Open(HNSceneManager.SCENE_TRANSITION transition,string FAQKey)
	{
		GameObject obj = Instantiate(Resources.Load("NGUI/FAQ/FaqConent_Prefab")) as GameObject;
		FaqContentScene controller = obj.GetComponent<FaqContentScene>();
		controller.FaqContentKey = FAQKey;
		controller.initData();
		HNSceneManager.instance.PushScene(controller,transition);
		return controller;
	}
	
	public void OnBack(){
		HNSceneManager.instance.PopScene(this);
	}
	
	public void OnYes(){
		OnBack();
	}
	
	public void OnNo(){
		OnBack();
	}
}
