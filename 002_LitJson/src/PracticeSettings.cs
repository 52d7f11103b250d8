/*
 * Shows the practice panel's horizontal-aim toggle, flips and saves that setting on each click,
 * and can pulse the panel's "Flip" child in scale. A click runs HandleUIEventWithObject, which
 * works out the new value from the checkmark, passes it to the view controller's LoadData, writes
 * it to UserContext and PlayerPrefs, logs tutorial clicks and raises OnAimSettingsChanged. Open
 * replaces any earlier instance held in the static go, and EnableSettings activates the panel and
 * syncs the checkmark to the stored settings. The pulse runs in Update after EnableScaleAnimation
 * and stops when the timed ScaleAnimation reports Finished or when Disable is called.
 */
using System.Collections;
using UnityEngine;

public class PracticeSettings : HNNGUIiHud {

    /// <summary>
    /// Holds the instance most recently created by Open, so the next Open can destroy it.
    /// </summary>
    public static GameObject go;
    /// <summary>
    /// Moves a scale ratio back and forth between mMinRatio and mMaxRatio at mSpeed ratio units per
    /// second, driven by setting CurrentTime each frame; a negative time length means it never
    /// finishes.
    /// </summary>
    private class ScaleAnimation
    {
        public float mTimeLength = -1.0f;
        public float mMinRatio = 1.0f;
        public float mMaxRatio = 1.0f;
        private bool mFinished = false;
        private bool mFirstTime = true;
        private float mAccuTime = 0.0f;
        private float mCurScaleRatio = 1.0f;
        private float mSpeed = 0.0f;
        /// <summary>
        /// Starts at -1, so the ratio first shrinks from 1.0 toward the minimum.
        /// </summary>
        private float mSign = -1.0f;
        private float mLastTime;

        public ScaleAnimation(float timelength, float minratio, float maxratio, float speed)
        {
            mTimeLength = timelength;
            mMinRatio = minratio;
            mMaxRatio = maxratio;
            mSpeed = speed;
        }

        public float CurrentTime
        {
            set
            {
                // The first set only records the time, so elapsed time and the duration are
                // counted from the second frame.
                if (mFirstTime)
                {
                    mLastTime = value;
                    mFirstTime = false;
                }
                else
                {
                    // Example: with speed 0.5 and 0.2 s between frames, the ratio moves 0.1, so
                    // starting from 1.0 it becomes 0.9.
                    mCurScaleRatio += mSpeed * mSign * (value - mLastTime);
                    mAccuTime += (value - mLastTime);
                    if (mTimeLength >= 0 && mTimeLength <= mAccuTime)
                    {
                        mFinished = true;
                    }

                    // The direction flips only after a bound has been reached or crossed, so the
                    // ratio can pass a bound by up to one frame's step.
                    if (mCurScaleRatio <= mMinRatio)
                        mSign = 1;
                    else if (mCurScaleRatio >= mMaxRatio)
                        mSign = -1;

                    mLastTime = value;
                }
            }
        }

        public float CurScaleRatio
        {
            get
            {
                return mCurScaleRatio;
            }
        }

        public bool Finished
        {
            get
            {
                return mFinished;
            }
        }
    }

    public delegate void AimSettingsChanged();
    /// <summary>
    /// Raised after every toggle, once the new value has been saved.
    /// </summary>
    public AimSettingsChanged OnAimSettingsChanged;

    /// <summary>
    /// Counts toggles made during the tutorial, so each one is logged as the first, second, third,
    /// fourth or a later click.
    /// </summary>
    private int changeCount = 0;

    private ScaleAnimation mScaleAnimation = null;
    private Vector3 mDefaultScale = Vector3.one;
    private Transform animObject;

    #region Interface of HNNGUIHud

