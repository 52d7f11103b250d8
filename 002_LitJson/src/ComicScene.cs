/*
 * Drives one comic at a time as a pushed scene: static OpenScene overloads load a prefab, fill the
 * singleton's page list, mode and callback, then push it, and Start shows the first page. In
 * normal mode the player steps through pages with OnNext; in animated mode InvokeRepeating
 * advances pages every interval, either once through or looping. Each page is handed to
 * ComicViewController as a Hashtable of name, title and description. Finishing reports the last
 * page name to the callback and, with autoClose, pops the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ComicScene : HNNGUIScene, IComicSceneModeDelegate
{
	public delegate void OnComicDidFinished(string lastPageName);

	public enum ComicMode
	{
		Normal,
		Animated
	}
	
	public enum ComicAnimationMode
	{
		Once,
		PingPong,
		Loop,
		/// <summary>
		/// These aliases share values with Once and Loop, so the animation switch handles them
		/// through those cases.
		/// </summary>
		SCROLL_LEFT_THEN_SHOT_CLOSED = Once,
		Pauser = Loop
	}

	/// <summary>
	/// Set in Awake; while it is non-null the OpenScene methods refuse to open another comic.
	/// </summary>
	public static ComicScene instance;
	
	private OnComicDidFinished onComicDidFinished;
	
	private PAGE_LIST pageList;
	
	/// <summary>
	/// Index into pages of the page being shown; OpenScene sets it to 0 before Start reads it.
	/// </summary>
	private int currentIndex = -1;
	
	private List<string> pages;
	
	private bool autoClose;
	
	private ComicMode comicMode;
	
	private ComicAnimationMode comicAnimationMode;
	
	private float animateInterval;
	
	public override void SceneDidAppear()
	{
		base.SceneDidAppear();

        if (comicMode == ComicMode.Animated)
        {
            StartComicAnimation();
        }

		SaloonAudioController.instance.Stop();
	}
	
	public override void SceneWillDisappear()
	{
		if (comicMode == ComicMode.Animated)
		{
			StopComicAnimation();
		}
		
		base.SceneWillDisappear();
	}
	
	public override void Awake()
	{
		instance = this;
		
		base.Awake();
		
		// Marks the player busy for the scene's lifetime; OnDestroy undoes it.
		HNPlayerStateManager.MarkBusy();
	}
	
	public void OnDestroy()
	{
		StopComicAnimation();
		HNPlayerStateManager.UnmarkBusy();
	}
	
	private void StartComicAnimation()
	{
		// Cancelling first keeps repeated calls from stacking a second repeating invoke; the first
		// tick comes one interval after the start.
		StopComicAnimation();
		
		InvokeRepeating("PerformComicAnimation", animateInterval, animateInterval);
	}
	
	private void StopComicAnimation()
	{
		CancelInvoke("PerformComicAnimation");
	}
	
	private void PerformComicAnimation()
	{
		// PingPong has no case because OpenScene turns it into Loop over a mirrored list.
		switch (comicAnimationMode)
		{
		case ComicAnimationMode.Loop:
			HandleLoopComicAnimation();
			break;
		case ComicAnimationMode.Once:
			HandleOnceComicAnimation();
			break;
		}
	}
	
	private void HandleLoopComicAnimation()
	{
		if (currentIndex < pages.Count - 1)
		{
			OpenNextPage();
		}
		else
		{
			// Wrapping resets the index directly and reopens page 0, so a looping comic never
			// reaches FinishComic through the timer.
			currentIndex = 0;
			OpenPage(pages[0]);
		}
	}
	
	private void HandleOnceComicAnimation()
	{
		if (currentIndex < pages.Count - 1)
		{
			OpenNextPage();
		}
		else
		{
			// Stops on the last page without finishing; in animated mode FinishComic is called
			// only from OnNext.
			StopComicAnimation();
		}
	}

	public void Start() 
	{
		Enable = true;
		
		if (!string.IsNullOrEmpty(pages[currentIndex]))
		{
			OpenPage(pages[currentIndex]);
		}
	}

	private void OpenPage(string pageName)
	{
		var data = new Hashtable();
		data.Add("pageName", pageName);
		// Normal mode titles each page by its own name; animated mode uses the list's title and
		// description for every frame.
		data.Add("pageTitle", comicMode == ComicMode.Normal ? ComicPages.GetPageTitle(pageName) : ComicPages.GetPageListTitle(pageList));
		data.Add("pageDescription", comicMode == ComicMode.Normal ? ComicPages.GetPageText(pageName) : ComicPages.GetPageListText(pageList));
		(viewController as ComicViewController).LoadData(data);
	}

	private void OpenNextPage()
	{
		if (currentIndex >= 0 && currentIndex < pages.Count - 1)
		{
			++currentIndex;
			// Consecutive duplicate names are not reloaded, which lets a repeated name hold a
			// frame for extra ticks.
			if (pages[currentIndex] != pages[currentIndex - 1])
			{
				OpenPage(pages[currentIndex]);
			}
		}
		else if (currentIndex == pages.Count - 1)
		{
			// Past the last page in normal mode the scene disables itself and finishes.
			Enable = false;
			FinishComic();
		}
	}
	
	private void OpenPrevPage()
	{
		if (currentIndex >= 1 && currentIndex < pages.Count)
		{
			--currentIndex;
			OpenPage(pages[currentIndex]);
		}
	}
	
	private void FinishComic()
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

	public void OnNext()
	{
		switch (comicMode)
		{
		case ComicMode.Normal:
			OpenNextPage();
			break;
		case ComicMode.Animated:
			FinishComic();
			break;
		}
	}

	public void Close()
	{
		HNSceneManager.instance.PopScene(this);
	}

	private static void OpenScene(PAGE_TYPE pageType, bool autoClose, HNSceneManager.SCENE_TRANSITION transition, OnComicDidFinished onComicDidFinished)
	{
        // These four page types use a layout prefab that places text over a shared background;
        // (PAGE_LIST)(-1) marks that no animated list is in use.
        if ((pageType == PAGE_TYPE.EXHAUSTED) || (pageType == PAGE_TYPE.SHITLIST) || (pageType == PAGE_TYPE.TELEGRAPH) || (pageType == PAGE_TYPE.STEAL))
        {
            OpenSceneForEnergyHitlistMessagingSteal(ComicMode.Normal, ComicAnimationMode.Once,
                                  (PAGE_LIST)(-1), ComicPages.PAGES[pageType],
                                  autoClose, 0, transition,
                                  onComicDidFinished);
        }
        else
        {
            OpenScene(ComicMode.Normal, ComicAnimationMode.Once, 
                                  (PAGE_LIST) (-1), ComicPages.PAGES[pageType], 
                                  autoClose, 0, transition,
                                  onComicDidFinished);
        }
	}
	
	public static void OpenSceneWithAnimation(ComicAnimationMode comicAnimationMode,
	                                          PAGE_LIST pageList,
	                                          bool autoClose,
	                                          float interval,
	                                          HNSceneManager.SCENE_TRANSITION transition,
	                                          OnComicDidFinished onComicDidFinished)
	{
		OpenScene(ComicMode.Animated, comicAnimationMode, pageList, ComicPages.GetPageList(pageList), autoClose, interval, transition, onComicDidFinished);
	}
	
	private static void OpenScene(ComicMode comicMode,
	                              ComicAnimationMode comicAnimationMode,
	                              PAGE_LIST pageList,
	                              List<string> pages,
	                              bool autoClose, float animateInterval,
	                              HNSceneManager.SCENE_TRANSITION transition,
	                              OnComicDidFinished onComicDidFinished)
	{
		if (instance != null)
		{
			return;
		}
		// Instantiating the prefab runs its Awake, which sets instance before the fields below are
		// filled.
		Instantiate(Resources.Load("NGUI/Comic/ComicScene"));
		
		instance.comicMode = comicMode;
		
		instance.pageList = pageList;

		var realPages = new List<string>(pages);
		
		if (comicAnimationMode == ComicAnimationMode.PingPong)
		{
			// Mirrors the inner pages: [a,b,c,d] appends [c,b] to give [a,b,c,d,c,b], and Loop
			// wrapping back to a makes a seamless back-and-forth.
			var reversedPages = realPages.Skip(1).Take(realPages.Count - 2).ToList();
			reversedPages.Reverse();
			realPages.AddRange(reversedPages);
			
			instance.comicAnimationMode = ComicAnimationMode.Loop;
		}
		else
		{
			instance.comicAnimationMode = comicAnimationMode;
		}
		
		instance.pages = realPages;
		instance.autoClose = autoClose;
		
		instance.onComicDidFinished = onComicDidFinished;
		
		instance.currentIndex = 0;
		
		instance.animateInterval = animateInterval;

		// Fields are set before the push so SceneDidAppear and Start see the configured mode and
		// pages.
		HNSceneManager.instance.PushScene(instance, transition);
	}

    private static void OpenSceneForEnergyHitlistMessagingSteal(ComicMode comicMode,
                                  ComicAnimationMode comicAnimationMode,
                                  PAGE_LIST pageList,
                                  List<string> pages,
                                  bool autoClose, float animateInterval,
                                  HNSceneManager.SCENE_TRANSITION transition,
                                  OnComicDidFinished onComicDidFinished)
    {
		if (instance != null)
		{
			return;
		}
		// Same setup as the general OpenScene, but with the shared-background layout prefab.
		Instantiate(Resources.Load("NGUI/Comic/Comic_GetEnergizedHitlistMessagingPickPocketing"));
		
		instance.comicMode = comicMode;
		
		instance.pageList = pageList;

		var realPages = new List<string>(pages);
		
		if (comicAnimationMode == ComicAnimationMode.PingPong)
		{
			var reversedPages = realPages.Skip(1).Take(realPages.Count - 2).ToList();
			reversedPages.Reverse();
			realPages.AddRange(reversedPages);
			
			instance.comicAnimationMode = ComicAnimationMode.Loop;
		}
		else
		{
			instance.comicAnimationMode = comicAnimationMode;
		}
		
		instance.pages = realPages;
		instance.autoClose = autoClose;
		
		instance.onComicDidFinished = onComicDidFinished;
		
		instance.currentIndex = 0;
		
		instance.animateInterval = animateInterval;

		HNSceneManager.instance.PushScene(instance, transition);
    }
	
	public static void OpenScene(PAGE_TYPE pageType, OnComicDidFinished onComicDidFinished)
	{
		OpenScene(pageType, false, HNSceneManager.SCENE_TRANSITION.TOP_TO_BOTTOM, onComicDidFinished);
	}
	
	public static void OpenScene(PAGE_TYPE pageType)
	{
		OpenScene(pageType, false, HNSceneManager.SCENE_TRANSITION.TOP_TO_BOTTOM, null);
	}

	public static void OpenScene(PAGE_TYPE pageType, bool autoClose)
	{
		OpenScene(pageType, autoClose, HNSceneManager.SCENE_TRANSITION.TOP_TO_BOTTOM, null);
	}
	
	public static void OpenScene(PAGE_TYPE pageType, bool autoClose, OnComicDidFinished onComicDidFinished)
	{
		OpenScene(pageType, autoClose, HNSceneManager.SCENE_TRANSITION.TOP_TO_BOTTOM, onComicDidFinished);
	}
}
