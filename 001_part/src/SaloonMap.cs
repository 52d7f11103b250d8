/*
 * Thin HUD around the saloon map: Open creates the map prefab once under SaloonScene, caches it in
 * the static go and wires its controller. HitIcon disables the map when the controller handled a
 * tap, and UpdateMap re-enables the last pressed icon before refreshing which shop buttons are
 * locked.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaloonMap : HNNGUIiHud {
    public static GameObject go;
    private SaloonMapController saloonMapCtl;
    
    public void HitIcon(Transform iconTransform) {
        Enable = !saloonMapCtl.HitIcon(iconTransform);
    }
    
    public void UpdateMap() {
        ResetIcon();
        
        UpdateLockFeatures();
    }

    private void ResetIcon() {
        saloonMapCtl.ResetIcon();
    }
    
    private void UpdateLockFeatures() {
        // Collects each of the three shop features that cannot yet be unlocked; the controller
        // locks those buttons and unlocks the rest.
        List<TutorialUtils.LOCKED_BUTTONS> lockedFeatures = new List<TutorialUtils.LOCKED_BUTTONS>();
        if (! TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.GUN))
            lockedFeatures.Add(TutorialUtils.LOCKED_BUTTONS.GUN);
        if (! TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.INDIAN))
            lockedFeatures.Add(TutorialUtils.LOCKED_BUTTONS.INDIAN);
        if (! TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.EXPRESSION))
            lockedFeatures.Add(TutorialUtils.LOCKED_BUTTONS.EXPRESSION);
        
        saloonMapCtl.UpdateLocks(lockedFeatures);
    }
    
    public static SaloonMap Open() {
        if (go == null) {
            var rs = Resources.Load("NGUI/SaloonMap") as GameObject;
            go = NGUITools.AddChild(SaloonScene.instance.gameObject, rs);
        }
        
        var map = go.GetComponent<SaloonMap>();
        
        map.saloonMapCtl = map.viewController as SaloonMapController;
        
        return map;
    }
}
