/*
 * Runs a full-screen comic as a pushed NGUI scene. The static OpenScene instantiates the prefab,
 * whose Awake sets the shared instance, and then fills in the page list, close flag and callback
 * before pushing the scene. Start shows the first page. Each OnContinue stops the comic sound and
 * steps to the next page through OpenPage, which passes the page name to the view controller and
 * applies that page's audio, caption offset and tutorial log. After the last page, FinishComic
 * reports that page's name and may pop the scene. The player is marked busy from Awake until
 * OnDestroy.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ComicFullScreenScene : HNNGUIScene
{
    public delegate void OnComicDidFinished(string lastPageName);
    
    /// <summary>
    /// Keyed by the same page names that OpenPage recognises: caught, in_prison and leave_prison.
    /// </summary>
    public static Dictionary<string, string> atlasNames = new Dictionary<string, string>()
    {
        {"caught", "targetting"},
        {"in_prison", "prison"},
        {"leave_prison", "released"},     
    };
    
    public static Dictionary<string, HNString> comicTitles = new Dictionary<string, HNString>()
    {
        {"caught", HNString.COMIC_GET_CAUGHT},
        {"in_prison", HNString.COMIC_IN_PRISON},
        {"leave_prison", HNString.COMIC_LEAVE_PRISON},            
    };
    
    public static ComicFullScreenScene instance;
       
    OnComicDidFinished onComicDidFinished = null;
    
    /// <summary>
    /// Stays -1 until OpenScene sets it to 0, so Start reads the first page.
    /// </summary>
    int currentIndex = -1;

    public GameObject storyLabel;
    public override void SceneDidAppear()
    {
        base.SceneDidAppear ();
    }
    
    public override void SceneWillDisappear()
    {
        base.SceneWillDisappear ();
    }

    List<string> pages;
    bool autoClose = false;
    
    public override void Awake () {
        // Set first because OpenScene reads instance straight after Instantiate to fill in this
        // object's fields.
        instance = this;
        
        base.Awake ();
        HNPlayerStateManager.MarkBusy();
    }
    
    public void OnDestroy() 
    {
        HNPlayerStateManager.UnmarkBusy();
        
    }
    
    public void Start()
    {
        Enable = true;
        
        if (!string.IsNullOrEmpty(pages[currentIndex]))
        {
            OpenPage(pages[currentIndex]);
        }
    }

    void OpenPage(string pageName)
    {
        Hashtable hashtable = new Hashtable();
        hashtable.Add("pageName", pageName);
        (viewController as ComicFullScreenViewController).LoadData(hashtable);
        Debug.Log("Loaded full screen comic = " + pageName);

        if (pageName == "caught")
        {
            Debug.Log("opened caught page");
            DuelAudioController.instance.Stop();
            ComicAudioController.instance.PlayBustedSound();
            // The caught page anchors the caption at 0.44 of the screen height, while the other
            // pages reset it to 0.
            storyLabel.GetComponent<UIAnchor>().relativeOffset.y = 0.44f;
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.SIGNUP, LogSystem.TUTORIAL_SUBSTAGE.COMIC_CAUGHT);
        }
        else if (pageName == "leave_prison")
        {

            Debug.Log("opened leave prison page");
			SaloonAudioController.instance.SetVolume(0);
			ComicAudioController.instance.PlayOutPrisonSound();
			// Invoke finds RestoreSaloonMusic by its name, so renaming that method would leave the
			// saloon music muted; here it stays silent for 4 seconds.
			Invoke("RestoreSaloonMusic",4f);
			
            storyLabel.GetComponent<UIAnchor>().relativeOffset.y = 0f;
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.SIGNUP, LogSystem.TUTORIAL_SUBSTAGE.COMIC_LEAVE_PRISON);

        }
        else if (pageName == "in_prison")
        {
            Debug.Log("opened in prison page");
            ComicAudioController.instance.PlayInPrisonSound();
            storyLabel.GetComponent<UIAnchor>().relativeOffset.y = 0f;
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.SIGNUP, LogSystem.TUTORIAL_SUBSTAGE.COMIC_IN_PRISON);
        }
    }

	public void RestoreSaloonMusic(){
		SaloonAudioController.instance.SetVolume(1);
	}
    
    void OpenNextPage()
    {
        ComicAudioController.instance.Stop();
        //if not last page
        if (currentIndex >= 0 && currentIndex < pages.Count - 1)
        {
            currentIndex++;
            // A page equal to the previous one is not reloaded, so with [caught, caught,
            // in_prison] the first Continue only moves the index from 0 to 1.
            if (pages[currentIndex] != pages[currentIndex - 1])
            {
                OpenPage(pages[currentIndex]);
            }
        } //if last page
        else if (currentIndex == pages.Count - 1)
        {
            // Reached on Continue at the last index, for example index 2 of three pages, so the
            // callback gets the name of the page that was showing.
            Enable = false;
            FinishComic();
        }
    }

    void FinishComic()
    {
        if (onComicDidFinished != null)
        {
            onComicDidFinished(pages[currentIndex]);
        }

        if (autoClose)
        {
            Close();
        }
    }
    
    public void OnContinue() {
        OpenNextPage();
    }

    public void Close()
    {   
        HNSceneManager.instance.PopScene(this);  
    }

    public static void OpenScene(List<string> pages, bool autoClose, HNSceneManager.SCENE_TRANSITION transition, OnComicDidFinished onComicDidFinished)
    {
        // Only one comic can be open at a time, and a second call is ignored, callback included.
        if (instance != null)
            return;

        GameObject.Instantiate(Resources.Load("NGUI/Comic/ComicFullScreenScene"));

        instance.pages = new List<string>(pages);
        instance.autoClose = autoClose;
        instance.onComicDidFinished = onComicDidFinished;
        instance.currentIndex = 0;

        HNSceneManager.instance.PushScene(instance, transition);
    }
}
