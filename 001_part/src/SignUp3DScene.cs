/*
 * Runs the gender-pick and name step of sign-up. Awake publishes itself through the static
 * instance, listens for taps and socket messages, and moves the two character objects found by
 * name under this scene. A tap on a character selects it, schedules the keyboard and, on the first
 * pick, slides the HUD from the hint to the name input. SignUp2DScene then calls
 * SendSSOChangeNameMessage. A successful reply rebuilds the user context and plays a comic, and
 * the comic's end advances the tutorial and switches scene. A failed reply shows an alert and
 * unlocks the HUD confirm.
 */
using UnityEngine;
using System.Collections.Generic;

public class SignUp3DScene : HN3DScene
{
    public static SignUp3DScene instance;

    public SignUp2DScene guiHud;

    public Camera renderCamera;

    public SignUpBGController backgroundController;

    private SignUpCharacter maleCharacter;
    private SignUpCharacter femaleCharacter;

    private SignUpCharacter selectedCharacter;

    /// <summary>
    /// Static, so it outlives the scene object, and Start resets it. It becomes true only after the
    /// sign-up comic ends; justSignedUp then reports it and OnTap ignores taps.
    /// </summary>
    static private bool confirming = false;

    /// <summary>
    /// Limits the HUD slide to the first successful pick; later picks only change
    /// selectedCharacter.
    /// </summary>
    private bool firstSelect = true;

    public override void Awake()
    {
        base.Awake();

        instance = this;

        // Firstly enable FingerGesture to capture tap message
        FingerGestures.Instance.enabled = true;
        FingerGestures.OnTap += OnTap;

        SocketsManager.instance.RegisterMessageHandler(this);

        // Objects named exactly "Male Character" and "Female Character" must already exist. Both
        // are reparented side by side, turned 180 degrees about Y and scaled to 0.95.
        GameObject MaleCharacterInstance = GameObject.Find("Male Character");
        MaleCharacterInstance.transform.parent = this.transform;
        MaleCharacterInstance.transform.localPosition = new Vector3(-0.65f, -0.05f, 0);
        MaleCharacterInstance.transform.localEulerAngles = Vector3.up * 180;
        MaleCharacterInstance.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
        maleCharacter = MaleCharacterInstance.GetComponent<SignUpCharacter>();

        GameObject FemaleCharacterInstance = GameObject.Find("Female Character");
        FemaleCharacterInstance.transform.parent = this.transform;
        FemaleCharacterInstance.transform.localPosition = new Vector3(0.1f, -0.05f, 0);
        FemaleCharacterInstance.transform.localEulerAngles = Vector3.up * 180;
        FemaleCharacterInstance.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
        femaleCharacter = FemaleCharacterInstance.GetComponent<SignUpCharacter>();
    }

    void Start()
    {
        LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE._12_CONFIRM_GENDER
            , LogSystem.TUTORIAL_SUBSTAGE._45_SEE_2_CHARACTERS);

        SaloonAudioController.instance.PlayStreetNoise();

