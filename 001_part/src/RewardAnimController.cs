/*
 * Plays the HUD's "collect reward" animation: money, wampum and the bounty collected toward the
 * next level count up from what the HUD showed to the player's new values while their icons play,
 * the bounty gained pops up as "+N", and on a level-up the level tape sticks and the new level
 * shows. isFinished turns true at the end.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Init has to run first: it stores the HUD's labels, bar, icons, popups and tape that Play then
/// drives. Play is a coroutine, so the caller starts it with StartCoroutine and can poll
/// isFinished. Each frame for 1.5 seconds it lerps the three values with Step and writes them
/// through ShowValues. It then snaps them to their targets and checks for a level-up. Labels and
/// the bar are used without null checks; icons, popups and the tape are checked.
/// </summary>
public class RewardAnimController : MonoBehaviour
{
	public delegate void OnAnimFinished();

	private const float COUNT_TIME = 1.5f;

	private UILabel moneyLabel;
	private UILabel collectedRewardLabel;
	private UILabel wampumLabel;
	private UILabel levelLabel;
	private UIFilledSprite collectedRewardBar;
	private Animation moneyIcon;
	private Animation bountyIcon;
	private Animation wampumIcon;
	private int levelBounty;
	private GUIAddNumPopup fameEffect;
	private GUIAddNumPopup levelEffect;
	private GUITape levelTape;

	public bool isFinished { get; private set; }

	public void Init(UILabel moneyLabel, UILabel collectedRewardLabel, UILabel wampumLabel, UILabel levelLabel, UIFilledSprite collectedRewardBar,
	                 Animation moneyIcon, Animation bountyIcon, Animation wampumIcon, int levelBounty,
	                 GUIAddNumPopup fameEffect, GUIAddNumPopup levelEffect, GUITape levelTape)
	{
		this.moneyLabel = moneyLabel;
		this.collectedRewardLabel = collectedRewardLabel;
		this.wampumLabel = wampumLabel;
		this.levelLabel = levelLabel;
		this.collectedRewardBar = collectedRewardBar;
		this.moneyIcon = moneyIcon;
		this.bountyIcon = bountyIcon;
		this.wampumIcon = wampumIcon;
		this.levelBounty = levelBounty;
		this.fameEffect = fameEffect;
		this.levelEffect = levelEffect;
		this.levelTape = levelTape;
	}

	public IEnumerator Play(int fromCollected, int toCollected, int fromMoney, int toMoney, int fromWampum, int toWampum, int bountyGained)
	{
		isFinished = false;
		// Only icons whose value actually changes play, and the bounty popup appears only for a
		// positive gain.
		PlayIcon(moneyIcon, fromMoney != toMoney);
		PlayIcon(bountyIcon, fromCollected != toCollected);
		PlayIcon(wampumIcon, fromWampum != toWampum);
		if (bountyGained > 0 && fameEffect != null)
		{
			fameEffect.AddNumPop(bountyGained);
		}

		for (float t = 0f; t < COUNT_TIME; t += Time.deltaTime)
		{
			float k = t / COUNT_TIME;
			ShowValues(Step(fromCollected, toCollected, k), Step(fromMoney, toMoney, k), Step(fromWampum, toWampum, k));
			yield return null;
		}
		// The loop stops before t reaches COUNT_TIME, so without this the labels could end a frame
		// short of the final values.
		ShowValues(toCollected, toMoney, toWampum);

		int newLevel = UserContext.instance.levelUpTo;
		int oldLevel;
		// The old level is read from the text levelLabel shows. If that text is not a number, or
		// levelUpTo is 0 or not higher, nothing happens. E.g. label "4" and levelUpTo 6: the tape
		// sticks, "+2" pops up, and the label becomes "6".
		if (newLevel > 0 && int.TryParse(levelLabel.text, out oldLevel) && newLevel > oldLevel)
		{
			if (levelTape != null)
			{
				levelTape.StickTape();
			}
			if (levelEffect != null)
			{
				levelEffect.AddNumPop(newLevel - oldLevel);
			}
			HNLocalizationUtils.SetUILabelText(levelLabel, newLevel.ToString());
		}
		isFinished = true;
	}

	private static int Step(int from, int to, float k)
	{
		// E.g. from 100 to 200 at k = 0.25 gives 125.
		return Mathf.RoundToInt(Mathf.Lerp(from, to, k));
	}

	private static void PlayIcon(Animation icon, bool changed)
	{
		if (changed && icon != null)
		{
			icon.Play();
		}
	}

	private void ShowValues(int collected, int money, int wampum)
	{
		HNLocalizationUtils.SetUILabelText(moneyLabel, Misc.NumberToMoneyFormat(money));
		HNLocalizationUtils.SetUILabelText(wampumLabel, Misc.NumberToMoneyFormat(wampum));
		HNLocalizationUtils.SetUILabelText(collectedRewardLabel, string.Format(HNStrings.Get(HNString.MY_DETAIL_TAB_EXP), collected, levelBounty));
		// E.g. collected 30 of levelBounty 120 fills a quarter. A levelBounty of 0 or less shows a
		// full bar instead of dividing by zero.
		collectedRewardBar.fillAmount = levelBounty > 0 ? Mathf.Clamp01(collected * 1.0f / levelBounty) : 1f;
	}
}
