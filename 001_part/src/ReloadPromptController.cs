/*
 * Shows and hides the parts of the reload prompt UI: the tap message, the instruction, the "tap
 * here" and "raise device" hints and the bullet counter. Awake hides all of them, so a new prompt
 * starts empty and each part appears only when its Show method is called. The controller keeps no
 * state of its own; visibility lives in the enabled or active flags of the NGUI widgets.
 */
using UnityEngine;

public class ReloadPromptController : HNViewController
{
    public UILabel leftMsg;
    public UILabel rightMsg;
    public UISprite animObj;
    public UISprite howToReloadMsg;
    public GameObject tapHereMsg;
    public GameObject raiseDeviceMsg;
    public UILabel bulletCountMsg;
    public UISprite bulletCountBg;

    public override void Awake()
    {
        this.HidePrompt();
        this.HideInstruction();
        this.HideTapHere();
        this.HideRaiseDevice();
        this.HideBulletCount();
    }

    public void HideInstruction()
    {
        howToReloadMsg.enabled = false;
    }

    public void ShowInstruction()
    {
        howToReloadMsg.enabled = true;
    }

    public void ShowPrompt()
    {
        // Resets the sprite animation so it plays from its first frame each time the prompt
        // appears.
        animObj.GetComponent<UISpriteAnimation>().Reset();

        leftMsg.enabled = true;
        rightMsg.enabled = true;
        animObj.enabled =true;

        // The sprites' parent object is switched too, so hiding or showing the group works even
        // though the sprites are also switched one by one.
        animObj.transform.parent.gameObject.SetActive(true);
    }

    public void HidePrompt()
    {
        leftMsg.enabled = false;
        rightMsg.enabled = false;
        animObj.enabled = false;

        animObj.transform.parent.gameObject.SetActive(false);
    }

    public void ShowTapHere()
    {
        HNDebug.Log("SNT: Show Tap here");

        tapHereMsg.SetActive(true);

        // Pulses the hint between its current scale and 1.2× in a ping-pong loop, 0.7 s each way.
        iTween.ScaleTo(tapHereMsg, iTween.Hash(
            "scale", 1.2f * Vector3.one,
            "looptype", iTween.LoopType.pingPong,
            "time", 0.7f,
            "easetype", iTween.EaseType.easeInOutSine
        ));
    }

    public void HideTapHere()
    {
        HNDebug.Log("SNT: Hide Tap here");
        tapHereMsg.SetActive(false);
    }

    public void ShowRaiseDevice()
    {
        HNDebug.Log("SNT: Show Raise device");

        raiseDeviceMsg.SetActive(true);
    }

    public void HideRaiseDevice()
    {
        HNDebug.Log("SNT: Hide Raise device");
        raiseDeviceMsg.SetActive(false);
    }

    public void ShowBulletCount(int count, int maxcount)
    {
        HNDebug.Log("SNT: Show Bullet Count " + count);
        
        // For example, 3 of 6 reads "3/6". The float cast gives 0.5, so the background sits
        // halfway between red (empty) and green (full); integer division would always give red
        // below full.
        bulletCountMsg.text = count + "/" + maxcount;
        bulletCountMsg.transform.parent.gameObject.SetActive(true);
        bulletCountBg.color = Color.Lerp(Color.Lerp(Color.red, Color.green,count/(float)maxcount), Color.white, 0.0f);
    }

    public void HideBulletCount()
    {
        HNDebug.Log("SNT: Hide Bullet Count");
        bulletCountMsg.transform.parent.gameObject.SetActive(false);
    }
}
