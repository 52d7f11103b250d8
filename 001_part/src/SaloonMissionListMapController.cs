/*
 * Drives the saloon mission board view. Awake finds the rank labels, the star grid and each active
 * slot's name and progress labels. LoadData fills the rank title, level and stars, and
 * RefreshMissionOutline writes each slot's boss and progress text. A slot whose mission is
 * UNAVAILABLE shows a waiting title and a countdown, which UpdateTimer refreshes every second
 * until none remain. While the mission manager holds old mission data, the text comes from the old
 * missions, and PlayUpdateEffectss later animates the change to the current ones slot by slot.
 */
using System;
using System.Collections;
using UnityEngine;

public class SaloonMissionListMapController : HNViewController
{
    /// <summary>
    /// Invoke and CancelInvoke look this string up, so it must match the UpdateTimer method name.
    /// </summary>
    protected static readonly string UPDATE_TIMER_FUNCTION = "UpdateTimer";

    public GameObject[] missionSlotGo = new GameObject[SaloonMissionListMap.MISSION_SLOT_NUM];

    public GameObject tutorialMaskGo;

    protected UILabel cowhand;
    protected UILabel number;
    protected UIGrid starIconGrid;

    protected UILabel[] bossNameLabels = new UILabel[SaloonMissionListMap.MISSION_SLOT_NUM];
    protected UILabel[] progressLabels = new UILabel[SaloonMissionListMap.MISSION_SLOT_NUM];
    protected bool[] isWaitingNewMission = new bool[SaloonMissionListMap.MISSION_SLOT_NUM];
    /// <summary>
    /// Holds the server activation time for each waiting slot, indexed by slot minus one, and
    /// ServerTimeToLocalDelta turns it into a countdown.
    /// </summary>
    private double[] activateTimes = new double[SaloonMissionListMap.MISSION_SLOT_NUM];
    /// <summary>
    /// Makes the update animation play only once per controller, even if RefreshMissionOutline runs
    /// again.
    /// </summary>
    private bool UpdateEffectsPlayed = false;
    
    public override
    void Awake()
    {
        base.Awake();

        cowhand = transform.Find("Label - DaCapone").GetComponent<UILabel>();
        number = transform.Find("Label - Rank").GetComponent<UILabel>();
        starIconGrid = transform.Find("StarIconGrid").GetComponent<UIGrid>();

        // Only the first MISSION_ACTIVE_NUM slots get labels, although the arrays are sized by
        // MISSION_SLOT_NUM.
        for (int i = 0; i < SaloonMissionListMap.MISSION_ACTIVE_NUM; i++)
        {
            bossNameLabels[i] = missionSlotGo[i].transform.Find("Label - Name").GetComponent<UILabel>();
            progressLabels[i] = missionSlotGo[i].transform.Find("Slider/Label - Text").GetComponent<UILabel>();
            isWaitingNewMission[i] = false;
        }
    }


    public
    override void LoadData(Hashtable data)
    {
        RefreshRankInfo(data);
    }

    public void ShowTutorialMask(bool isShow)
    {
        tutorialMaskGo.SetActive(isShow);
    }

    public
    void RefreshMissionOutline(int nMissionSlot)
    {
        // Slot numbers start at 1, so MISSION_ACTIVE_NUM itself passes. The argument only gates
        // the call, because the loop below refreshes every active slot.
        if (nMissionSlot > SaloonMissionListMap.MISSION_ACTIVE_NUM)
        {
            HNDebug.LogWarning("SaloonMissionListMapController.RefreshMissionOutline() Invalid missionSlot: " + nMissionSlot);
            return;
        }

        string boss = "unknown boss";
        string progress = "unknown progress";

        Mission mission = null;
        bool isWaiting = false;

        // Set Text
        for (int i = 1; i <= SaloonMissionListMap.MISSION_ACTIVE_NUM; i++)
        {
            // The flag is reset first, so a slot whose mission is now null stops counting down.
            isWaitingNewMission[i - 1] = false;
            
            // While old data exists the board shows the missions from before the update, and
            // PlayUpdateEffectss swaps in the current ones after its animation.
            if (UserContext.instance.missionManager.hasOldMissionData) 
            {
                mission = UserContext.instance.missionManager.GetOldMissionBySlot(i);
            } else
            {
                mission = UserContext.instance.missionManager.GetMissionBySlot(i);
            }
            
            if (mission == null)
                continue;
            if (mission.MissionState == MissionState.UNAVAILABLE)
            {
                activateTimes[i-1] = Convert.ToDouble(mission.MissionActivateCountTime);
                isWaitingNewMission[i-1] = true;
                isWaiting = true;
            }

            boss = mission.BossName;
            progress = mission.MissionStepProgressDesc;

            if (!isWaitingNewMission[i-1]) {
                HNLocalizationUtils.SetUILabelText(bossNameLabels[i - 1], boss);

                // Slot 1 always shows progress. Later slots show it only from tutorial step 25, or
                // from step 24 when the current level is SaloonScene.
                if ( (TutorialUtils.CurrentFixedStep > 24) ||
                     (i == 1) ||
                     (TutorialUtils.CurrentFixedStep > 23 && AppController.instance.currentLevel == "SaloonScene")
                    ){
                    HNLocalizationUtils.SetUILabelText(progressLabels[i - 1], formatProgress(progress));
                } else {
                    HNLocalizationUtils.SetUILabelText(progressLabels[i - 1], string.Empty);
                }
            } else {
                HNLocalizationUtils.SetUILabelText(bossNameLabels[i-1], HNStrings.Get(HNString.MISSION_WAITING));
                TimeSpan deltaTime = ServerTimeToLocalDelta(activateTimes[i-1]);
                HNLocalizationUtils.SetUILabelText(progressLabels[i-1], FormatDeltaTime(deltaTime)); 

            }
        }
        if ( isWaiting )
        {
            // Cancelling first keeps repeated refreshes from stacking several one-second timers.
            CancelInvoke(UPDATE_TIMER_FUNCTION);
            InvokeRepeating(UPDATE_TIMER_FUNCTION, 1f, 1f);
        }

        if (UserContext.instance.missionManager.hasOldMissionData)
        {
            StartCoroutine(PlayUpdateEffectss());
        }
    }

