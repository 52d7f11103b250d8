/*
 * Handles the name-entry HUD of sign-up. OnConfirm checks the typed name and hands it to
 * SignUp3DScene.instance; the other two methods forward to SignUp2DViewController.
 */
using UnityEngine;

/// <summary>
/// SignUp2D scene is for showing the tutorial word and accept the input name from player
/// </summary>
public class SignUp2DScene : HNNGUIiHud
{
    /// <summary>
    /// Blocks repeat confirms. Once a name is sent, it stays true until SignUp3DScene's response
    /// handler clears it after a failed name change.
    /// </summary>
    [HideInInspector]
    public bool confirming = false;

    /// <summary>
    /// player press the confirm button
    /// </summary>
    /// <param name="nameString"></param>
    public void OnConfirm(string nameString)
    {
        if (confirming) return;
        confirming = true;

        HNDebug.Log("SignUp2DScene.OnConfirm >> name : " + nameString);

        // An empty name shows an alert and clears the flag at once, so the player can try again.
        if (string.IsNullOrEmpty(nameString))
        {
            AlertDialogModule.Alert(
                string.Empty
                , HNStrings.Get(HNString.PLS_TYPE_YOUR_NAME)
                , HNStrings.Get(HNString.OK));

            confirming = false;
            return;
        }

        LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE._12_CONFIRM_GENDER,  
            LogSystem.TUTORIAL_SUBSTAGE._46_TYPE_NICK, LogSystem.TUTORIAL_ACTION.TOUCH, LogSystem.TUTORIAL_CLICK_TYPE.BTN_SEND);

        // This needs a character already picked in SignUp3DScene, because the message takes its
        // gender from it.
        SignUp3DScene.instance.SendSSOChangeNameMessage(nameString);
    }

    public void ForceKeyboardToShow()
    {
        HNDebug.Log("[SignUp2DScene ForceKeyboardToShow]");

        LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE._12_CONFIRM_GENDER,
            LogSystem.TUTORIAL_SUBSTAGE._46_TYPE_NICK, LogSystem.TUTORIAL_ACTION.TOUCH, LogSystem.TUTORIAL_CLICK_TYPE.NICK_NAME_BY_INSTRUCTION);

        (viewController as SignUp2DViewController).ForceKeyboardToShow();
    }

    public void SwitchParts(bool direction, float duration)
    {
        (this.viewController as SignUp2DViewController).SwitchParts(direction, duration);
    }
}