    /// <summary>
    /// The event name and sender are ignored, so any click routed here toggles horizontal aim.
    /// </summary>
    public override void HandleUIEventWithObject(string eventName, GameObject sender) {
        PracticeSettingsViewController controller = this.viewController as PracticeSettingsViewController;
        // Vertical aim is read and written back unchanged; a stored 0 means flipped for both axes.
        bool flipVertical = UserContext.instance.flipVerticalControlSetting == 0;
        // The new value is the opposite of what the checkmark shows now, so each click inverts it.
        bool flipHorizontal = !controller.flipHorizontalCheckmark.active;
        Hashtable dic = new Hashtable();
        dic.Add("flipHorizontal", flipHorizontal);
        dic.Add("flipVertical", flipVertical);
        this.viewController.LoadData(dic);
        UserContext.instance.flipVerticalControlSetting = flipVertical ? 0 : 1;
        UserContext.instance.flipHorizontalControlSetting = flipHorizontal ? 0 : 1;

        // Log
        if (TutorialUtils.currentFixedStep < 12)
        {
            // Cases 0 to 3 log the first four clicks separately, and every later click falls to
            // the default.
            switch (changeCount)
            {
                case 0:
                    LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.PRACTICE,
                            LogSystem.TUTORIAL_SUBSTAGE.ADJUST_CONTROLS,
                            LogSystem.TUTORIAL_ACTION.CLICK,
                            LogSystem.TUTORIAL_CLICK_TYPE.FLIP_HORIZONTAL_1);
                    break;
                case 1:
                    LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.PRACTICE,
                            LogSystem.TUTORIAL_SUBSTAGE.ADJUST_CONTROLS,
                            LogSystem.TUTORIAL_ACTION.CLICK,
                            LogSystem.TUTORIAL_CLICK_TYPE.FLIP_HORIZONTAL_2);
                    break;
                case 2:
                    LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.PRACTICE,
                            LogSystem.TUTORIAL_SUBSTAGE.ADJUST_CONTROLS,
                            LogSystem.TUTORIAL_ACTION.CLICK,
                            LogSystem.TUTORIAL_CLICK_TYPE.FLIP_HORIZONTAL_3);
                    break;
                case 3:
                    LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.PRACTICE,
                            LogSystem.TUTORIAL_SUBSTAGE.ADJUST_CONTROLS,
                            LogSystem.TUTORIAL_ACTION.CLICK,
                            LogSystem.TUTORIAL_CLICK_TYPE.FLIP_HORIZONTAL_4);
                    break;
                default:
                    LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.PRACTICE,
                            LogSystem.TUTORIAL_SUBSTAGE.ADJUST_CONTROLS,
                            LogSystem.TUTORIAL_ACTION.CLICK,
                            LogSystem.TUTORIAL_CLICK_TYPE.FLIP_HORIZONTAL_MORE);
                    break;
            }
            // Increments only while the tutorial step is below 12, so clicks after the tutorial do
            // not advance the count.
            changeCount++;
        }

        // Only the horizontal setting is written to PlayerPrefs.
        PlayerPrefs.SetInt("FLIP_HORIZONTAL_CONTROL_SETTING", UserContext.instance.flipHorizontalControlSetting);
        PlayerPrefs.Save();

        if (OnAimSettingsChanged != null)
        {
            OnAimSettingsChanged();
        }
    }

    public void EnableSettings() {
        this.gameObject.SetActive(true);
        this.Enable = true;
        PracticeSettingsViewController controller = this.viewController as PracticeSettingsViewController;
        // The button is switched off and then on; its final state is enabled.
        controller.flipHorizontalButton.isEnabled = false;
        controller.flipHorizontalButton.isEnabled = true;

        Hashtable dic = new Hashtable();
        bool bFlipHorizontal = UserContext.instance.flipHorizontalControlSetting == 0;

        dic.Add("flipHorizontal", bFlipHorizontal);
        dic.Add("flipVertical", UserContext.instance.flipVerticalControlSetting == 0);
        this.viewController.LoadData(dic);
    }

    #endregion

    /// <summary>
    /// Scales the "Flip" child relative to its scale at this call, so calling this again while a
    /// pulse is running takes the current, already scaled size as the new base. Left out, the
    /// ratios and speed give the pulse BaseDuelItem.StartScaling gives an item: up to 1.05 and back
    /// in half a second each way.
    /// </summary>
    public void EnableScaleAnimation(float timeLength, float minRatio = 1.0f, float maxRatio = 1.05f, float speed = 0.1f)
    {
        animObject = this.transform.Find("Flip");

        mScaleAnimation = new ScaleAnimation(timeLength, minRatio, maxRatio, speed);
        mDefaultScale = animObject.localScale;
    }

    public void DisableScaleAnimation()
    {
        if (mScaleAnimation != null)
        {
            mScaleAnimation = null;
        }
    }

    /// <summary>
    /// Applies the ratio to the saved base scale every frame for as long as an animation exists.
    /// </summary>
    public void Update()
    {
        if (mScaleAnimation != null)
        {
            mScaleAnimation.CurrentTime = Time.time;
            animObject.localScale = mDefaultScale * mScaleAnimation.CurScaleRatio;
            // On finishing, the last applied scale stays in place rather than going back to the
            // base scale.
            if (mScaleAnimation.Finished)
            {
                DisableScaleAnimation();
            }
        }
    }

    #region Wrapper

    /// <summary>
    /// Hides the panel and stops any pulse, leaving the child at whatever scale it last had.
    /// </summary>
    public void Disable() {
        this.Enable = false;
        this.gameObject.SetActive(false);
        DisableScaleAnimation();
    }

    /// <summary>
    /// Casts the ray against all colliders and returns true only when the nearest hit is the flip
    /// button itself.
    /// </summary>
    public bool HitBtn(Ray ray)
    {
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit)) {
            return (this.viewController as PracticeSettingsViewController).IsTransformHit(hit.transform);
        }
        return false;
    }

    #endregion

    #region file static functions

    /// <summary>
    /// Unity's Destroy runs at the end of the frame, so the old panel can still exist for the rest
    /// of this frame next to the new one.
    /// </summary>
    public static PracticeSettings Open() {
        if (go != null) {
            // Destroy old prefab
            GameObject.Destroy(go);
        }
        // Create new prefab
        go = Instantiate(Resources.Load("NGUI/DuelScene/PracticeSettings")) as GameObject;
        return go.GetComponent<PracticeSettings>();
    }

    #endregion
}
