/*
 * Shows the sign-up record scene after an email sign-up and reports Continue to the account
 * handler. When it appears above the email login scene, it removes that scene from the stack.
 */
using UnityEngine;

public class SSOSignUpRecordScene : HNNGUIScene 
{
	public IAccountEventHandler handler;
	public override void SceneDidAppear()
	{
		// prevScene must not be null here, or GetType throws. Popping the email login scene keeps
		// Back from returning to the finished form.
		if(HNSceneManager.instance.prevScene.GetType() == typeof(SSOEmailLoginScene))
		{
			HNSceneManager.instance.PopScene(HNSceneManager.instance.prevScene);
		}
		base.SceneDidAppear();
	}
	
	public void OnContinue()
	{
		if (handler != null) handler.SSOSignUPRecordDone();
		else HNDebug.Log("===SSOSignUpRecordScene can not find handler Error!! ");
	}
	
	public static SSOSignUpRecordScene Open(IAccountEventHandler handler)
	{
		GameObject bg = Instantiate(Resources.Load("NGUI/SSO/SSOSignUpRecordScene")) as GameObject;
		SSOSignUpRecordScene backgroundScene = bg.GetComponent<SSOSignUpRecordScene>();
		backgroundScene.handler = handler;
		// null is passed because the record view controller reads everything from UserContext and
		// ignores data.
		backgroundScene.viewController.LoadData(null);
		HNSceneManager.instance.PushScene(backgroundScene, HNSceneManager.SCENE_TRANSITION.ZOOMIN);
		return backgroundScene;
	}
}
