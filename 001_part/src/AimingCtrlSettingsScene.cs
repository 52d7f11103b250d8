/*
 * Shows the aiming-controls settings screen. Open loads the prefab and pushes its scene with a
 * fade. Start turns the stored flip settings into checkbox states for the view controller, and
 * SceneDidAppear routes checkbox changes back to the OnActivate handlers here. Each handler writes
 * the new value to UserContext and then saves it to PlayerPrefs straight away, so the in-memory
 * setting and the saved key stay in step.
 */
using UnityEngine;
using System.Collections;

// currently we have no offering for gyroscope, so this settings panel is not ready for USE!
public class AimingCtrlSettingsScene : HNNGUIScene
{
    private static readonly string PREFAB_PATH = "NGUI/Settings/AimingCtrlSettings";

    public static void Open()
    {
        GameObject current = Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
        AimingCtrlSettingsScene scene = current.GetComponent<AimingCtrlSettingsScene>();
        HNSceneManager.instance.PushScene(scene, HNSceneManager.SCENE_TRANSITION.FADE_TO);
    }

    public void Start()
    {
        Hashtable data = new Hashtable();
        // A stored 0 means the box is checked, and the flip handlers below map checked back to 0,
        // so the inverted value survives the round trip.
        data.Add("flipHorizontal", (UserContext.instance.flipHorizontalControlSetting == 0));
        data.Add("flipVeritcal", (UserContext.instance.flipVerticalControlSetting == 0));
        if(SystemInfo.supportsGyroscope) // if Gyro is available, add this flag
            data.Add("aimingMethod", (UserContext.instance.aimingMethodSetting == 1));
        viewController.LoadData(data);
    }

    public void OnBack()
    {
        Enable = false;
        HNSceneManager.instance.PopScene(this);
    }

    public override void SceneDidAppear()
    {
        base.SceneDidAppear();
        
        // The "as" cast gives null if the prefab's view controller is not an
        // AimingCtrlViewController.
        AimingCtrlViewController v = viewController as AimingCtrlViewController;
        v.AddCheckboxesEventReceivers(this.gameObject);
    }

    public void OnActivateGyro(bool active)
    {
        if( active )
        {
            // Here checked means 1, which is the opposite polarity from the flip settings.
            UserContext.instance.aimingMethodSetting = 1;
        }
        else
        {
            UserContext.instance.aimingMethodSetting = 0;
        }
        // PlayerPrefs.Save writes to disk now instead of waiting for the application to quit.
        PlayerPrefs.SetInt("AIMING_METHOD", UserContext.instance.aimingMethodSetting);
        PlayerPrefs.Save();
    }

    public void OnActivateFlipHorzontail(bool active)
    {
        if(active)
        {
            UserContext.instance.flipHorizontalControlSetting = 0;
        }
        else
        {
            UserContext.instance.flipHorizontalControlSetting = 1;
        }
        PlayerPrefs.SetInt("FLIP_HORIZONTAL_CONTROL_SETTING", UserContext.instance.flipHorizontalControlSetting);
        PlayerPrefs.Save();
    }

    public void OnActivateFlipVertical(bool active)
    {
        if(active)
        {
            UserContext.instance.flipVerticalControlSetting = 0;
        }
        else
        {
            UserContext.instance.flipVerticalControlSetting = 1;
        }
        PlayerPrefs.SetInt("FLIP_VERTICAL_CONTROL_SETTING", UserContext.instance.flipVerticalControlSetting);
        PlayerPrefs.Save();
    }
}
