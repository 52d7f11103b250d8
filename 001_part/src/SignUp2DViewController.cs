using UnityEngine;
using System.Collections;

/// <summary>
/// Keyboard is input method in HN, some time, the OS will reset the TextField UIInput focus by login_complete action
/// So that we need to resume it after login and switchScene
/// </summary>
public class SignUp2DViewController : HNViewController
{
    public SignUp2DScene scene;

    public GameObject hintPart, inputPart;

    private Vector3 partShowPosition;
    private Vector3 partHidePosition;

    public UIInput inputScript = null;
    public UICamera renderCamera;

    public override void Awake()
    {
        base.Awake();

        BoxCollider[] colliders = this.gameObject.GetComponentsInChildren<BoxCollider>();
        foreach(BoxCollider collider in colliders)
        {
            UIEventListener.Get(collider.gameObject).onClick = OnClick;
        }

        shouldResponse = true;
    }

    public void Start()
    {
        float TopY = GameUtils.GUI_VIEW_PORT_HEIGHT / 2f;
        partShowPosition = new Vector3(0, TopY - 58f, 0);
        partHidePosition = new Vector3(0, TopY + 117f, 0);

        hintPart.transform.localPosition = partShowPosition;
        inputPart.transform.localPosition = partHidePosition;
    }

    /// <summary>
    /// true means switch from gender tutorial to input stage, false means switch reversly
    /// the first round is always true, but maybe player may change his mind next round (if any) 
    /// </summary>
    /// <param name="direction"></param>
    public void SwitchParts(bool direction, float duration)
    {
        GameObject shouldHidePart = direction ? hintPart : inputPart;

        Hashtable param = new Hashtable();
        param["direction"] = direction;
        param["duration"] = duration / 2;

        iTween.MoveTo(shouldHidePart,
            iTween.Hash("position", partHidePosition,
            "islocal", true,
            "time", duration/2,
            "oncomplete", "OnFirstPartComplete",
            "oncompleteparams", param,
            "oncompletetarget", this.gameObject));
    }

    public void OnFirstPartComplete(Hashtable param)
    {
        GameObject shouldShowPart = (bool)param["direction"] ? inputPart : hintPart;

        iTween.MoveTo(shouldShowPart,
            iTween.Hash("position", partShowPosition,
            "islocal", true,
            "time", (float)param["duration"]));
    }

    /// <summary>
    /// handle the click event
    /// </summary>
    /// <param name="go"></param>
    public void OnClick(GameObject go)
    {
        if (go.name != "Button - Confirm") return;

        GamePlayState.UpdateAction(go, GamePlayState.ACTION.SEND);

        string nameString = inputScript.text;
        scene.OnConfirm(nameString);
    }

    public void ForceKeyboardToShow()
    {
        HNDebug.Log("[SignUp2DViewController ForceKeyboardToShow]");

        // Show keyboard
        UICamera.selectedObject = inputScript.gameObject;
    }
}
