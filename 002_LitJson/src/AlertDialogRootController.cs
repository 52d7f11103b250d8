/*
 * Blocks input behind the dialog: while it exists, active FingerGestures components are disabled
 * and its collider covers the screen. It destroys itself once dialogTrans is gone and then
 * re-enables active FingerGestures.
 */
using UnityEngine;

public class AlertDialogRootController : MonoBehaviour
{
    public Transform dialogTrans;

    FingerGestures[] gestures;

    public void Awake()
    {
        gestures = NGUITools.FindActive<FingerGestures>();
        foreach (var gesture in gestures)
        {
            gesture.enabled = false;
        }

        BoxCollider collider = gameObject.GetComponent<BoxCollider>();
        // Width 640 with a height proportional to the screen, so a 1920 by 1080 screen gives 360.
        collider.size = new Vector3(640, 640 * Screen.height / Screen.width, 1);
    }

    public void Update()
    {
        if (dialogTrans == null)
        {
            Destroy(gameObject);
            return;
        }
    }

    public void OnDestroy()
    {
        var gestures = NGUITools.FindActive<FingerGestures>();
        foreach (var gesture in gestures)
        {
            gesture.enabled = true;
        }
    }

}
