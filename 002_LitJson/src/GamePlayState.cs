/*
 * Keeps the latest navigation and interaction state in one static dictionary of lowercased
 * strings, keyed by SUBSCRIPTION_TYPE, and reports it to LogSystem.LogRouter. Private setters
 * normalise each value and raise isNewVersion only when the stored value really changes.
 * UpdateAction is the single point that flushes the state. It clears the flag and sends the whole
 * dictionary. EnterScene and EnterPopup store their names before calling UpdateAction, so the name
 * and the action go out in one report.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayState
{
    public enum SUBSCRIPTION_TYPE
    {
        PREV_SCENE_NAME = 0,
        CUR_SCENE_NAME,
        POPUP_NAME,
        ACTION,
        ACTION_TRIGGER
    }

    public enum ACTION
    {
        ENTER_LEVEL_SCENE = 0,
        ENTER_NGUI_SCENE,
        ENTER_POPUP,
        CLICK,
        NONE,
        POP_UP,
        SEND,
        /// <summary>
        /// Alias with the same numeric value as CLICK, so the two are indistinguishable once
        /// stored.
        /// </summary>
        BUTTON_CLICK = CLICK
    }

    /// <summary>
    /// Dirty flag set by the setters and cleared by UpdateAction just before it logs; PrevSceneName
    /// never sets it.
    /// </summary>
    public static bool isNewVersion = false;
    private static Dictionary<SUBSCRIPTION_TYPE, string> currentState;

    static GamePlayState()
    {
        // Seeds every key so the getters and setters can index the dictionary without a
        // missing-key failure.
        currentState = new Dictionary<SUBSCRIPTION_TYPE, string>(){
            {SUBSCRIPTION_TYPE.PREV_SCENE_NAME, string.Empty},
            {SUBSCRIPTION_TYPE.CUR_SCENE_NAME, string.Empty},
            {SUBSCRIPTION_TYPE.POPUP_NAME, string.Empty},
            {SUBSCRIPTION_TYPE.ACTION, string.Empty},
            {SUBSCRIPTION_TYPE.ACTION_TRIGGER, string.Empty},
        };
    }


    public static string PrevSceneName
    {
        get { return currentState[SUBSCRIPTION_TYPE.PREV_SCENE_NAME]; }
        private set 
        { 
            var _v = value.ToLower(); 
            if (currentState[SUBSCRIPTION_TYPE.PREV_SCENE_NAME] == _v) return; 
            currentState[SUBSCRIPTION_TYPE.PREV_SCENE_NAME] = _v; 
        }
    }

    public static string CurSceneName
    {
        get { return currentState[SUBSCRIPTION_TYPE.CUR_SCENE_NAME]; }
        private set 
        { 
            if (string.IsNullOrEmpty(value)) return;

            var _v = value.ToLower();
            // Runs before the equality check, so entering the same scene twice still overwrites
            // the previous name with the current one.
            PrevSceneName = currentState[SUBSCRIPTION_TYPE.CUR_SCENE_NAME];

            // Normalise the game scene name (e.g. PavilionScene -> Pavilion) and don't change the value if no updating needed.
            if (_v.EndsWith("scene")) _v = _v.Substring(0, _v.LastIndexOf("scene"));

            // Example: "PavilionScene" becomes "pavilionscene", then "pavilion"; a second entry
            // compares equal and leaves isNewVersion untouched.
            if(currentState[SUBSCRIPTION_TYPE.CUR_SCENE_NAME] == _v) return;
            currentState[SUBSCRIPTION_TYPE.CUR_SCENE_NAME] = _v;

            // A value of just "Scene" trims to "", which is stored but not reported as new.
            if(!string.IsNullOrEmpty(_v))
            {
                isNewVersion = true;
            }
        }
    }

    public static string PopupName
    {
        get { return currentState[SUBSCRIPTION_TYPE.POPUP_NAME]; }
        private set
        {
            // Null is allowed here and marks "no popup"; storing it does not raise isNewVersion,
            // so closing a popup triggers no report.
            var _v = value != null ? value.ToLower() : null;

            if (currentState[SUBSCRIPTION_TYPE.POPUP_NAME] == _v) return;
            currentState[SUBSCRIPTION_TYPE.POPUP_NAME] = _v;

            if (_v != null)
            {
                isNewVersion = true;
            }
        }
    }

	public static ACTION Action
	{
		get {
            var action = currentState[SUBSCRIPTION_TYPE.ACTION];
            // An empty stored value (the initial state) reads as NONE.
            if (string.IsNullOrEmpty(action)) return ACTION.NONE;
            else return (ACTION)Enum.Parse(typeof(ACTION), action.ToUpper());
        }
        private set 
        {
            var action = currentState[SUBSCRIPTION_TYPE.ACTION];
            if (!string.IsNullOrEmpty(action))
            {
                action = action.ToUpper();
                var tmp = (ACTION)Enum.Parse(typeof(ACTION), action);
                if (tmp == value) return;
            }
            // Stores the enum's name text; the getter upper-cases it and parses it back.
            currentState[SUBSCRIPTION_TYPE.ACTION] = Enum.ToObject(typeof(ACTION), value).ToString();
            isNewVersion = true;
        }
	}

	public static string ActionTrigger
	{
		get { return currentState[SUBSCRIPTION_TYPE.ACTION_TRIGGER]; }
		private set 
        { 
            var _v = value.ToLower();
            // Suffixes are stripped in order: "OkButton" gives "ok", "okbtn" gives "ok", and
            // "xbtnbutton" loses both to give "x".
            if (_v.EndsWith("button")) _v = _v.Substring(0, _v.LastIndexOf("button"));
            if (_v.EndsWith("btn")) _v = _v.Substring(0, _v.LastIndexOf("btn"));
            if (currentState[SUBSCRIPTION_TYPE.ACTION_TRIGGER] == _v) return;
            currentState[SUBSCRIPTION_TYPE.ACTION_TRIGGER] = _v;
            isNewVersion = true;
        }
	}

    public static void UpdateAction(GameObject actionTrigger, ACTION action)
    {
        Action = action;
        // With a null GameObject the previous trigger stays in the state and is logged again.
        if (actionTrigger != null) ActionTrigger = actionTrigger.name;

        if(isNewVersion)
        {
            isNewVersion = false;
            LogSystem.LogRouter(currentState);
        }
    }

    public static void EnterScene(HNBaseBehaviour scene)
    {
        CurSceneName = scene.GetType().Name;
        UpdateAction(null, scene is HNNGUIScene ? ACTION.ENTER_NGUI_SCENE : ACTION.ENTER_LEVEL_SCENE);
    }
    public static void EnterPopup(AlertDialogData popupData)
    {
        // The popup is named by its slug, else its title, else its message.
        PopupName = !string.IsNullOrEmpty(popupData.slug) ? popupData.slug : !string.IsNullOrEmpty(popupData.title) ? popupData.title : popupData.message;
        UpdateAction(null, ACTION.ENTER_POPUP);
    }
    public static void OuterPopup()
    {
        PopupName = null;
    }

    public static bool CompareWithCurrentState(SUBSCRIPTION_TYPE type, string v)
    {
        // Plain string equality against the stored, already-normalised value, so callers must pass
        // lowercased, trimmed text.
        return currentState[type] == v;
    }
 }
