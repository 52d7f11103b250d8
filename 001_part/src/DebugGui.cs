/*
 * Debug start screen. Start shows either the offline panel or the player, benchmark and misc
 * panels, depending on Settings.needConnectToServer. OnStart makes the panels write their choices
 * into Settings, then a coroutine waits for the player panel to finish. It then turns the debug UI
 * off and loads LoadingScene.
 */
using System.Collections;
using UnityEngine;

public class DebugGui : HNNGUIScene
{
    public DebugGuiPopup debugGuiPopup;
    public DebugGuiPlayer debugGuiPlayer;
    public DebugGuiBenchmark debugGuiBenchmark;
    public DebugGuiMisc debugGuiMisc;
    public UIButton debugGuiBottomButton;
    public DebugGuiNoConnection debugGuiNoConnection;

    public override void Awake()
    {
        // Awake here only installs this hook and does not call base.Awake.
        ThreadSchedulerHook.Install();
    }
    public void Start()
    {
        viewController = gameObject.GetComponentInChildren<DebugGuiMainViewController>();
        if (!Settings.needConnectToServer)
        {
            NGUITools.SetActive(debugGuiNoConnection.gameObject,true);
            NGUITools.SetActive(debugGuiPlayer.gameObject,false);
            NGUITools.SetActive(debugGuiBenchmark.gameObject,false);
            NGUITools.SetActive(debugGuiMisc.gameObject, false);
            NGUITools.SetActive(debugGuiBottomButton.gameObject, false);
            NGUITools.SetActive(debugGuiMisc.gameObject, false);
            Enable = debugGuiNoConnection.Enable = true;
        }
        else
        {
            Enable = debugGuiBenchmark.Enable = debugGuiPopup.Enable = debugGuiPlayer.Enable = debugGuiMisc.Enable = true;
            // The panels reach the shared popup through this back-reference, so it is set before
            // any panel can open one.
            debugGuiBenchmark.debugGui = debugGuiMisc.debugGui = debugGuiPlayer.debugGui = this;
            debugGuiPlayer.InitConnection();
            debugGuiPlayer.UpdateView();
            debugGuiBenchmark.UpdateView();
            debugGuiMisc.UpdateView();
        }
    }

    /// <summary>
    /// Each panel's FinalizeDebug must run before the coroutine, because the loaded scene reads the
    /// Settings they write.
    /// </summary>
    public void OnStart()
    {
        if (Settings.needConnectToServer)
        {
            debugGuiMisc.FinalizeDebug();
            debugGuiPlayer.FinalizeDebug();
            debugGuiBenchmark.FinalizeDebug();
        }
		else
		{
            debugGuiNoConnection.FinalizeDebug();
		}
        StartCoroutine(WaitForFinalization());
    }

    private IEnumerator WaitForFinalization()
    {
        HNDebug.Log("[Debug] Wait for finalization");
        const int timeoutLimit = 10;
        float timeout = Time.time;
        // Checks once per second and gives up after 10 seconds. If it starts at Time.time 5, it
        // stops by 15 even when the player never reports finalized.
        while (!(debugGuiPlayer.IsFinalized() || (Time.time - timeout) >= timeoutLimit))
        {
            HNDebug.Log("[Debug] Wait 1 second");
            yield return new WaitForSeconds(1);
        }
        Settings.debugGui = false;
        Enable = debugGuiPopup.Enable = debugGuiPlayer.Enable = debugGuiMisc.Enable = debugGuiBenchmark.Enable = false;
        Application.LoadLevel("LoadingScene");
    }
}