    /// <summary>
    /// Converts the activation time to UTC, passes it through the socket's local-time conversion
    /// and subtracts UtcNow. A positive result is the time still to wait.
    /// </summary>
    private TimeSpan ServerTimeToLocalDelta(double serverActivationTime)
    {
        DateTime serverTime = serverActivationTime.EpochToUniversalTime();
        DateTime localTime = SocketsManager.instance.curSocket.ConvertToLocalTime(serverTime); 
        return localTime - DateTime.UtcNow;
    }

    protected string FormatDeltaTime(TimeSpan deltaTime) {
        // Hours are totalled, not wrapped at a day, so 1 day 2 h 5 min prints "26:05".
        return string.Format("{0:00}:{1:00}", (int)deltaTime.TotalHours, deltaTime.Minutes);    
    }

    protected
    void UpdateTimer() {

        // Counts the slots whose countdown is still positive. When it stays 0, the repeating call
        // is stopped.
        int isWaiting = 0;

        // Set Text
        for (int i = 0; i < SaloonMissionListMap.MISSION_ACTIVE_NUM; i++)
        {
            if (!isWaitingNewMission[i]) continue;
            TimeSpan deltaTime = ServerTimeToLocalDelta(activateTimes[i]);
            if (deltaTime.Ticks > 0) {
                HNLocalizationUtils.SetUILabelText(progressLabels[i], FormatDeltaTime(deltaTime));   
                isWaiting++;
            } else {
                // An expired slot is held at 00:00 and stays flagged as waiting.
                HNLocalizationUtils.SetUILabelText(progressLabels[i], FormatDeltaTime(TimeSpan.Zero));
            }
        }
        if (isWaiting == 0)
        {
            CancelInvoke(UPDATE_TIMER_FUNCTION);
        }
   }

