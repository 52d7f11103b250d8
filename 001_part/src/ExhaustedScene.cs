/*
 * Runs the exhausted popup, which offers to get juiced or to wait. Open destroys any earlier
 * instance kept in go, instantiates the prefab, stores isFirstTime and pushes the scene after a
 * delay. On the first appearance it builds an ExhaustedCharacter under TransformRef; later
 * appearances only show it again, and disappearing hides it. In the first-time flow, waiting is
 * blocked and the juice button opens a comic page; otherwise the juice button opens the
 * energy-refill store and waiting leaves the scene.
 */
using UnityEngine;

public class ExhaustedScene : HNNGUIScene
{
    public static GameObject go;
    public static ExhaustedScene instance;
    private bool isFirstTime;
    public GameObject getJuicedButton;
	private ExhaustedCharacter character;
    
    public AudioClip energyRefillSound;

    public override void Awake()
    {
        instance = this;
        base.Awake();
    }

    public void OnDestroy()
    {
        go = null;
        instance = null;
    }
    
    public override void SceneDidAppear()
    {
        base.SceneDidAppear();
        // The character survives a disappear and appear cycle; SceneWillDisappear hides it and
        // this shows it again.
        if (character) {
            character.ShowAvatar();
        }
        else {
            if (isFirstTime) {
                TutorialMask.Instance.Show(getJuicedButton, null, true);
				LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.RESURRECT,
				LogSystem.TUTORIAL_SUBSTAGE.POPUP_GOT_JUICED_DE_IMAGE_02, 
				LogSystem.TUTORIAL_ACTION.BUTTON, 
				LogSystem.TUTORIAL_CLICK_TYPE.DE_BUY_CHICKEN, 
				isFirstTime);
            }
			PrepareAvatar();
        }
    }
    
    public override void SceneWillDisappear()
    {
        base.SceneWillDisappear();
        if (character) {
            character.HideAvatar();
        }
    }
    
    public override void SceneDidDisappear()
    {
        base.SceneDidDisappear();
        // When a comic scene covers this one, this scene is popped as well.
        if (HNSceneManager.instance.currentScene is ComicScene)
        {
            HNSceneManager.instance.PopScene(this);
        }
    }
    
    public override void SceneDidClose() {
		// In the Wildcat level the base close step is skipped.
		if (AppController.instance.currentLevel == SceneRoster.WildcatScene) {
			return ;
		}
        base.SceneDidClose();
    }

	#region on off avatar
	
	private void PrepareAvatar()
	{
		GameObject avatarObj = new GameObject("Exhausted");
		avatarObj.transform.parent = TransformRef;
		character = avatarObj.AddComponent<ExhaustedCharacter>();
	}
	

	#endregion
    
    public void OnGetJuiced()
    {
        Enable = false;
        AudioController.PlaySoundClip(energyRefillSound, this.gameObject, true);
        if (isFirstTime)
        {
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.RESURRECT,
				LogSystem.TUTORIAL_SUBSTAGE.POPUP_RESURRECT_NO_DE_02, 
				LogSystem.TUTORIAL_ACTION.BUTTON, 
				LogSystem.TUTORIAL_CLICK_TYPE.DE_JUST_WAIT, 
				false);
            ComicScene.OpenScene(PAGE_TYPE.PAGE_GET_RESURRECT_BY_GOT_JUICED, true);
            TutorialMask.Instance.Hide();
        }
        else
        { 
        	StoreScene.Open("general-store-popup?slug=energy_refill", false);
        }
    }
    
	public void OnBack()
	{
		OnJustWait();
	}

    public void OnJustWait()
    {
        // In the first-time flow, waiting does nothing, so only the juice button moves on.
        if (isFirstTime)
        {
            return;
        }
        Enable = false;
        if (AppController.instance.currentLevel == SceneRoster.WildcatScene)
        {
			HNSceneManager.instance.LoadLevel(SceneRoster.SaloonScene);
        }
        else
        {
			if (character) 
			{
				// The avatar is destroyed and the reference cleared before popping, so any later
				// appearance builds a fresh one.
				Destroy(character.ObjectRef);
				character = null;
			}
			HNSceneManager.instance.PopScene(this);
        }

		LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.DIED,
			LogSystem.TUTORIAL_SUBSTAGE.POPUP_RESURRECT_NO_DE_02, 
			LogSystem.TUTORIAL_ACTION.BUTTON, 
			LogSystem.TUTORIAL_CLICK_TYPE.DE_JUST_WAIT ,
			 isFirstTime);
    }

    
    public static void Open(bool firstTime)
    {
        if (go != null)
        {
            Destroy(go);
        }
        go = Instantiate(Resources.Load("NGUI/ExhaustedScene")) as GameObject;
        ExhaustedScene scene = go.GetComponent<ExhaustedScene>();
        // This is set before the push so that SceneDidAppear reads the right flow.
        scene.isFirstTime = firstTime;
        HNSceneManager.instance.PushSceneAfterDelay(scene, HNSceneManager.SCENE_TRANSITION.DOWN, 1);
    }
}