        confirming = false;
    }

    static public bool justSignedUp()
    {
        return confirming;
    }

    public void OnDestroy()
    {
        FingerGestures.OnTap -= OnTap;
        SocketsManager.instance.UnregisterMessageHandler(this);

        if (maleCharacter != null &&
            maleCharacter.gameObject != null)
        {
            Destroy(maleCharacter.gameObject);
        }

        if (femaleCharacter != null &&
            femaleCharacter.gameObject != null)
        {    
            Destroy(femaleCharacter.gameObject);
        }
    }

    /// <summary>
    /// Play charachter select audio and start transition
    /// </summary>
    public void OnTap(int fingerIndex, Vector2 pos, int tapCount)
    {
        HNDebug.Log("[SignUp3DScene OnTap]");

        // ignore taps once confirmed
        if (confirming) return;

        // raycast to check whether hit the character
        Ray ray = renderCamera.ScreenPointToRay(new Vector3(pos.x, pos.y, 0));
        RaycastHit hit;
        if (!Physics.Raycast(ray, out hit))
        {
            return;
        }

        HNDebug.Log("hit is not null");

        // the hit to check whether hit character other than back ground
        if (hit.transform.tag != "AvatarCollider")
        {
            return;
        }

        HNDebug.Log("hit.transform.tag == GameUtils.AVATAR_COLLIDER_TAG");

        // Check which one be selected?
        string avatarType = NGUITools.FindInParents<AvatarAnimController>(hit.transform.gameObject).ObjectRef.name;

        // avatarType is the name of the AvatarAnimController's ObjectRef. Any name other than
        // "male" is treated as female, both in the log and when picking the character.
        LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE._12_CONFIRM_GENDER
            , LogSystem.TUTORIAL_SUBSTAGE._45_SEE_2_CHARACTERS
            , LogSystem.TUTORIAL_ACTION.TOUCH
            , avatarType == "male" ? LogSystem.TUTORIAL_CLICK_TYPE.CHARACTER_MALE : LogSystem.TUTORIAL_CLICK_TYPE.CHARACTER_FEMALE);
     
        HNDebug.Log("avatarType = " + avatarType);

        SignUpCharacter selectedCharacter = avatarType == "male" ? maleCharacter : femaleCharacter;
        SignUpCharacter otherCharacter = avatarType == "male" ? femaleCharacter : maleCharacter;;

        float timeToMove = selectedCharacter.OnSelect();
        HNDebug.Log("timeToMove = " + timeToMove);

        // If OnSelect returns 0 or less, the previous selection, keyboard timer and HUD stay
        // unchanged.
        if (timeToMove > 0)
        {
            otherCharacter.OnSelectOther(timeToMove);

            this.selectedCharacter = selectedCharacter;

            //Invoke to show keyboard since iOs5, all input method requires a touch message
            CancelInvoke("ShowKeyboard");
            // Cancelling first means quick repeated taps give one keyboard request, 1.5 seconds
            // after the last accepted tap.
            Invoke("ShowKeyboard", 1.5f);
            if (firstSelect)
            {
                StartTransition();
            }
        }
    }

    /// <summary>
    /// Show the keyboard for the name input
    /// </summary>
    void ShowKeyboard()
    {
        guiHud.ForceKeyboardToShow();
    }

    /// <summary>
    /// Do some transition
    /// </summary>
    void StartTransition()
    {
        // With no selection the HUD is not switched, and firstSelect stays true.
        if (selectedCharacter == null) return;
        guiHud.SwitchParts(true, 1.0f);

        firstSelect = false;
    }

    /// <summary>
    /// Call when confirm input and get the gender
    /// </summary>
    /// <param name="newName"></param>
    public void SendSSOChangeNameMessage(string newName)
    {
        SSOChangeNameMessage message = new SSOChangeNameMessage();
        message.Username = newName;
        // Requires a prior successful tap, because selectedCharacter is null until OnTap sets it.
        message.Is_female = selectedCharacter.isFemale;
        SocketsManager.instance.Send(message);
    }

    /// <summary>
    /// Handles the result of the name change; alerts the player when it failed
    /// </summary>
    /// <param name="msg"></param>
    public bool OnSSOChangeNameResponseMessage(SSOChangeNameResponseMessage msg)
    {
        HNDebug.Log("=====OnSSOChangeNameResponseMessage=======" + msg.Result_code);

        // Every code except SUCCESS ends in the same alert showing the server's Desc text.
        // NAME_TAKEN differs only in also logging a tutorial event.
        bool wannaAlert = false;

        switch (msg.Result_code)
        {
            case CHANGE_USERNAME_CODE.SUCCESS:

                LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE._12_CONFIRM_GENDER
                    , LogSystem.TUTORIAL_SUBSTAGE._46_TYPE_NICK
                    , LogSystem.TUTORIAL_ACTION.CONTINUE);

                HandleChangeNameSuccess(msg);
                break;

            case CHANGE_USERNAME_CODE.NAME_TAKEN:

                LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE._12_CONFIRM_GENDER
                    , LogSystem.TUTORIAL_SUBSTAGE._46_TYPE_NICK
                    , LogSystem.TUTORIAL_ACTION.NICK_ALREADY_EXISTS);

                wannaAlert = true;
                break;

            default:

                wannaAlert = true;
                break;
        }
        if (wannaAlert)
        {
            AlertDialogModule.Alert(
                HNStrings.Get(HNString.NICK_NAME_DUPLICATE)
                , msg.Desc
                , HNStrings.Get(HNString.OK)
                , null
                , null, null);
            // Clearing the HUD flag lets the player edit the name and confirm again.
            guiHud.confirming = false;
        }

        return true;
    }

    private void HandleChangeNameSuccess(SSOChangeNameResponseMessage msg)
    {
        // Builds a new context from the player in the embedded get-my-info response, with zero
        // wins and losses. That response is then passed to the shared message handler.
        UserContext userContext = new UserContext(new HNPlayer(msg.Get_my_info_resp.Player));

        HNDebug.Log("Am I Female? "+UserContext.instance.me.Is_female);
        userContext.winCount = 0;
        userContext.loseCount = 0;

        HNMessageHandler.instance.OnGetMyInfoResponseMessage(msg.Get_my_info_resp);

        //Show comic after confirming 
        List<string> comicList = new List<string>();
        comicList.Add("leave_prison");
        // The comic list holds the single entry "leave_prison" and uses no transition;
        // OnComicFinished is passed as its callback.
        ComicFullScreenScene.OpenScene(comicList, true, HNSceneManager.SCENE_TRANSITION.NONE, OnComicFinished);
    }

    public void OnComicFinished(string pageName)
    {
        // Without server sync of tutorial progress, a player already at or above
        // TutorialUtils.LEVEL_NO_TUTORIAL is set to fixed step 30. PlayerPrefs are saved before
        // the step advance below.
        if (!Settings.needSyncTUTProgressWithServer
            && UserContext.instance.me.Level >= TutorialUtils.LEVEL_NO_TUTORIAL)
        {
            TutorialUtils.CurrentFixedStep = 30;
            PlayerPrefs.Save();
        }

        if(HNTapjoyController.instance)
        {
            HNTapjoyController.instance.ReachToLevel2();
        }
        
        TutorialUtils.GoToNextFixedStep();

        float timeToMove = selectedCharacter.OnConfirm();
        Invoke("SwitchScene", 0);

        // Set after the switch is scheduled; from here OnTap ignores taps and justSignedUp returns
        // true.
        confirming = true;
    }

    private void SwitchScene()
    {
        AccountUtils.SSO_SESSION_STATUS status = AccountUtils.GetSSOSessionStatus();

        // An active or inactive linked SSO session goes straight to PreSaloonScene. Any other
        // status opens account management and stores SSO_LOGIN_AFTER_GENDER_PICKING = 1 in
        // PlayerPrefs.
        if (status == AccountUtils.SSO_SESSION_STATUS.LINKED_ACTIVE
            || status == AccountUtils.SSO_SESSION_STATUS.LINKED_INACTIVE)
        {
            HNSceneManager.instance.LoadLevel("PreSaloonScene");

        }
        else
        {
            AccountManageScene.Open(AccountUtils.SITUATION.AFTER_CONFIRM_SIGNUP);
            PlayerPrefs.SetInt("SSO_LOGIN_AFTER_GENDER_PICKING", 1);
        }
    }
}
