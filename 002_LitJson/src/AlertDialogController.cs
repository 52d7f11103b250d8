/*
 * Drives the single on-screen dialog through WAITING, POPING_OUT, ALERTING and POPING_OFF. While
 * waiting, Update peeks the head of AlertDialogModule's immediate queue, composes its layout and
 * starts a scale-up tween. When that tween ends, click listeners are wired and colliders enabled.
 * A click reports the button identifier, any typed text and the context to the stored callback,
 * then PopOff removes the queue head and tweens the dialog away. Once that tween ends the state
 * returns to WAITING, so the same object shows the next queued dialog or destroys itself when the
 * queue is empty.
 */
using System;
using UnityEngine;

public class AlertDialogController : MonoBehaviour
{
    public enum Status
    {
        WAITING,
        POPING_OUT,
        ALERTING,
        POPING_OFF,
    };

    public AlertDialogComposer composer;
    public GameObject tweenTarget;

    public string slug { get; private set; }
    public Status state { get; private set; }

    TweenScale tweenScale = null;

    AlertDialogModule.ClickButtonDelegate callback = null;
    object context = null;

    AlertDialogModule.DialogPopOffCallback dialogPopOffCallback = null;
    BoxCollider[] colliders;

    string inputText = null;

    Transform cancelButton = null;

    public void Update()
    {
        if (state == Status.WAITING)
        {
            //check immediate dialog queue
            if (!PumpAndUseData())
            {
                // Unity reports a destroyed object as null, so the module's next
                // PushDataIntoAlertQueue instantiates a fresh dialog.
                Destroy(gameObject);
            }
            else
            {
                PopOut();
            }
        }
    }

    public void OnClick(GameObject src)
    {
        // Clicks on the input field are ignored so that focusing it does not close the dialog.
        if (src.name.StartsWith("Input"))
        {
            return;
        }

        // Colliders are turned off before the callback runs, so no second click reaches this
        // dialog while it pops off.
        ToggleClickable(false);

        GamePlayState.UpdateAction(src, GamePlayState.ACTION.CLICK);

        if (callback != null)
        {
            string identifier = string.Empty;

            // The identifier is the object name without its prefix, so Button_OK gives OK; any
            // other name gives an empty string.
            if (src.name.StartsWith("Button_"))
            {
                identifier = src.name.Replace("Button_", string.Empty);
            }
            else if (src.name.StartsWith("ImageButton_"))
            {
                identifier = src.name.Replace("ImageButton_", string.Empty);
            }

            // In the macOS editor the typed text is read from the input's child label rather than
            // from what OnSubmit stored.
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                UIInput input = gameObject.GetComponentInChildren<UIInput>();
                if (input != null)
                {
                    inputText = input.gameObject.GetComponentInChildren<UILabel>().text;
                }
            }

            callback(identifier, inputText, context);
        }

