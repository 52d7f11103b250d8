/*
 * The scene stack: AppController adds it to its own object (kept across level loads) and it
 * keeps the open HNScenes in sceneList, the last one on top (currentScene, with prevScene under
 * it). Nothing is drawn, so a transition takes one frame (a base scene's push without transition, from its
 * Awake as its level loads, none), and the
 * scenes hear of it in order: the scene leaving the top gets SceneWillDisappear, the one coming to
 * the top SceneWillAppear and the stack changes; then the leaving scene gets
 * SceneDidDisappear and the coming one SceneDidAppear (HNScene turns Enable off and on in these,
 * so only the top scene is enabled). A popped scene gets SceneWillClose first of all, and
 * SceneDidClose, then SceneClosed (OnClose for a 3D scene), after its SceneDidDisappear. Levels
 * load through the engine; a level load first gives every open scene OnLevelWillUnload and empties
 * the stack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HNSceneManager : MonoBehaviour
{
	public enum SCENE_TRANSITION
	{
		NONE,
		IMMEDIATE,
		Immediate = IMMEDIATE,
		NORMAL,
		PUSH,
		ANIMATED,
		LOAD_LEVEL,
		FADE,
		FADE_TO,
		CROSS_FADE,
		CrossFade = CROSS_FADE,
		BLACK,
		WIPE,
		ZOOMIN,
		SCENE_TRANSITION_CURTAIN,
		LEFT,
		DOWN,
		RIGHT_TO_LEFT,
		TRANSITION_RIGHT,
		TOP_TO_BOTTOM,
		HORIZONTAL,
		HORIZONTAL_BIDIRECTION,
		VERTICAL,
		VERTICAL_SLIDE_ON_INTO_UP,
		SLIDE_FROM_LEFT,
		SLIP_FROM_LEFT,
		SLIP_FROM_RIGHT
	}

	public static HNSceneManager instance;

	public List<HNScene> sceneList = new List<HNScene>();
	// The scene coming to the top while a transition runs.
	public HNScene animatedScene;
	// True while HideAllNonBaseScenes keeps scenes out of the stack.
	public bool hidding;
	public string levelBeingLoaded;

	List<HNScene> hiddenScenes = new List<HNScene>();
	Camera mNGUISceneCamera;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public HNScene currentScene
	{
		get
		{
			Prune();
			return sceneList.Count > 0 ? sceneList[sceneList.Count - 1] : null;
		}
	}

	public HNScene prevScene
	{
		get
		{
			Prune();
			return sceneList.Count > 1 ? sceneList[sceneList.Count - 2] : null;
		}
	}

	public HNScene GetPrevScene()
	{
		return prevScene;
	}

	public HNScene duelResultScene
	{
		get { return sceneList.Find(s => s && s.GetType().Name == "DuelResult"); }
	}

	public Camera nguiSceneCamera
	{
		get
		{
			if (mNGUISceneCamera == null)
			{
				GetNGUISceneCamera();
			}
			return mNGUISceneCamera;
		}
		set { mNGUISceneCamera = value; }
	}

	public Camera GetNGUISceneCamera()
	{
		GameObject go = GameObject.FindGameObjectWithTag("NGUISceneCamera");
		mNGUISceneCamera = go != null ? go.camera : null;
		return mNGUISceneCamera;
	}

	// Scenes destroyed without being popped (a scene that removes itself) leave the stack.
	void Prune()
	{
		sceneList.RemoveAll(s => !s);
	}

	public void PushScene(HNScene scene, SCENE_TRANSITION transition = SCENE_TRANSITION.NONE)
	{
		BringSceneToFront(scene, transition);
	}

	public void PushSceneAfterDelay(HNScene scene, SCENE_TRANSITION transition, float delay)
	{
		StartCoroutine(PushLater(scene, transition, delay));
	}

	IEnumerator PushLater(HNScene scene, SCENE_TRANSITION transition, float delay)
	{
		yield return new WaitForSeconds(delay);
		PushScene(scene, transition);
	}

	public void BringSceneToFront(HNScene scene, SCENE_TRANSITION transition)
	{
		if (scene == null)
		{
			return;
		}
		List<HNScene> scenes = new List<HNScene>(sceneList);
		scenes.Remove(scene);
		scenes.Add(scene);
		Change(scenes, null, scene.isBaseScene && transition <= SCENE_TRANSITION.IMMEDIATE);
	}

	public void PopScene(HNScene scene)
	{
		if (scene == null || !sceneList.Contains(scene))
		{
			return;
		}
		List<HNScene> scenes = new List<HNScene>(sceneList);
		scenes.Remove(scene);
		Change(scenes, scene);
	}

	public void HideAllNonBaseScenes(HNScene exceptScene)
	{
		List<HNScene> scenes = sceneList.FindAll(s => s.isBaseScene || s == exceptScene);
		List<HNScene> hiding = sceneList.FindAll(s => !scenes.Contains(s));
		hiddenScenes.AddRange(hiding);
		hidding = hiddenScenes.Count > 0;
		Change(scenes, null);
		foreach (HNScene scene in hiding)
		{
			NGUITools.SetActive(scene.gameObject, false);
		}
	}

	public void ShowAllNonBaseHiddenScenes()
	{
		List<HNScene> scenes = new List<HNScene>(sceneList);
		foreach (HNScene scene in hiddenScenes)
		{
			NGUITools.SetActive(scene.gameObject, true);
			scenes.Add(scene);
		}
		hiddenScenes.Clear();
		hidding = false;
		Change(scenes, null);
	}

	public void PopAllHiddenScenes()
	{
		HNScene[] scenes = hiddenScenes.ToArray();
		hiddenScenes.Clear();
		hidding = false;
		foreach (HNScene scene in scenes)
		{
			scene.SceneWillClose();
			Closed(scene);
		}
	}

	// Makes `scenes` the stack, telling the scene that leaves the top, the one that comes to it
	// and the popped scene `closing` (if any), in the order given at the top of this file.
	void Change(List<HNScene> scenes, HNScene closing, bool immediate = false)
	{
		Prune();
		scenes.RemoveAll(s => !s);
		HNScene from = currentScene;
		HNScene to = scenes.Count > 0 ? scenes[scenes.Count - 1] : null;
		if (from == to)
		{
			from = to = null;
		}

		if (closing != null)
		{
			closing.SceneWillClose();
		}
		if (from != null)
		{
			from.SceneWillDisappear();
		}
		if (to != null)
		{
			animatedScene = to;
			to.SceneWillAppear();
		}
		sceneList = scenes;
		if (immediate)
		{
			Changed(from, to, closing);
		}
		else
		{
			StartCoroutine(ChangedLater(from, to, closing));
		}
	}

	IEnumerator ChangedLater(HNScene from, HNScene to, HNScene closing)
	{
		yield return null;
		Changed(from, to, closing);
	}

	// The second half of a transition: at once for a base scene's push without transition, else on the next frame
	// (a new scene has had its Start by then); a scene no longer on the stack by then (a level load emptied it) does not appear.
	void Changed(HNScene from, HNScene to, HNScene closing)
	{
		if (from)
		{
			from.SceneDidDisappear();
		}
		if (closing)
		{
			Closed(closing);
		}
		if (to && sceneList.Contains(to))
		{
			to.SceneDidAppear();
		}
		if (animatedScene == to)
		{
			animatedScene = null;
		}
	}

	void Closed(HNScene scene)
	{
		scene.SceneDidClose();
		if (scene is HN3DScene)
		{
			((HN3DScene)scene).OnClose();
		}
		else
		{
			scene.SceneClosed();
		}
	}

	// Greys a button out (its widgets darkened) and switches its collider off, so it takes no
	// clicks; gives the widgets' colours for EnableButton.
	public static BetterList<Color> DisableButton(GameObject button)
	{
		BetterList<Color> colors = new BetterList<Color>();
		if (button == null)
		{
			return colors;
		}
		foreach (UIWidget widget in button.GetComponentsInChildren<UIWidget>(true))
		{
			Color c = widget.color;
			colors.Add(c);
			widget.color = new Color(c.r * 0.5f, c.g * 0.5f, c.b * 0.5f, c.a);
		}
		if (button.collider != null)
		{
			button.collider.enabled = false;
		}
		return colors;
	}

	public static void EnableButton(GameObject button, BetterList<Color> colors)
	{
		if (button == null)
		{
			return;
		}
		UIWidget[] widgets = button.GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; colors != null && i < widgets.Length && i < colors.size; i++)
		{
			widgets[i].color = colors.buffer[i];
		}
		if (button.collider != null)
		{
			button.collider.enabled = true;
		}
	}

	public void LoadLevel(string levelName)
	{
		WillLoad(levelName, false);
		Application.LoadLevel(levelName);
		StartCoroutine(Loading(null));
	}

	public AsyncOperation LoadLevelAsync(string levelName)
	{
		WillLoad(levelName, false);
		AsyncOperation operation = Application.LoadLevelAsync(levelName);
		StartCoroutine(Loading(operation));
		return operation;
	}

	public void LoadLevelAdditive(string levelName)
	{
		WillLoad(levelName, true);
		Application.LoadLevelAdditive(levelName);
		StartCoroutine(Loading(null));
	}

	public AsyncOperation LoadLevelAdditiveAsync(string levelName)
	{
		WillLoad(levelName, true);
		AsyncOperation operation = Application.LoadLevelAdditiveAsync(levelName);
		StartCoroutine(Loading(operation));
		return operation;
	}

	void WillLoad(string levelName, bool additive)
	{
		levelBeingLoaded = levelName;
		if (!additive)
		{
			foreach (HNScene scene in sceneList.ToArray())
			{
				if (scene)
				{
					scene.OnLevelWillUnload();
				}
			}
			sceneList.Clear();
			hiddenScenes.Clear();
			hidding = false;
			AppController.instance.OnLevelWillUnload();
		}
		AppController.instance.currentLevel = levelName;
	}

	// A level asked for now is there by the next frame; an asynchronous one when its operation is done.
	IEnumerator Loading(AsyncOperation operation)
	{
		yield return operation;
		levelBeingLoaded = null;
	}
}
