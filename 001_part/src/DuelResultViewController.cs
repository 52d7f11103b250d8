/*
 * Fills the duel result page from a data Hashtable and from the player's own state in UserContext
 * and DuelContext, then removes, hides or locks widgets according to the result and the tutorial
 * step. LoadData writes the player's own info first, then the opponent's labels, the shitlist box,
 * the item and weapon lines, and the win layout chosen by "winType". LockButtons, called at the
 * end of LoadData, applies the server's locks and the step-26 tutorial rules, then attaches UI
 * listeners. ifWin, set in LoadData, gates the tutorial steal exceptions used by
 * HideUIComponentsForBoss and HighLightStealBtn.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DuelResultViewController : HNViewController
{
	public UILabel oppNameLabel;
	public UILabel oppLevelLabel ;
	public UILabel oppRewardLabel ;
	public UILabel reasonLabel;
	public UILabel reasonDetailLabel;
	public UILabel oppItemLabel;
	public UILabel oppWeaponLabel;
	public UICheckbox shitlist;
	
	public UILabel myNameLabel;
	public UILabel myLevelLabel ;
	public UILabel myRewardLabel ;
	public UILabel myItemLabel;
	public UILabel myWeaponLabel;
    
    public UISprite oppItemIcon;
    public UISprite oppWeaponIcon;
    public UISprite oppItemBG;
    public UISprite myItemIcon;
    public UISprite myWeaponIcon;
    public UISprite myItemBG;
    public UISprite chickenBG;
	
	public CustomUIButton stealGoldBtn;
    public CustomUIButton returnSaloonBtn;
    public CustomUIButton collectRewardBtn;
    public UILabel silverRewardAmountLabel;
    public UILabel experienceRewardAmountLabel;
    public CustomUIButton storeBtn;
    public CustomUIButton sendTelegramBtn;
    private bool ifWin;

    public Transform collectRewardStarBg;
    public Transform collectRewardMoneyBag;
    
	public Transform myBg;
	public Transform opponentBg;

    /// <summary>
    /// These three arrays are parallel: index i in each refers to the same divider. LoadData can
    /// replace element 1 of the down array.
    /// </summary>
    public Transform[] devideLines;
    public Transform[] devideLineUpRefPoints;
    public Transform[] devideLineDownRefPoints;

    /// <summary>
    /// Each divider is centred between the bottom edge of its upper reference and the top edge of
    /// its lower one, using half of lossyScale.y as the half-height. For example, upper y=10 with
    /// scale 4 and lower y=0 with scale 2 gives (10-2+0+1)/2 = 4.5.
    /// </summary>
    private void RepositionDevideLines() {
        for (int i = 0; i < devideLines.Length; i++) {
            float refPointUp = devideLineUpRefPoints[i].position.y;
            float refPointUpHeight = devideLineUpRefPoints[i].lossyScale.y / 2;
            float refPointDown = devideLineDownRefPoints[i].position.y;
            float refPointDownHeight = devideLineDownRefPoints[i].lossyScale.y / 2;

            Vector3 originPos = devideLines[i].position;
            originPos.y = (refPointUp - refPointUpHeight + refPointDown + refPointDownHeight) / 2;
            devideLines[i].position = originPos;
        }
    }

	public void ShowLoseEnergyEffect()
	{
		if (stealGoldBtn == null)
		{
			return;
		}
		LoseEnergyEffectController.Show(stealGoldBtn.gameObject, new Vector3(340f, -435f, -300), null);
	}

    public override void LoadData(Hashtable data)
    {
		FillSelfInfoInResultPage();
		// The keys "oppName", "oppLevel", "reason" and "loserType" are read with ToString and no
		// null check, so they must be present. "secondaryItem", "weapon", "details" and "winType"
		// may be missing.
		HNLocalizationUtils.SetUILabelText(oppNameLabel , data["oppName"].ToString());
        HNLocalizationUtils.SetUILabelText(oppLevelLabel , data["oppLevel"].ToString());
        HNLocalizationUtils.SetUILabelText(oppRewardLabel , String.Format(HNStrings.Get(HNString.BOUNTY_FORMAT), data["oppReward"])); 
		if (reasonLabel != null ) 
		{
			HNLocalizationUtils.SetUILabelText(reasonLabel, data["reason"].ToString());
		}
		// Only a string "true" matches here; a boxed bool true compares unequal.
		SetShitlistStatus(object.Equals(data["isInShitList"], "true"));

		if (oppItemLabel != null )
		{
            if (data["secondaryItem"] != null)
            {
                HNLocalizationUtils.SetUILabelText(oppItemLabel, data["secondaryItem"].ToString());
            }
            else
            {
                HNLocalizationUtils.SetUILabelText(oppItemLabel, string.Empty);
            }
            // An empty item name destroys the icon and its background outright rather than hiding
            // them.
            if (string.IsNullOrEmpty(oppItemLabel.text))
            {
                Destroy(oppItemIcon.gameObject);
                Destroy(oppItemBG.gameObject);
            }
		}
		if (oppWeaponLabel != null)
		{
            string oppWeaponName = data["weapon"] != null ? data["weapon"].ToString() : string.Empty;
            if (string.IsNullOrEmpty(oppWeaponName))
            {
                // With no weapon in the data, the slug stored on ChallengeOpponent supplies the
                // name.
                oppWeaponName = WeaponUtils.GetWeaponDisplayNameBySlug(ChallengeOpponent.tmpOpponentWeaponName);
            }
            HNLocalizationUtils.SetUILabelText(oppWeaponLabel, oppWeaponName);
		}

        if (reasonDetailLabel != null)
        {
            if (data["details"] != null)
            {
                HNLocalizationUtils.SetUILabelText(reasonDetailLabel, data["details"].ToString());
            }
            else
            {
                HNLocalizationUtils.SetUILabelText(reasonDetailLabel, string.Empty);
            }
        }

        // The chicken background survives only when loserType is "0".
        if (chickenBG != null && data["loserType"].ToString() != "0")
        {
            Destroy(chickenBG.gameObject);
        }

        // For winType "0", the whole collect-reward group is removed. The star and money bag are
        // removed only if the button exists.
        if (data["winType"] != null && data["winType"].ToString() == "0")
        {
            ifWin = true;

            if (collectRewardBtn)
            {
                if (collectRewardBtn)
                {
                    Destroy(collectRewardBtn.gameObject);
                }

                if (collectRewardStarBg)
                {
                    Destroy(collectRewardStarBg.gameObject);
                }

                if (collectRewardMoneyBag)
                {
                    Destroy(collectRewardMoneyBag.gameObject);
                }
            }
        }
        else if (data["winType"] != null && data["winType"].ToString() == "1")
        {
            // For winType "1", the bounty is shown twice: once with "$" as silver and once
            // unprefixed as experience.
            ifWin = true;
            
            HNLocalizationUtils.SetUILabelText(silverRewardAmountLabel, "$" + data["bounty"].ToString());
            HNLocalizationUtils.SetUILabelText(experienceRewardAmountLabel, data["bounty"].ToString());

            if (returnSaloonBtn)
            {
                // Before the saloon button goes, divider 1's lower reference is switched to the
                // collect button's Background child so later repositioning does not use the
                // destroyed object.
                devideLineDownRefPoints[1] = collectRewardBtn.transform.Find("Background");
                Destroy(returnSaloonBtn.gameObject);
            }
        }

        if (storeBtn != null)
        {
            // The store button is hidden for every result.
            NGUITools.SetActive(storeBtn.gameObject, false);
        }
        // "lockedBtns" must hold an ArrayList; LockButtons calls Contains on it without a null
        // check.
        LockButtons(data["lockedBtns"] as ArrayList);
        // Only the presence of the "boss" key matters; its value is never read.
        if (data.Contains("boss"))
        {
            HideUIComponentsForBoss();
        }
    }

    public void ShowArrowPointToRewardBtn()
    {
        if (TutorialUtils.CurrentFixedStep < 26)
        {
            TutorialMask.Instance.gameObject.SetActive(true);
            TutorialMask.Instance.ShowArrow(TutorialMask.ARROW_TYPE.LEFT_UP_RIGHT_DOWN, 0.1f);
        }
    }

    protected void FillSelfInfoInResultPage()
    {
        HNLocalizationUtils.SetUILabelText(myNameLabel , UserContext.instance.me.Name.ToString());
        HNLocalizationUtils.SetUILabelText(myLevelLabel , UserContext.instance.me.Level.ToString());
        HNLocalizationUtils.SetUILabelText(myRewardLabel, String.Format(HNStrings.Get(HNString.BOUNTY_FORMAT),UserContext.instance.me.Bounty));
        if (myItemLabel != null)
        {
            // Without a secondary item the label is empty, so the icon and background are
            // destroyed just below.
            string item = DuelContext.instance.mySecondaryItem == null ? string.Empty : ItemUtilsNew.GetDuelItemNameBySlug(DuelContext.instance.mySecondaryItem.Slug);
            HNLocalizationUtils.SetUILabelText(myItemLabel, item);
            if (string.IsNullOrEmpty(myItemLabel.text))
            {
                Destroy(myItemIcon.gameObject);
                Destroy(myItemBG.gameObject);
            }
        }
        
        if (myWeaponLabel != null)
        {
            string myWeaponName = string.Empty;
            if (DuelContext.instance != null && DuelContext.instance.myData != null)
            {
                myWeaponName = WeaponUtils.GetWeaponDisplayNameBySlug(DuelContext.instance.myData.Weapon.Slug);
            }
            else
            {
                // With no duel data, the default slug "rusty-revolver" supplies the weapon name.
                myWeaponName = WeaponUtils.GetWeaponDisplayNameBySlug("rusty-revolver");
            }
            HNLocalizationUtils.SetUILabelText(myWeaponLabel, myWeaponName.ToString());
            if (string.IsNullOrEmpty(myWeaponLabel.text))
            {
                Destroy(myWeaponIcon.gameObject);
            }
        }
    }   

	public void SetShitlistStatus(bool inChecked)
	{
		shitlist.isChecked = inChecked ;
	}

	void LockButtons(ArrayList btnNames){
		// Names must match exactly, for example "StealGoldBtn" or "Shitlist".
		if(btnNames.Contains("StealGoldBtn")){
			LockButton(stealGoldBtn);
		}

		if(btnNames.Contains("Shitlist")){
			LockButton(shitlist);
		}

		if(btnNames.Contains("SendTelegramBtn")){
			LockButton(sendTelegramBtn);
		}

        // Worked cases: at step 25, telegram, shitlist and steal are all hidden. At step 26,
        // telegram and shitlist are hidden and steal is unlocked even if the server locked it.
        // From step 27 on, only the server's locks apply.
        if (TutorialUtils.CurrentFixedStep <= 26)
        {
            sendTelegramBtn.gameObject.SetActive(false);
            shitlist.gameObject.SetActive(false);

            if (TutorialUtils.CurrentFixedStep == 26)
            {
                UnlockButton(stealGoldBtn);
            }
        }

        if (TutorialUtils.CurrentFixedStep < 26)
        {
            stealGoldBtn.gameObject.SetActive(false);
        }
 
		AddUIEventListeners();
	}

    public void ShowTutorialMaskByComicName(string comicName)
    {
        switch (comicName)
        {
            case "shitlist":
                // A missing widget is passed as null. Comic names outside the three cases do
                // nothing.
                TutorialMask.Instance.Show(this.shitlist ? this.shitlist.gameObject : null, HNSceneManager.instance.nguiSceneCamera, true); 
                break;
            case "steal":
                TutorialMask.Instance.Show(this.stealGoldBtn ? this.stealGoldBtn.gameObject : null, HNSceneManager.instance.nguiSceneCamera, true); 
                break;
            case "telegraph":
                TutorialMask.Instance.Show(this.sendTelegramBtn ? this.sendTelegramBtn.gameObject : null, HNSceneManager.instance.nguiSceneCamera, true); 
                break;
            default:
                break;
        }
    }
	protected override void AddUIEventListenerForCollider (BoxCollider collider)
	{
		// Assignment replaces any handlers already on this collider's listener instead of adding
		// to them.
		UIEventListener.Get(collider.gameObject).onClick = this.OnClickWithObject;
		UIEventListener.Get(collider.gameObject).onPress = this.OnPressEvent;
	}

    private void HideUIComponents(List<MonoBehaviour> uiComponents)
    {
        uiComponents.ForEach(ui =>{
            ui.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Boss results hide steal, telegram and shitlist. The exception is tutorial step 26 after a
    /// win, where steal stays visible and unlocked. This relies on LoadData setting ifWin before it
    /// calls this method.
    /// </summary>
    private void HideUIComponentsForBoss()
    {
        List<MonoBehaviour> list = new List<MonoBehaviour>();
        if (stealGoldBtn != null)
        {
            list.Add(stealGoldBtn);
        }
        if (sendTelegramBtn != null)
        {
            list.Add(sendTelegramBtn);
        }
        if (shitlist != null)
        {
            list.Add(shitlist);
        }

        if (TutorialUtils.CurrentFixedStep == 26 && ifWin)
        {
            list.Remove(stealGoldBtn);
            UnlockButton(stealGoldBtn);
        }

        HideUIComponents(list);
    }

    public void HighLightStealBtn()
    {
        // This uses the same step-26-and-won condition as the boss exception, so the highlighted
        // steal button is also visible.
        if (TutorialUtils.CurrentFixedStep == 26 && ifWin)
        {
            ShowTutorialMaskByComicName("steal");
            TutorialMask.Instance.ShowHead(HNStrings.Get(HNString.TUTORIAL_STEAL_GOLD_HINT));
            TutorialMask.Instance.ShowArrow(TutorialMask.ARROW_TYPE.RIGHT, 0.1f);
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.BATTLE_YOU_WIN,
                LogSystem.TUTORIAL_SUBSTAGE.POPUP_STEAL_MONEY_GOLD_01, LogSystem.TUTORIAL_ACTION.NEXT);
        }
    }
}
