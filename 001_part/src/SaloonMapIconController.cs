/*
 * Handles a tap on one map icon: the icon wobbles, and after a quarter second the store path for
 * its name decides which scene opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SaloonMapIconController : HNViewController 
{
    public IEnumerator Pressed() {
        StartRotating();
        yield return new WaitForSeconds(0.25f);
        
        var path = SaloonScene.instance.GetStorePath(gameObject.name);
        // wampum opens the purchase scene and gang-hideout opens gang creation or the city; any
        // other path opens the store, but only when no DuelContext exists.
        switch(path) {
        case "wampum":
            PurchaseScene.Open(false);
            break;
        case "gang-hideout":
            // A player in no gang (no GangInfoResponseMessage yet) founds one first.
            if (GangContext.Instance.name == null) {
                CreateGangScene.Open();
                break;
            }
            GameUtils.MockGangContext();
            CityScene.Open();
            break;
        default:
            if (DuelContext.instance == null)
                StoreScene.Open(path, false, false);
            break;
        }
        
        StopRotating();
    }
    
    void StartRotating() {
        if (gameObject.GetComponent<TweenRotation>())
            return;
            
        // Ping-pongs the z rotation between +10 and -10 degrees over 0.1 s; if a tween is already
        // present it is left running, so repeated taps do not stack tweens.
        TweenRotation twRotate = TweenRotation.Begin(gameObject, 0.1f, Quaternion.identity);
        
        twRotate.style = UITweener.Style.PingPong;
        
        twRotate.from = new Vector3(0, 0, 10f);            
        twRotate.to = new Vector3(0, 0, -10f);
        
        twRotate.enabled = true;
    }
    
    void StopRotating() {
        // Removing the tween and zeroing the rotation leaves the icon upright.
        Destroy(gameObject.GetComponent<TweenRotation>());
        gameObject.transform.localRotation = Quaternion.identity;
    }
}
