/*
 * Builds small NGUI scenes in code, pushes them onto a fresh HNSceneManager and steps the engine
 * host so transitions can finish, then checks the scene callbacks and button clicks that result.
 * The constructor resets the engine host and the shared callback log and creates the scene manager
 * each test uses. NotingScene writes every callback it gets into one static list, so the order
 * across several scenes can be compared. NotingViewController records each click before passing it
 * to its base handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The scene stack (HNSceneManager) and the view controllers' buttons (HNViewController), through
// NGUI scenes as the game opens them.
public class SceneStackTests
{
	// An NGUI scene that notes the scene callbacks it gets; its block mask (a prefab that is not
	// here) is left out.
	public class NotingScene : HNNGUIScene
	{
		/// <summary>
		/// One list for all NotingScene instances, so entries from different scenes interleave; the
		/// constructor clears it for each test.
		/// </summary>
		public static List<string> calls = new List<string>();
		public int backs;

		/// <summary>
		/// An entry reads "&lt;object name&gt;.&lt;callback&gt;", e.g. "C.WillClose" for the scene
		/// made by MakeScene("C").
		/// </summary>
		void Note(string callback) { calls.Add(name + "." + callback); }

		public override void SceneWillAppear() { Note("WillAppear"); base.SceneWillAppear(); }
		public override void SceneDidAppear() { Note("DidAppear"); base.SceneDidAppear(); }
		public override void SceneWillDisappear() { Note("WillDisappear"); base.SceneWillDisappear(); }
		public override void SceneDidDisappear() { Note("DidDisappear"); base.SceneDidDisappear(); }
		public override void SceneWillClose() { Note("WillClose"); base.SceneWillClose(); }
		public override void SceneDidClose() { Note("DidClose"); base.SceneDidClose(); }
		public override void SceneClosed() { Note("Closed"); base.SceneClosed(); }
		/// <summary>
		/// Only stores isEnable in Enable, without the base call; the push test reads Enable to
		/// tell the top scene (true) from the one under it (false).
		/// </summary>
		public override void Unblock(bool isEnable) { Enable = isEnable; }

		/// <summary>
		/// The click test expects a click on the "Back" button to raise this count by one.
		/// </summary>
		public void OnBack() { backs++; }
	}

	public class NotingViewController : HNViewController
	{
		public List<GameObject> clicked = new List<GameObject>();

		public override void OnClickEvent(GameObject go)
		{
			clicked.Add(go);
			base.OnClickEvent(go);
		}
	}

	public SceneStackTests()
	{
		Environment.SetEnvironmentVariable("UNITY_STANDIN_DATA", Path.Combine(Path.GetTempPath(), "scene-stack-tests"));
		EngineHost.Reset();
		NotingScene.calls.Clear();
		new GameObject("AppController").AddComponent<SocketsManager>();
		new GameObject("SceneManager").AddComponent<HNSceneManager>();
	}

	// A scene with a view under it that has one NGUI button, "Back".
	static NotingScene MakeScene(string name)
	{
		// Hierarchy is name/View/Back, so tests find the button with transform.Find("View/Back").
		GameObject go = new GameObject(name);
		GameObject view = new GameObject("View");
		view.transform.parent = go.transform;
		GameObject back = new GameObject("Back");
		back.transform.parent = view.transform;
		// The locked-button test checks that locking turns this collider off.
		back.AddComponent<BoxCollider>();
		back.AddComponent<UIButton>();
		view.AddComponent<NotingViewController>();
		return go.AddComponent<NotingScene>();
	}

	[Fact]
	public void PushingTwoScenesAndPoppingOneLeavesTheSceneUnder()
	{
		HNSceneManager manager = HNSceneManager.instance;
		NotingScene a = MakeScene("A"), b = MakeScene("B"), c = MakeScene("C");
		manager.PushScene(a);
		EngineHost.Step(0.1f);
		manager.PushScene(b, HNSceneManager.SCENE_TRANSITION.FADE);
		manager.PushScene(c, HNSceneManager.SCENE_TRANSITION.VERTICAL);
		EngineHost.Step(0.1f);
		// Clears the push callbacks so only those of the pop are compared.
		NotingScene.calls.Clear();

		manager.PopScene(c);
		// Before the step only the "Will" callbacks have fired; the "Did" and "Closed" ones wait
		// for EngineHost.Step.
		Assert.Equal(new[] { "C.WillClose", "C.WillDisappear", "B.WillAppear" }, NotingScene.calls);
		EngineHost.Step(0.1f);

		Assert.Equal(new[] { "C.WillClose", "C.WillDisappear", "B.WillAppear", "C.DidDisappear", "C.DidClose", "C.Closed", "B.DidAppear" }, NotingScene.calls);
		Assert.Same(b, manager.currentScene);
		Assert.Same(a, manager.prevScene);
		Assert.True(b.Enable);
		Assert.False(a.Enable);
		// Unity's bool conversion is false for a destroyed object, so this checks that C was
		// destroyed by the pop.
		Assert.False(c);
	}

	[Fact]
	public void ClickOnAColliderReachesTheViewControllerAndTheScene()
	{
		NotingScene scene = MakeScene("A");
		HNSceneManager.instance.PushScene(scene);
		EngineHost.Step(0.1f);
		GameObject back = scene.transform.Find("View/Back").gameObject;

		UICamera.Notify(back, "OnClick", null);

		Assert.Equal(new[] { back }, ((NotingViewController)scene.viewController).clicked);
		Assert.Same(back, scene.viewController.activeButton);
		Assert.Equal(1, scene.backs);
	}

	[Fact]
	public void LockedButtonIgnoresClicksUntilUnlocked()
	{
		NotingScene scene = MakeScene("A");
		HNSceneManager.instance.PushScene(scene);
		EngineHost.Step(0.1f);
		GameObject back = scene.transform.Find("View/Back").gameObject;

		scene.viewController.LockButton(back.GetComponent<UIButton>());
		UICamera.Notify(back, "OnClick", null);
		Assert.Equal(0, scene.backs);
		Assert.False(back.collider.enabled);

		scene.viewController.UnlockButton(back.GetComponent<UIButton>());
		UICamera.Notify(back, "OnClick", null);
		Assert.Equal(1, scene.backs);
	}
}