        PopOff();
    }

    public void OnCancelButton()
    {
        // Does nothing when there is no cancel button or its collider is off, which is the case
        // outside ALERTING.
        if (cancelButton == null || !cancelButton.GetComponent<BoxCollider>().enabled)
        {
            return;
        }
        OnClick(cancelButton.gameObject);
    }

    public void OnSubmit(string inputString)
    {
        HNDebug.Log("AlertDialogController.OnSubmit >> " + inputString);
        inputText = inputString;
    }

    private void InitUIEventListener()
    {
        foreach (BoxCollider collider in gameObject.GetComponentsInChildren<BoxCollider>())
        {
            UIEventListener.Get(collider.gameObject).onClick = OnClick;
        }
    }

    private void PopOut()
    {
        // A leftover tween component is destroyed so that only one TweenScale drives the scale.
        if (tweenScale != null)
        {
            Destroy(tweenScale);
        }

        //pop-out the dialog
        tweenScale = tweenTarget.AddComponent<TweenScale>();
        tweenScale.method = UITweener.Method.EaseOut;
        tweenScale.duration = AlertDialogConstants.POP_ANIMATION_DURATION;
        tweenScale.from = Vector3.zero;
        tweenScale.to = Vector3.one;
        tweenScale.eventReceiver = gameObject;
        // The tween calls OnPopOutFinished by name on this object when it completes.
        tweenScale.callWhenFinished = "OnPopOutFinished";

        state = Status.POPING_OUT;
    }

    public void OnPopOutFinished()
    {
        //toggle clickable depending on the composed layout
        InitUIEventListener();
        ToggleClickable(true);

        state = Status.ALERTING;
    }

    public void PopOff()
    {
        slug = string.Empty;
        // Removes the head of the immediate queue, which is the dialog now shown; PumpAndUseData
        // only peeked at it.
        AlertDialogModule.RemoveData();

        GamePlayState.OuterPopup();

        if (tweenScale != null)
        {
            Destroy(tweenScale);
        }
        ToggleClickable(false);

        tweenScale = tweenTarget.AddComponent<TweenScale>();
        tweenScale.method = UITweener.Method.EaseIn;
        tweenScale.duration = AlertDialogConstants.POP_ANIMATION_DURATION;
        tweenScale.from = Vector3.one;
        tweenScale.to = Vector3.zero;
        tweenScale.eventReceiver = gameObject;
        tweenScale.callWhenFinished = "OnPopOffFinished";

        state = Status.POPING_OFF;
    }

    public void OnPopOffFinished()
    {
        // Clearing the collider cache makes ToggleClickable gather the colliders of the next
        // composed layout.
        colliders = null;

        if (dialogPopOffCallback != null)
        {
            dialogPopOffCallback();
        }

        state = Status.WAITING;
    }

    private bool PumpAndUseData()
    {
        AlertDialogData data = AlertDialogModule.GetNext();

        if (data == null)
        {
            return false;
        }

        slug = data.slug;
        ComposeLayout(data);

        ToggleClickable(false);

        inputText = null;
        callback = data.callbackMethod;
        context = data.callbackContext;
        dialogPopOffCallback = data.dialogPopOffCallback;

        GamePlayState.EnterPopup(data);
        return true;
    }

    private void ToggleClickable(bool clickable)
    {
        if (colliders == null)
        {
            colliders = gameObject.GetComponentsInChildren<BoxCollider>();
        }

        foreach (var c in colliders)
        {
            // Cached colliders may belong to objects destroyed since they were gathered, which
            // Unity reports as null.
            if (c != null)
            {
                c.enabled = clickable;
            }
        }
    }

    /// <summary>
    /// The segments are title and message, tutorial-guy message, input field, then buttons. The
    /// message goes into exactly one of the first two segments, and the composer drops any segment
    /// left empty.
    /// </summary>
    private void ComposeLayout(AlertDialogData data)
    {
        composer.Reset();
        colliders = null;

        composer.BeginVertical(AlertDialogConstants.ELEMENT_VERTICAL_DEFAULT_PADDING); //segment[0] - title + desc
        composer.AddElement(ElementPrimitiveType.TITLE, data.title);
        if (!data.showTutorialGuy)
        {
            composer.AddElement(ElementPrimitiveType.MESSAGE, data.message);
        }
        composer.EndVertical();

        composer.BeginVertical(AlertDialogConstants.ELEMENT_VERTICAL_DEFAULT_PADDING); //segment[1] -  tutorial guy
        if (data.showTutorialGuy)
        {
            composer.AddElement(ElementPrimitiveType.TUTORIAL_GUY_MESSAGE, data.message);
        }
        composer.EndVertical();

        composer.BeginVertical(AlertDialogConstants.ELEMENT_VERTICAL_DEFAULT_PADDING); //segment[2] - input field
        composer.AddInputElement(data.inputHint, data.keyboardType, OnSubmit);
        composer.EndVertical();

        switch (data.buttonLayout)
        {
            case TDIALOG_STYLE.AUTO:
            case TDIALOG_STYLE.LONG_BUTTONS:
                {
                    composer.BeginVertical(20);

                    foreach (var button in data.additionalButtons)
                    {
                        composer.AddElement(ElementPrimitiveType.BUTTON, button);
                    }

                    if (data.additionalButtons != null && data.additionalButtons.Count >  0)
                    {
                        // A blank title spaces the extra buttons from the confirm and cancel
                        // buttons; a single space passes the composer's empty-content check.
                        composer.AddElement(ElementPrimitiveType.TITLE, " ");
                    }

                    //When layout is empty , use default button type.
                    if (string.IsNullOrEmpty(data.cancelButtonTitle) && string.IsNullOrEmpty(data.confirmButtonTitle))
                    {
                        cancelButton = composer.AddElement(ElementPrimitiveType.BUTTON, HNStrings.Get(HNString.OK));
                    }
                    else
                    {
                        // cancelButton ends as the cancel button if one was created, otherwise as
                        // the confirm button. With confirm Buy and an empty cancel title, Buy
                        // answers the cancel action.
                        cancelButton = composer.AddElement(ElementPrimitiveType.BUTTON, data.confirmButtonTitle);
                        Transform cancel = composer.AddElement(ElementPrimitiveType.BUTTON, data.cancelButtonTitle);
                        if (cancel != null) cancelButton = cancel;
                    }

                    composer.EndVertical();
                }
                break;
            case TDIALOG_STYLE.TWO_BUTTONS:
                { //segment[3] - buttons
                    // Two 240-wide buttons side by side. If a label overflows its border, the
                    // composer stacks them vertically.
                    composer.BeginHorizontal(240);
                    composer.AddElement(ElementPrimitiveType.BUTTON, data.confirmButtonTitle);
                    cancelButton = composer.AddElement(ElementPrimitiveType.BUTTON, data.cancelButtonTitle);
                    composer.EndHorizontal();
                }
                break;
            case TDIALOG_STYLE.NEWS:
                {
                }
                break;
            case TDIALOG_STYLE.NO_BUTTONS:
                break;
            default:
                break;
        }


        composer.Finish();
    }

    public void SetLabel(string component, string title)
    {
        // Sets the text of every child label whose GameObject name equals component.
        foreach (UILabel label in gameObject.GetComponentsInChildren<UILabel>())
        {
            if (label.gameObject.name == component)
            {
                label.text = title;
            }
        }
    }
}
