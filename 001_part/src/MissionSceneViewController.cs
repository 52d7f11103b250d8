/*
 * Shows the mission result panel from the Hashtable that MissionScene builds. Awake resolves every
 * widget by its hierarchy path before base.Awake runs. LoadData then reads the Info, Collect and
 * Continue keys. With them it sets the title label, chooses which reward groups appear on the
 * collect button, and toggles the continue button and the tutorial arrow.
 */
using UnityEngine;
using System.Collections;

public class MissionSceneViewController : HNViewController {
  //Constants
  protected const float LeftRewardPos = -215;
  protected const float MidRewardPos = -95;
  protected const float RightRewardPos = 0;
	
  //cache references
  protected UILabel infoLabel;

  protected CustomUIButton collectRewardButton ;
  protected Transform expGroup ;
  protected UISprite expIcon ;
  protected UILabel expLabel ;
  protected Transform silverGroup ;
  protected UISprite silverIcon ;
  protected UILabel silverLabel ;
  protected UILabel expLabelWithSilver;
  protected Transform wampumGroup ;
  protected UISprite wampumIcon ;
  protected UILabel wampumLabel ;
  protected Transform animatedArrow;
  protected CustomUIButton continueButton;
  protected UISprite missionBoardSprite;
  protected NGUIUtilScalableUIRoot scalableUIRoot;

  /************************************************************************/
  /* HNViewControler methods                                              */
  /************************************************************************/
  public override void Awake() {
    InitializeWidgetVariables();

    base.Awake();
  }

  public override void LoadData(Hashtable data) {
    // A null table leaves every widget as it was.
    if (data == null) {
      return;
    }

    LoadDataForInfo(data);
    LoadDataForCollectButton(data);
    LoadDataForContinueButton(data);
  }
  
  
  /************************************************************************/
  /* private methods                                                      */
  /************************************************************************/
  private void InitializeWidgetVariables() {
    Transform root = transform;

    // Each path must exist in the prefab; a missing node makes Find return null and GetComponent
    // throw.
    infoLabel = root.Find("Panel/Anchor-TopLeft/Title/InfoLabel").GetComponent<UILabel>();

    missionBoardSprite = root.Find("Panel/Anchor-Center/Sprite - MissionWoodboard").GetComponent<UISprite>();
    scalableUIRoot = root.GetComponent<NGUIUtilScalableUIRoot>();

    string prefix = "Panel/Anchor-Bottom/CollectRewardBtn";

    collectRewardButton = root.Find(prefix).GetComponent<CustomUIButton> ();
    continueButton = root.Find("Panel/Anchor-Bottom/ContinueBtn").GetComponent<CustomUIButton> ();
    
    string prefixArrow = "Panel/Anchor-Bottom/AnimatedArrow";
    animatedArrow = root.transform.Find (prefixArrow);



    string prefix1 = prefix + "/ExperienceGroup" ;
    expGroup = root.Find (prefix1);
    expIcon = root.Find (prefix1 + "/DuelResultWin_E").GetComponent<UISprite> ();
    expLabel = root.Find (prefix1 + "/ExperienceRewardAmountLabel").GetComponent<UILabel> ();
    
    string prefix2 = prefix + "/GameObject - MoneyXP";
    silverGroup = root.Find (prefix2);
    silverIcon = root.Find (prefix2 + "/Money-Icon").GetComponent<UISprite> ();
    silverLabel = root.Find (prefix2 + "/Money-Label").GetComponent<UILabel> ();
    expLabelWithSilver = root.Find (prefix2 + "/Xp-Label").GetComponent<UILabel>();

    string prefix3 = prefix + "/GameObject - Diamond";
    wampumGroup = root.Find (prefix3);
    wampumIcon = root.Find (prefix3 + "/Sprite - DiamondIcon").GetComponent<UISprite> ();
    wampumLabel = root.Find (prefix3 + "/Label - Num").GetComponent<UILabel> ();
	}

