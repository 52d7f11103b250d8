/*
 * Displays a building that is still in progress, with a countdown bar, a choice between two boost
 * options and a diamond speed-up button. LoadData stores the CityBuildingState and the reselect
 * response it is given. Only for a table without a "reselectmsg" key does it fill the name, boost
 * labels and diamond cost, and start a one-second repeating TimerTick. TimerTick counts time_left
 * down, updates the slider and label, and closes the dialog at zero. Clicking the two avatar
 * sprites picks option 1 or 2 through ChooseBoostTick. Done and Change then send that pick as
 * nChoose - 1, and Finish sends a speed-up or opens the purchase scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TakingGangBuilding_OngoingController : CityViewController {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy and DestroyInstance.
    /// </summary>
    public static TakingGangBuilding_OngoingController instance;

    // diamond button
    public GameObject ojDiamondButton;
    public GameObject ojCloseButton;
    /// <summary>
    /// Filled from the "reselectmsg" entry. ChangeButton sends nothing without it.
    /// </summary>
    public GangBuildingReselectRequirementsMessageResponseMessage remsg;

    public UILabel labelDiamond;
    public UILabel labelBuildingName;
    public UILabel labelDescOne;
    public UILabel labelEffectOne;
    public UILabel labelDescTwo;
    public UILabel labelEffectTwo;
    public UILabel labelExpansions;
    public UILabel labelBuildingReady;
    public UILabel labelCreds;
    public UILabel labelProducts;
    public UILabel labelFollowers;
    public UISprite tickSprite1;
    public UISprite tickSprite2;

    /// <summary>
    /// -1 means nothing is picked, 1 is the left option and 2 the right one. It is sent as nChoose
    /// - 1, so the server sees 0 or 1.
    /// </summary>
    private int nChoose = -1;
    /// <summary>
    /// Compared against the new pick in ChooseBoostTick to decide which button to show.
    /// </summary>
    private int itemNumPlayerAlreadyChoosed = -1;

    /// <summary>
    /// Counted down once per second by TimerTick, starting from cbs.Time_left.
    /// </summary>
    private long time_left;
    private long time_all;
    public UISlider timeSlider;

    public UILabel timeLabelNum;

    /// <summary>
    /// LoadData resets this to false on the cbs path.
    /// </summary>
    private bool playerChoosed = false;
    private CityBuildingState cbs;

    // instant diamond
    private bool canClickInstant = false;
    public UISprite bgInstantBtn;
    public UISprite iconInstantDiamond;

    public override void Start() {
        base.Start();
        InitUIEventListener();
    }

    /// <summary>
    /// cbs and remsg persist across calls and are only replaced when the table supplies them. A
    /// later call carrying just "reselectmsg" keeps the earlier cbs. The UI refresh below runs only
    /// when the table has no "reselectmsg" key at all, even one whose value is null.
    /// </summary>
    public override void LoadData(Hashtable data) {
        if (data == null) {
            return;
        }

        HNDebug.Log("dddd:" + data.ContainsKey("reselectmsg"));
        if (data.ContainsKey("cbs") && data["cbs"] != null) {
            HNDebug.Log("we set cbs");
            cbs = (CityBuildingState)data["cbs"];
            HNDebug.Log("we set cbs :" + cbs);
        }

        if (data.ContainsKey("reselectmsg") && data["reselectmsg"] != null) {
            remsg = (data["reselectmsg"] as GangBuildingReselectRequirementsMessageResponseMessage);
        }
        HNDebug.Log("we set cbs2 :" + remsg);
        if (cbs == null && remsg == null) {
            // finish
            return;
        }

        if (cbs != null && data.ContainsKey("reselectmsg") == false) {
            playerChoosed = false;
            HNLocalizationUtils.SetUILabelText(labelBuildingName, HNStrings.Get(cbs.Slug));

            int i = 0;
            // Ticks are cleared first. The boost effect labels are refreshed only in the ONPLAN
            // and SELECT_NOT_FINISH states; in other states they keep their current text.
            ChooseBoostTick(-1);
            if (cbs.State != CITYBUILDING_STATE.ONPLAN && cbs.State != CITYBUILDING_STATE.SELECT_NOT_FINISH) {
                ChooseBoostTick(-1);
            }
            else {
                for (i = 0; i < cbs.Boost_options.Count; i++) {
                    HNDebug.Log("  " + cbs.Boost_options[i]);
                }
                UpdateFirst2ItemsOfBoostOptions(cbs.Boost_options);
            }

            // check instant completion
            canClickInstant = true;
            bgInstantBtn.spriteName = "button_finish_instant_bg";
            iconInstantDiamond.spriteName = "diamond_icon";

            if (cbs.Json_speedup_requirements != null && cbs.Json_speedup_requirements.Count != 0) {
                foreach (string JSR in cbs.Json_speedup_requirements) {
                    HNDebug.Log("SPDUP:" + JSR);

                    // Null or empty entries are skipped. A non-empty entry must decode to an
                    // object with a "type" key.
                    if (JSR != null && JSR.Equals(string.Empty) == false &&
                        ((MiniJSON.JsonDecode(JSR) as Hashtable)["type"].ToString().Equals("diamonds"))
                        ) {
                        var needDiamonds = (MiniJSON.JsonDecode(JSR) as Hashtable)["diamonds"].ToString();
                        HNLocalizationUtils.SetUILabelText(labelDiamond, needDiamonds);

                        if (Misc.GetKeyValueFromAJsonString(JSR, "match?").ToUpper().Equals("FALSE") == true) {
                            canClickInstant = false;
                            bgInstantBtn.spriteName = "button_gray_bg";
                            iconInstantDiamond.spriteName = "diamond_gray_icon";
                        }
                    }
                }
            }

            // CancelInvoke runs first so a repeated LoadData does not stack a second repeating
            // timer, which would make the countdown run twice as fast. The first tick comes one
            // second after the call.
            if (cbs.Time_left > 0) {
                CancelInvoke("TimerTick");
                InvokeRepeating("TimerTick", 1.0f, 1.0f);
                time_left = cbs.Time_left;
                time_all = cbs.Time_all;
                // Fraction remaining, clamped at zero. For example, 300 of 1200 seconds gives
                // 0.25.
                timeSlider.sliderValue = (time_left * 1.0f) / time_all;
                if (timeSlider.sliderValue < 0f) {
                    timeSlider.sliderValue = 0f;
                }

                // slidebar time
                string TimeStr = Misc.ProcedueSecToString(time_left);

                HNDebug.Log(string.Empty + time_left + " " + TimeStr);

                HNLocalizationUtils.SetUILabelText(timeLabelNum, TimeStr);
            }
        }
    }

    /// <summary>
    /// Closes the dialog, stores the building id in CityScene.ReopenDialogId and stops the timer.
    /// </summary>
    void DoWhenConntToZero() {
        OnDestroy();

        // Relies on cbs being set, which TimerTick checks before calling here.
        CityScene.instance.ReopenDialogId = cbs.Building_id;
        CancelInvoke("TimerTick");
    }

    /// <summary>
    /// Returns at once without cbs. On the tick that reaches zero it clamps time_left to 0 and
    /// closes the dialog, then still updates the slider and label. The fraction here uses
    /// cbs.Time_all rather than the time_all field.
    /// </summary>
    void TimerTick() {
        if (cbs == null) {
            return;
        }

        time_left--;
        if (time_left <= 0) {
            CancelInvoke("TimerTick");

            time_left = 0;
            DoWhenConntToZero();
        }

        timeSlider.sliderValue = (time_left * 1.0f) / cbs.Time_all;
        if (timeSlider.sliderValue < 0f) {
            timeSlider.sliderValue = 0f;
        }

        string TimeStr = Misc.ProcedueSecToString(time_left);

        HNDebug.Log(string.Empty + time_left + " " + TimeStr);

        HNLocalizationUtils.SetUILabelText(timeLabelNum, TimeStr);
    }

    /// <summary>
    /// Same display rules as the collection dialog: brackets are stripped, points show as "+5
    /// effect", a ratio of 0.25 shows as "+25% effect", and ratio text overwrites points text when
    /// both keys exist. Only the first two options reach labelEffectOne and labelEffectTwo.
    /// </summary>
    public void UpdateFirst2ItemsOfBoostOptions(List<CityItemDesc> bopt) {
        if (bopt == null) {
            HNDebug.Log("null");
            return;
        }

        // update item 1
        if (bopt.Count > 0 && bopt[0] != null) {

            var strEffectJsonString = bopt[0].Effects.ToString();

            // remove []
            strEffectJsonString = strEffectJsonString.Replace("[", string.Empty);
            strEffectJsonString = strEffectJsonString.Replace("]", string.Empty);
            HNDebug.Log("strEffectJsonString:" + strEffectJsonString);

            Hashtable hash = MiniJSON.JsonDecode(strEffectJsonString) as Hashtable;
            if (hash.Contains("points") == true) {
                float points = float.Parse(string.Format("{0}", hash["points"]));
                string flag_new_line = string.Empty;
                if (points >= 0.0f) {
                    flag_new_line = "+";
                }
                else {
                    flag_new_line = string.Empty;
                }
                string toBeDisplayStr = flag_new_line + (MiniJSON.JsonDecode(strEffectJsonString) as Hashtable)["points"].ToString() + " " + (MiniJSON.JsonDecode(strEffectJsonString) as Hashtable)["effect"].ToString();
                HNLocalizationUtils.SetUILabelText(
                    labelEffectOne,
                    toBeDisplayStr);
            }
            if (hash.Contains("ratio") == true) {
                float ratio = float.Parse(string.Format("{0}", hash["ratio"]));

                string flag_new_line = string.Empty;
                if (float.Parse(string.Format("{0}", hash["ratio"])) >= 0.0f) {
                    flag_new_line = "+";
                }
                else {
                    flag_new_line = string.Empty;
                }

                string toBeDisplayStrq = flag_new_line + (ratio * 100) + "% " + (MiniJSON.JsonDecode(strEffectJsonString) as Hashtable)["effect"].ToString();
                HNLocalizationUtils.SetUILabelText(
                    labelEffectOne,
                    toBeDisplayStrq);
            }
        }

        if (bopt.Count > 1 && bopt[1] != null) {
            var strEffectJsonString = bopt[1].Effects.ToString();

            // remove []
            strEffectJsonString = strEffectJsonString.Replace("[", string.Empty);
            strEffectJsonString = strEffectJsonString.Replace("]", string.Empty);
            HNDebug.Log("strEffectJsonString1:" + strEffectJsonString);

            Hashtable hash = MiniJSON.JsonDecode(strEffectJsonString) as Hashtable;
            if (hash.Contains("points") == true) {
                float points = float.Parse(string.Format("{0}", hash["points"]));

                string flag_new_line = string.Empty;
                if (points >= 0.0f) {
                    flag_new_line = "+";
                }
                else {
                    flag_new_line = string.Empty;
                }

                string toBeDisplayStr = flag_new_line + (MiniJSON.JsonDecode(strEffectJsonString) as Hashtable)["points"].ToString() + " " + (MiniJSON.JsonDecode(strEffectJsonString) as Hashtable)["effect"].ToString();
                HNLocalizationUtils.SetUILabelText(
                    labelEffectTwo,
                    toBeDisplayStr);
            }
            if (hash.Contains("ratio") == true) {
                float ratio = float.Parse(string.Format("{0}", hash["ratio"]));
                string flag_new_line = string.Empty;
                if (float.Parse(string.Format("{0}", hash["ratio"])) >= 0.0f) {
                    flag_new_line = "+";
                }
                else {
                    flag_new_line = string.Empty;
                }
                string toBeDisplayStrW = flag_new_line + (ratio * 100) + "% " + (MiniJSON.JsonDecode(strEffectJsonString) as Hashtable)["effect"].ToString();
                HNLocalizationUtils.SetUILabelText(
                    labelEffectTwo,
                    toBeDisplayStrW);
            }
        }
    }

    /// <summary>
    /// -1 hides both ticks without changing nChoose. Values 1 and 2 set the matching tick and
    /// nChoose, and any other value does nothing. The diamond button replaces the close button only
    /// when the player has already chosen and this pick differs. For example, an earlier pick of 1
    /// followed by choose = 2 shows the diamond button.
    /// </summary>
    public void ChooseBoostTick(int choose) {
        if (choose == -1) {
            tickSprite1.enabled = false;
            tickSprite2.enabled = false;
        }
        else if (choose == 1) {
            if (playerChoosed && itemNumPlayerAlreadyChoosed != -1 && itemNumPlayerAlreadyChoosed != choose) {
                ojDiamondButton.SetActive(true);
                ojCloseButton.SetActive(false);
            }
            else {
                ojDiamondButton.SetActive(false);
                ojCloseButton.SetActive(true);
            }

            nChoose = 1;
            tickSprite1.enabled = true;
            tickSprite2.enabled = false;
        }
        else if (choose == 2) {
            if (playerChoosed && itemNumPlayerAlreadyChoosed != -1 && itemNumPlayerAlreadyChoosed != choose) {
                ojDiamondButton.SetActive(true);
                ojCloseButton.SetActive(false);
            }
            else {
                ojDiamondButton.SetActive(false);
                ojCloseButton.SetActive(true);
            }

            nChoose = 2;
            tickSprite1.enabled = false;
            tickSprite2.enabled = true;

        }
    }

    /// <summary>
    /// Disables every active FingerGestures component while the dialog is open. OnDestroy
    /// re-enables whatever is active then.
    /// </summary>
    public void Awake() {
        instance = this;
        gestures = NGUITools.FindActive<FingerGestures>();
        foreach (var g in gestures) {
            g.enabled = false;
        }

        BoxCollider bc = this.gameObject.GetComponent<BoxCollider>();
    }

    /// <summary>
    /// Runs ScaleDestroy before the rest of the cleanup. It is invoked directly from OnClick and
    /// DestroyInstance as well as by Unity.
    /// </summary>
    public void OnDestroy() {
        ScaleDestroy();

        instance = null;
        foreach (var g in NGUITools.FindActive<FingerGestures>()) {
            g.enabled = true;
        }
        HNSceneManager.instance.currentScene.Unblock();
    }

    void InitUIEventListener() {
        HNDebug.Log("CLK CLK CLK INIT");

        BoxCollider[] bodyBoxColliders = gameObject.GetComponentsInChildren<BoxCollider>();

        foreach (BoxCollider boxCollider in bodyBoxColliders) {
            UIEventListener.Get(boxCollider.gameObject).onClick = OnClick;
        }
    }

    /// <summary>
    /// Dispatches on exact GameObject names, so the prefab's object names must match these strings.
    /// </summary>
    public void OnClick(GameObject src) {
        HNDebug.Log("CLK CLK CLK GangBuilding->" + src.name);

        if (src.name == "CloseButton") {
            // close _self
            OnDestroy();
            CityScene.instance.hoverDialogName = string.Empty;
        }
        else if (src.name == "FinishButton") {
            // Without enough diamonds, the dialog closes and the purchase scene opens instead.
            if (!canClickInstant) {
                HNDebug.LogError("  >>>>goto diamond buy scene");
                OnDestroy();
                PurchaseScene.Open(true);

                return;
            }


            // The dialog closes before the message is built. cbs is still readable afterwards
            // because only the UI is torn down.
            OnDestroy();

            CityBuildingSpeedUpMessage pickMsg = new CityBuildingSpeedUpMessage();
            pickMsg.Building_id = cbs.Building_id;
            SocketsManager.instance.Send(pickMsg);
            CityScene.instance.ReopenDialogId = pickMsg.Building_id;
            CancelInvoke("TimerTick");
        }
        else if (src.name == "ChangeButton") {
            // The dialog closes before anything is checked. With no remsg or no pick, nothing is
            // sent and hoverDialogName keeps its value.
            OnDestroy();
            GangBuildingReselectMessage msg = new GangBuildingReselectMessage();
            if (remsg == null) {
                HNDebug.Log("remsg is null");
                return;
            }
            msg.Building_id = remsg.Building_id;
            if (nChoose == -1 || nChoose == 0) {
                return;
            }

            // The left option is sent as 0 and the right as 1.
            msg.Param = nChoose - 1;

            SocketsManager.instance.Send(msg);
            CityScene.instance.hoverDialogName = string.Empty;
        }
        else if (src.name == "DoneButton") {
            OnDestroy();
            CityScene.instance.hoverDialogName = string.Empty;

            CityBuildingActionMessage msg = new CityBuildingActionMessage();
            msg.Action = CITYBUILDING_ACTION.CITYBUILDING_ACTION_BOOST;

            if (cbs == null) {
                return;
            }

            msg.Building_id = cbs.Building_id;
            msg.Flag = "BoostBtn";

            if (nChoose == -1 || nChoose == 0) {
                return;
            }

            msg.Param = nChoose - 1;

            SocketsManager.instance.Send(msg);
        }
        else if (src.name == "Sprite - AvatarBgRight") {
            HNDebug.Log("right");
            ChooseBoostTick(2);
        }
        else if (src.name == "Sprite - AvatarBgLeft") {
            HNDebug.Log("left");
            ChooseBoostTick(1);
        }
    }

    public void UpdateBarWithCredsProdFollowers(int nCreds, int nProd, int nFoll) {
    }

    public void RefreshAppearance() {
        // to be override
    }

    /// <summary>
    /// Does nothing when no dialog is open. Otherwise it runs the teardown and clears the static
    /// reference.
    /// </summary>
    public static void DestroyInstance() {
        if (instance != null) {
            instance.OnDestroy();
            instance = null;
        }
    }

    private FingerGestures[] gestures;

}
