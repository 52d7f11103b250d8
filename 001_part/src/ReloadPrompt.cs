/*
 * Opens the reload prompt, keeping a single instance, and wraps its view controller. Show calls
 * are ignored while the behaviour is not running, but hide calls always go through, so Stop can
 * clear everything.
 */
using UnityEngine;

public class ReloadPrompt : HNBaseBehaviour
{
    public static GameObject go;
    public ReloadPromptController viewController;

    public void Awake()
    {
        // The view-controller component on the same object must be a ReloadPromptController, or
        // this cast throws.
        this.viewController = (ReloadPromptController)base.gameObject.GetComponent<HNViewController>();
    }

    public override void Stop()
    {
        this.HidePrompt();
        this.HideInstruction();
        base.Stop();
    }

    public void HideInstruction()
    {
        this.viewController.HideInstruction();
    }

    public void ShowInstruction()
    {
        if (!base.Running)
        {
            return;
        }
        this.viewController.ShowInstruction();
    }

    public void ShowPrompt()
    {
        if (!base.Running)
        {
            return;
        }
        this.viewController.ShowPrompt();
    }

    public void HidePrompt()
    {
        this.viewController.HidePrompt();
    }

    public bool isShowingPrompt
    {
        get
        {
            // leftMsg is switched on and off together with the rest of the prompt, so its enabled
            // flag stands in for the whole prompt.
            return this.viewController.leftMsg.enabled;
        }
    }

    public static ReloadPrompt Open()
    {
        // The static field holds the last instance, and it is destroyed before the new one is
        // loaded.
        if (go != null)
        {
            Destroy(go);
        }
        go = Instantiate(Resources.Load("NGUI/DuelScene/ReloadPrompt")) as GameObject;
        return go.GetComponent<ReloadPrompt>();
    }
}