  private void LoadDataForInfo(Hashtable data) {
    if (data.ContainsKey("Info")) {
      HNDebug.Log("LoadDataForInfo");
      HNLocalizationUtils.SetUILabelText(infoLabel, data["Info"] as string);
      RepositionInfoLabel();
    } else {
      // Without Info the label is emptied rather than keeping the previous text.
      HNLocalizationUtils.SetUILabelText(infoLabel, string.Empty);
    }
  }

  void RepositionInfoLabel() {
  }

  private void LoadDataForCollectButton(Hashtable data) {
    // No Collect key hides the button. A Collect value that is not a Hashtable shows the button
    // but leaves its groups untouched.
    if (data.ContainsKey("Collect") == false) {
      NGUITools.SetActive(collectRewardButton.gameObject, false);
      return;
    }
    NGUITools.SetActive(collectRewardButton.gameObject, true);
    Hashtable collectData = data["Collect"] as Hashtable;
    if (collectData == null) {
      return;
    }

    LoadDataForExpAndSilver(collectData);
    LoadDataForWampum(collectData);
  }

  private void LoadDataForContinueButton(Hashtable data) {
    if (data.ContainsKey("Continue")) {
      // The arrow follows Continue only while the tutorial step is below 27; afterwards it stays
      // hidden.
      if (TutorialUtils.CurrentFixedStep < 27) {
        NGUITools.SetActive(animatedArrow.gameObject, System.Convert.ToBoolean(data["Continue"]));
      } else {
        NGUITools.SetActive(animatedArrow.gameObject, false);
      }
      NGUITools.SetActive(continueButton.gameObject, System.Convert.ToBoolean(data["Continue"]));
    }
  }
	
  /// <summary>
  /// With Silver, experience appears inside the silver group and the standalone experience group is
  /// hidden. The Exp call must come first: when Exp is missing it deactivates silverGroup, and the
  /// Silver call turns it back on.
  /// </summary>
  private void LoadDataForExpAndSilver(Hashtable collectData) {
    if (collectData.ContainsKey("Silver")) {
      LoadDataForRewardToCollect(collectData, "Exp", silverGroup, expLabelWithSilver);
      LoadDataForRewardToCollect(collectData, "Silver", silverGroup, silverLabel);

      NGUITools.SetActive(expGroup.gameObject, false);
    }
    else if (collectData.ContainsKey("Exp")) {
      LoadDataForRewardToCollect(collectData, "Exp", expGroup, expLabel);

      NGUITools.SetActive(silverGroup.gameObject, false);
    }
    else {
      NGUITools.SetActive(silverGroup.gameObject, false);
      NGUITools.SetActive(expGroup.gameObject, false);
    }
  }

  private void LoadDataForWampum(Hashtable collectData) {
    // Wampum has its own group, shown or hidden independently of experience and silver.
    LoadDataForRewardToCollect(collectData, "Wampum", wampumGroup, wampumLabel);
  }

  /// <summary>
  /// A present key activates the group and writes the value's ToString; a missing key hides the
  /// group.
  /// </summary>
  private void LoadDataForRewardToCollect(Hashtable collectData, string key, Transform root, UILabel label) {

    if (collectData.ContainsKey(key)) {
      NGUITools.SetActive(root.gameObject, true);
      HNLocalizationUtils.SetUILabelText(label, collectData [key].ToString ());
    } else {
      NGUITools.SetActive(root.gameObject, false);
    }
  }

  private void LayoutCollectButton() {
	if (expGroup.gameObject.activeSelf) {
      if (silverGroup.gameObject.activeSelf) {
        return;
      }
      else if (wampumGroup.gameObject.activeSelf) {
        return;
	  }
      else {
        return;
	  }
	}
	else {
      if (wampumGroup.gameObject.activeSelf) {
        return;
      }
	}
    throw new UnityException("Should never reach here: silver? " + silverGroup.gameObject.activeSelf +
                             ", exp? " + expGroup.gameObject.activeSelf +
                             ", wampum? " + wampumGroup.gameObject.activeSelf);
  }
}
