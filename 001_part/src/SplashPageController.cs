/*
 * Runs the splash screen: shows the version passed to LoadData, changes the progress text, and
 * reveals loading bullets one per frame until currentBulletIndex reaches targetBulletIndex. Each
 * loading step owns LoadingProgressBar.GetStepLength(step) bullets; activeBulletsCount keeps how
 * many of them a step has earned so far, and their sum sets targetBulletIndex.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class SplashPageController : HNViewController
{
	public GameObject titleGo;
	public GameObject beltGo;
	public UISprite[] bullets;
	public UILabel progressText;
	public UILabel versionText;
	private int currentBulletIndex = -1;
	private int targetBulletIndex = -1;
	private Hashtable activeBulletsCount = new Hashtable();

	public static float TITLE_LOCAL_POS_Y = 365f;
	public static float BELT_LOCAL_POS_Y = -405f;
	public static float LOCAL_POS_Y_MAX_OFFSET = 40f;

	public void Start()
	{
		// All bullets start hidden, and the -1 indexes mean none has been shown yet.
		EnableAllBullets(false);
		HNLocalizationUtils.SetUILabelText(progressText, HNStrings.Get(HNString.SPLASH_LOADING));
	}

	public override void LoadData(Hashtable data)
	{
		if (data.Contains("version"))
		{
			HNLocalizationUtils.SetUILabelText(versionText, data["version"].ToString());
		}
	}

	public void Update()
	{
		if (targetBulletIndex > currentBulletIndex)
		{
			// At most one bullet is switched on per frame, so a jump in targetBulletIndex plays
			// out as a short sequence.
			currentBulletIndex++;
			NGUITools.SetActiveSelf(bullets[currentBulletIndex].gameObject, true);
		}
	}

	// Shows or hides every bullet at once; shown, the reveal counts as finished.
	public void EnableAllBullets(bool enable)
	{
		foreach (UISprite bullet in bullets)
		{
			NGUITools.SetActiveSelf(bullet.gameObject, enable);
		}
		currentBulletIndex = targetBulletIndex = enable ? bullets.Length - 1 : -1;
	}

	// Gives the step the given share (0 to 1) of its bullets; Update then reveals any new ones.
	public void EnableBulletsForStep(LoadingProgressBar.STEPS step, float progress)
	{
		activeBulletsCount[step] = (int)(LoadingProgressBar.GetStepLength(step) * Mathf.Clamp01(progress));

		int count = 0;
		foreach (int stepCount in activeBulletsCount.Values)
		{
			count += stepCount;
		}
		targetBulletIndex = Mathf.Min(count, bullets.Length) - 1;
	}

	public float TimeLeft()
	{
		// Estimates the time needed to reveal every bullet at one per frame. For example,
		// 0.02-second frames and 5 bullets give 0.1 seconds.
		return Time.deltaTime * bullets.Length;
	}

	public void SetUpdatingContentText()
	{
		HNLocalizationUtils.SetUILabelText(progressText, HNStrings.Get(HNString.SPLASH_UPDATING_CONTENT));
	}
}