    IEnumerator PlayUpdateEffectss()
    {
        if (UpdateEffectsPlayed == false)
        {
            // For each slot, 0 means unchanged or missing, a positive value is the progress
            // gained, and -1 marks a change with no positive gain.
            int[] updatedMission = new int[SaloonMissionListMap.MISSION_ACTIVE_NUM];

            for (int nMissionSlot = 1; nMissionSlot <= SaloonMissionListMap.MISSION_ACTIVE_NUM; nMissionSlot++)
            {
                updatedMission[nMissionSlot - 1] = 0;
                if (UserContext.instance.missionManager.GetOldMissionBySlot(nMissionSlot) == null) continue;
                if (UserContext.instance.missionManager.GetMissionBySlot(nMissionSlot) == null) continue;

                if (UserContext.instance.missionManager.GetOldMissionBySlot(nMissionSlot).MissionStepProgressDesc !=
                UserContext.instance.missionManager.GetMissionBySlot(nMissionSlot).MissionStepProgressDesc ||
                UserContext.instance.missionManager.GetOldMissionBySlot(nMissionSlot).MissionState !=
                UserContext.instance.missionManager.GetMissionBySlot(nMissionSlot).MissionState
                )
                {
                    try
                    {
                        // Progress text is read as "done/max ...". For example, old "3/10 kills"
                        // and new "5/10 kills" give min(5-3, 10-3) = 2.
                        int pre = int.Parse(UserContext.instance.missionManager.GetOldMissionBySlot(nMissionSlot).MissionStepProgressDesc.Split('/', ' ')[0]);
                        int post = int.Parse(UserContext.instance.missionManager.GetMissionBySlot(nMissionSlot).MissionStepProgressDesc.Split('/', ' ')[0]);
                        int max = int.Parse(UserContext.instance.missionManager.GetOldMissionBySlot(nMissionSlot).MissionStepProgressDesc.Split('/', ' ')[1]);
                        updatedMission[nMissionSlot - 1] = Mathf.Min(post - pre, max - pre);
                    }
                    catch (FormatException)
                    {
                    }
                    finally
                    {
                        // A FormatException leaves the value at 0, and like any non-positive gain
                        // it becomes -1.
                        if (updatedMission[nMissionSlot - 1] <= 0)
                        {
                            updatedMission[nMissionSlot - 1] = -1;
                        }
                    }
                }
            }
            // This is set before the first yield, so a refresh during the animation does not start
            // another run.
            UpdateEffectsPlayed = true;
            
            yield return new WaitForSeconds(1.7f);

            for (int i = 0; i < SaloonMissionListMap.MISSION_ACTIVE_NUM; i++)
            {
                if (updatedMission[i] != 0)
                {
                    if (missionSlotGo[i] == null) continue;

                    GUITape tape = missionSlotGo[i].GetComponentInChildren<GUITape>();
                    Mission currMission = UserContext.instance.missionManager.GetMissionBySlot(i + 1);
                    Mission oldMission = UserContext.instance.missionManager.GetOldMissionBySlot(i + 1);
                    

                    // A completion tape is shown when the current mission is COMPLETED, when a
                    // current mission gained nothing, or when the old one was already COMPLETED.
                    // Otherwise the slot gets a plain tape.
                    if (currMission != null && currMission.MissionState == MissionState.COMPLETED
                        ||
                        (currMission != null && updatedMission[i] <= 0 || oldMission != null && oldMission.MissionState == MissionState.COMPLETED)
                        )
                    {
                        if (tape != null)
                        {
                            tape.StickTape(HNStrings.Get(HNString.MISSION_COMPLETE));
                        }
                    }
                    else if (tape != null)
                    {
                        tape.StickTape();
                    }

                    yield return new WaitForSeconds(1f);

                    if (updatedMission[i] > 0)
                    {
                        GUIAddNumPopup addNum = missionSlotGo[i].GetComponentInChildren<GUIAddNumPopup>();
                        if (addNum != null)
                        {
                            addNum.AddNumPop(updatedMission[i]);
                            yield return new WaitForSeconds(0.5f);
                        }
                    }

                    // After the effects the slot shows the current mission, replacing the old-data
                    // text that RefreshMissionOutline set.
                    Mission m = UserContext.instance.missionManager.GetMissionBySlot(i + 1);
                    HNLocalizationUtils.SetUILabelText(bossNameLabels[i], m.BossName);
                    HNLocalizationUtils.SetUILabelText(progressLabels[i], formatProgress(m.MissionStepProgressDesc));

                    yield return new WaitForSeconds(0.5f);
                }
            }
        }
    }

    protected virtual 
    void RefreshRankInfo(Hashtable data)
    {
        HNLocalizationUtils.SetUILabelText(cowhand, Convert.ToString(data["ranktitle"]));
        HNLocalizationUtils.SetUILabelText(number, HNStrings.Get("RANK") + " " + Convert.ToString(data["ranklevel"]));

        RefreshRankStar(data);
    }

    protected
    void RefreshRankStar(Hashtable data)
    {
        StarGridController sgc = starIconGrid.GetComponent<StarGridController>();

        if(sgc == null)
        {
            HNDebug.Log("Null Star Grid Controller");
            return;
        }
        sgc.LoadData(data);
    }
    /// <summary>
    /// Clamps the done count to the maximum for display, so "12/10 kills" becomes "10/10 kills".
    /// Text whose done count is not above max is returned unchanged.
    /// </summary>
    protected string formatProgress(string progress)
    {
        string newProgress = progress;

        string[] words = progress.Split(' ');
        if (words[0] != null)
        {
            string[] parts = words[0].Split('/');
            if (parts[0] != null && parts[1] != null)
            {
                // Needs the first word to be two integers separated by a slash.
                if (int.Parse(parts[0]) > int.Parse(parts[1]))
                {
                    parts[0] = parts[1];
                    newProgress = parts[0] + "/" + parts[1];
                    for (int i = 1; i < words.Length; i++)
                    {
                        newProgress += " " + words[i];
                    }
                }
            }
        }
        return newProgress;
    }
}
