/*
 * Runs the pre-duel challenge screen. Start plays the challenge sound, registers for socket
 * messages and spawns the background and opponent, then sets up labels, cameras and tutorial
 * masks, either at once or after a two-second delay for wildcat duels. Each frame, Update routes
 * clicks on child colliders through OnClickEvent, which maps each object's name to the run, fight,
 * selector, candidate or background handler. Update also runs a countdown that presses fight by
 * itself when the countdown reaches zero. The shared status flag is cleared by run, by fight or by
 * a duel result, and from then on run, fight and the countdown do nothing. Fighting tweens the
 * fight button away, then GoToFight sends the chosen weapon and item and loads HolsterScene.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class ChallengeScene : HN3DScene
{
    /// <summary>
    /// Set in Awake. ObjectDisplayer reaches the other displayer through this field, so it has to
    /// be assigned before any Display call.
    /// </summary>
    public static ChallengeScene instance = null;
    public GameObject part3D;
    public Camera closeShotCamera;
    public GameObject camera3DBG;

	public RunButtonScript runButton;
	public OpenSelectorButton openItemSelector;
	public OpenSelectorButton openWeaponSelector;
    public UISprite ItemsBg;
    public UISprite WeaponsBg;
	public CandidateSelectController candidateSelector;
	public ObjectDisplayer itemDisplayer;
	public ObjectDisplayer weaponDisplayer;
	public FightButton fightButton;
	public UILabel opponentNameLabel;
	public UILabel challengeReasonLabel;
	public GameObject promptingIcon;
    public GameObject ChallengeBG;
    public BoxCollider backgroundCollider;
    public GameObject opponentNormal;
    public GameObject opponentWildCat;
    private Vector3 OPPONENT_AVATAR_INIT_POSITION = new Vector3(-15f, -2f, 0.65f); // offscreen -15
    private float challengeStartTime;
    /// <summary>
    /// This is only a starting value: Start overwrites it with the duel's start countdown, and
    /// Update treats it as seconds.
    /// </summary>
    private float challengeTimeout = 10f;

	/// <summary>
	/// No code in this class sets it back to true, so once it is cleared the screen stays locked.
	/// </summary>
	private bool status = true; // if status = false, ignore all other ui control

	private GyroScript gyroScript;
    public Camera cameraRenderThird;

    private static Dictionary<string, int> dv;
    public override void Awake()
    {
        base.Awake();

        instance = this;
        // OnFightButton reads this component's rotation and stores it in UserContext.
        gyroScript = part3D.AddComponent<GyroScript>();
    }

    private string AnimationWildcatOpponentJump = "WildcatChallegeStart";


    void Start()
	{
        if (AlertDialogModule.Alerting) { AlertDialogModule.RemoveData(); }
        SaloonAudioController.instance.Stop();

        // Without a duel context nothing below can run. The game is reloaded, and Start returns
        // before it registers for messages or starts the timer.
        if (DuelContext.instance == null)
        {
            AppController.instance.ReloadGame(null, null, null);
            return;
        }

        if (!DuelContext.instance.initiatedByMe)
        {
            ChallengeAudioController.instance.PlayGetsChallengedSound();
        }
        else
        {
            ChallengeAudioController.instance.PlayChallengeSound();
        }

        // Matched by UnregisterMessageHandler in OnDestroy.
        SocketsManager.instance.RegisterMessageHandler(this);
		challengeTimeout = (float)DuelContext.instance.duelStartCountDown;
		// The countdown starts here even for wildcat duels, whose controls only appear two seconds
		// later.
		challengeStartTime = Time.time;

        HNVibrator.Vibrate();

        InitBGAndCharacter();

        // Invoke calls methods by name, so renaming PlayJumpSound, InitOther or
        // ShowChallengeButtons stops the delayed steps without a compile error. InitOther and
        // ShowChallengeButtons both run at the 2-second mark.
        if (DuelContext.instance.fromWildcat == true)
        {
            ToggleChallengeButtons(false);
            Invoke("PlayJumpSound", 1f);
            Invoke("InitOther", 2f);
            Invoke("ShowChallengeButtons", 2f);
        }
        else
        {
            InitOther();
        }

        
    }

    public void PlayJumpSound()
    {
        ChallengeAudioController.instance.PlayJumpSound();
    }

	void OnDestroy()
	{
        TutorialMask.Instance.Hide();
		SocketsManager.instance.UnregisterMessageHandler(this);
	}

    void InitCamera()
    {
        // The 3D background camera is switched on only for normal duels. The close-shot camera is
        // standardized in every case.
        if (DuelContext.instance.fromWildcat == false)
        {
            camera3DBG.SetActive(true);
            Misc.StandarizeCameraWithConstantHorFOV(camera3DBG.camera);
        }
       
        Misc.StandarizeCameraWithConstantHorFOV(closeShotCamera);
    }

    IEnumerator ShowFightButtonTutorialMask()
    {
        // Waits one frame before pointing the mask at the button.
        yield return 0;
        TutorialMask.Instance.Show(fightButton.gameObject, cameraRenderThird, true);
        TutorialMask.Instance.HideHead();
        TutorialMask.Instance.ShowArrow(TutorialMask.ARROW_TYPE.DRAGON, 0);
    }
    IEnumerator ShowSelectorTutorialMask(bool weaponOrItem)
    {
        yield return 0;
        TutorialMask.Instance.Show(weaponOrItem ? openWeaponSelector.gameObject : openItemSelector.gameObject, cameraRenderThird, true);
        // A caption is shown only on fixed steps 15 and 23. On other steps the mask appears
        // without a head text.
        if (TutorialUtils.CurrentFixedStep == 15 || TutorialUtils.CurrentFixedStep == 23)
        {
            if (weaponOrItem)
            {
                TutorialMask.Instance.ShowHead(HNStrings.Get(HNString.MASK_CHOOSE_ONE_WEAPON));
            }
            else
            {
                TutorialMask.Instance.ShowHead(HNStrings.Get(HNString.MASK_CHOOSE_ONE_ITEM));
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // search all button for OnClickEvent set
        foreach (BoxCollider box in this.gameObject.GetComponentsInChildren<BoxCollider>())
        {
            // Assigning onClick, rather than adding to it, keeps the handler from stacking over
            // frames. Colliders created later still get the handler on the next frame.
            UIEventListener.Get(box.gameObject).onClick = OnClickEvent;
        }

		// While the fixed tutorial steps are unfinished, the countdown runs only on step 26.
		if (status == false || (!TutorialUtils.FixedStepsFinished && TutorialUtils.CurrentFixedStep != 26)) { return; }

        // While disconnected, the loader and label freeze, but elapsed time keeps counting from
        // challengeStartTime.
        if (!SocketsManager.instance.IsConnected()) { return; }

		float timeElapsed = Time.time - challengeStartTime;
		// The cast truncates toward zero. For example, with a timeout of 10 and 9.4 seconds
		// elapsed, (int)0.6 gives 0, so fight fires while under a second is left.
		int timeRemaining = (int)(challengeTimeout - timeElapsed);

		// For example, 2.5 seconds into a 10-second countdown fills the loader to 0.25.
		fightButton.UpdateLoader(timeElapsed / challengeTimeout);
		candidateSelector.UpdateTimeRemaining(timeRemaining);
		if (timeRemaining <= 0) {
			OnFightButton();
		}
    }

    public void playClickSound()
    {
        if (UserContext.instance.soundEffectsSetting > 0)
        {
            AudioClip mClip = (AudioClip)Resources.Load("Other Sounds/click_on");
            AudioSource.PlayClipAtPoint(mClip, new Vector3(0, 0, 0));
            // click_off is scheduled to play after click_on's length. Each clip checks the sound
            // setting on its own, so turning sound off in between skips the second clip.
            Invoke("playClickSound2", mClip.length);
        }
    }

    public void playClickSound2()
    {
        if (UserContext.instance.soundEffectsSetting > 0)
        {
            AudioClip mClip = (AudioClip)Resources.Load("Other Sounds/click_off");
            AudioSource.PlayClipAtPoint(mClip, new Vector3(0, 0, 0));
        }
    }

    public void OnClickEvent(GameObject go)
    {
        GamePlayState.UpdateAction(go, GamePlayState.ACTION.CLICK);
        // filter name 
        // button button: "Button - OpenItemSelector"
        // button icon: "Button - OpenItemSelector Icon"
        // weapon candidate: "Candidate - Weapon 0", "Candidate - Weapon 0 background", "Candidate - Weapon 0 slider"
        // item candidate: "Candidate - Item 0", "Candidate - Item 0 background", "Candidate - Item 0 border", "Candidate - Item 0 bullets", "Candidate - Item 0 bullets background"
        // page name: "Background - Page 0"
        string goName = go.name;
        string fixedGoName = string.Empty;
        // Finds the prefix to strip so that the first word left is the command. For example,
        // "Button - OpenItemSelector Icon" becomes "OpenItemSelector".
        if (goName.StartsWith("Button"))
        {
            fixedGoName = "Button - ";
        }
        else if (goName.Contains("Candidate - "))
        {
            // slice from 0 until after the first "- "
            fixedGoName = goName.Substring(0, goName.IndexOf('-') + 2);
        }
        else if (goName.StartsWith("Background - Page"))
        {
            fixedGoName = "Background - ";
        }
        else
        {
            return;
        }
        // Only the first word after the prefix counts, so a button and its icon, or a candidate
        // and its parts, all lead to the same handler.
        string goCommand = goName.Replace(fixedGoName, string.Empty).Split(' ')[0];

        switch (goCommand)
        {
            case "OpenItemSelector":
                OnOpenSelectorButton(false);
                break;

            case "OpenWeaponSelector":
                OnOpenSelectorButton(true);
                break;

            case "Run":
                OnRunButton();
                break;

            case "Weapon":
                OnSelectObject(go, true);
                break;

            case "Item":
                OnSelectObject(go, false);
                break;

            case "Fight":
                OnFightButton();
                break;

            case "Page":
                OnTapBackground();
                break;

            // Names with no matching command are ignored.
            default:
                break;
        }
    }


    void OnRunButton()
	{
        // The first press locks the screen, so later run or fight presses are ignored.
        if (!status) { return; }
		status = false;

		runButton.Execute();
	}

	void OnFightButton()
	{
		if (status == false) { return; }

		status = false;

		ChallengeAudioController.instance.PlayFightButtonSound();
		// The gyro rotation is captured at the moment fight is pressed, before the controls are
		// hidden.
		UserContext.instance.gyroInitRotation = gyroScript.GetRotation();
		CloseSelector();
		runButton.Hide();
		openWeaponSelector.Hide();
		openItemSelector.Hide();
        promptingIcon.active = false;

        if (TutorialUtils.IsWildcat) { TutorialMask.Instance.Hide(); }

		// Animate shrinks the button and then calls GoToFight by name when the tween ends.
		fightButton.Animate();
	}

	void OnOpenSelectorButton(bool weaponOrItem)
	{
        // The background collider is on only while a selector is open. CloseSelector turns it off
        // again.
        if (backgroundCollider) { backgroundCollider.enabled = true; }
		runButton.Hide();
		fightButton.Hide();
		openWeaponSelector.Hide();
		openItemSelector.Hide();
        candidateSelector.Open(weaponOrItem);
        if (TutorialUtils.CurrentFixedStep == 15)
        {
            if (weaponOrItem)
            {
                TutorialMask.Instance.ShowHead(HNStrings.Get(HNString.MASK_CHOOSE_ONE_WEAPON_AFTER));
            }
            else
            {
                TutorialMask.Instance.ShowHead(HNStrings.Get(HNString.MASK_CHOOSE_ONE_ITEM_AFTER));
            }
        }

	    // Shows the background that matches the selector just opened and hides the other one.
	    this.HideOrShowItemWeaponBG(false, weaponOrItem);
	}

    void HideOrShowItemWeaponBG(bool bHide, bool weaponOrItem)
    {
        if (bHide)
        {
            // Setting the scale to zero hides a background without deactivating its object.
            ItemsBg.transform.localScale = new Vector3(0f, 0f, 0f);
            WeaponsBg.transform.localScale = new Vector3(0f, 0f, 0f);
        }
        else
        {
            if (weaponOrItem)
            {
                //weapons bg show
                ItemsBg.transform.localScale = new Vector3(0f, 0f, 0f);
                WeaponsBg.transform.localScale = new Vector3(240f, 48f, 1f);
            }
            else
            {
                //item bg show up
                WeaponsBg.transform.localScale = new Vector3(0f, 0f, 0f);
                ItemsBg.transform.localScale = new Vector3(240f, 48f, 1f);
            }
        }
    }

	void OnSelectObject(GameObject go, bool weaponOrItem)
	{
		// Needs a SelectableCandidate component on the clicked object.
		string slug = go.GetComponent<SelectableCandidate>().slug;

        // In the wildcat tutorial, tapping the empty item candidate does nothing, and the selector
        // stays open.
        if (TutorialUtils.IsWildcat && weaponOrItem == false && string.IsNullOrEmpty(slug))
        {
            return;
        }

        CloseSelector();
		if (weaponOrItem) {
			weaponDisplayer.Display(slug);
		} else {
			itemDisplayer.Display(slug);
		}
		ShowFightButton();
		UpdatePromptingIcon();

        if (TutorialUtils.IsWildcat)
        {
            // In the tutorial, picking a weapon on step 23 points the player at the item selector.
            // Any other pick points at the fight button.
            if (weaponOrItem && TutorialUtils.CurrentFixedStep == 23)
            {
                LogSystem.LogTutorialStage(TutorialUtils.IsMissionWildcat ? LogSystem.TUTORIAL_STAGE.MISSION_WILDCAT_INTEM_CHOOSE_ITEM_3 : LogSystem.TUTORIAL_STAGE.WILDCAT_INTEM_CHOOSE_ITEM_3, LogSystem.TUTORIAL_SUBSTAGE.DUEL_SCENE, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.ITEM_ICON);
                StartCoroutine(ShowSelectorTutorialMask(false));
            }
            else
            {
                LogSystem.LogTutorialStage(TutorialUtils.IsMissionWildcat ? LogSystem.TUTORIAL_STAGE.MISSION_WILDCAT_INTEM_CHOOSE_ITEM_3 : LogSystem.TUTORIAL_STAGE.WILDCAT_INTEM_CHOOSE_ITEM_3, LogSystem.TUTORIAL_SUBSTAGE.DUEL_SCENE, LogSystem.TUTORIAL_ACTION.CLICK, TutorialUtils.IsMissionWildcat ? LogSystem.TUTORIAL_CLICK_TYPE.WILDCAT_TUTORIAL_JUMP : LogSystem.TUTORIAL_CLICK_TYPE.ITEM_ICON);
                StartCoroutine(ShowFightButtonTutorialMask());
            }
        }
	}

	void OnTapBackground()
	{
		CloseSelector();
		ShowFightButton();
		UpdatePromptingIcon();
	}

    public void GoToFight()
    {
        // A cached duel result means the result flow has already taken over, so the scene is not
        // left from here.
        if (DuelContext.instance.cachedDuelResultMessage != null) { return; }
        if (DuelContext.instance != null && DuelContext.instance.myLuckItem != null)
        {
            HNDebug.Log("Lucky item!!! " + DuelContext.instance.myLuckItem);
        }
        // The wildcat tutorial skips the ready message and the user data update, and goes straight
        // to HolsterScene.
        if (TutorialUtils.IsWildcat)
        {
            this.OnHolsterComicDidFinished(string.Empty);
            return;
        }
        // Both calls read the displayers' current slugs, so they run before the scene load.
        SendDuelReadyMessage();
        UpdateUserData();
        HNSceneManager.instance.LoadLevel("HolsterScene");
    }

	void SendDuelReadyMessage()
	{
		DuelReadyMessage msg = new DuelReadyMessage();
		msg.Weapon_slug = weaponDisplayer.currentSlug;
        if (string.IsNullOrEmpty(msg.Weapon_slug))
        {
            // An empty weapon slug falls back to the default revolver. The item slug is sent as it
            // is, even when empty.
            msg.Weapon_slug = "rusty-revolver";
        }
		msg.Secondary_item_slug = itemDisplayer.currentSlug;
		msg.Device_type = PLAYER_DEVICE_TYPE.IOS;
		
		SocketsManager.instance.Send(msg);
	}

	void UpdateUserData()
	{
		UserContext.instance.latestUsedSecondary = itemDisplayer.currentSlug;
		UserContext.instance.Save();


		// update model
		string torso;
		string hatHair;
		Hashtable dressing;
		// object.Equals copes with null on either side. A change-dressing message is sent only
		// when the equipped weapon differs from the displayed one.
		if (GameUtils.RetrieveAvatarInfo(UserContext.instance.me.Dressing, out torso, out hatHair, out dressing)) {
			if (!object.Equals(dressing["weapon"], weaponDisplayer.currentSlug)) {
				dressing["weapon"] = weaponDisplayer.currentSlug;
				HNMessageHandler.instance.SendChangeDressingMessage(dressing);
			}
		} else {
			HNDebug.Log("ChallengeScene.UpdateUserData >> RetrieveAvatarInfo failed.");
		}
	}

    public bool OnDuelResult2Message(DuelResult2Message msg)
    {
        status = false;

        DuelContext.instance.runFromChallenge = true;
        HNMessageHandler.instance.OnDuelResult2Message(msg);
        if(WildcatScene.instance)
        {
            WildcatScene.instance.cameraObj.active = false;
        }
        
        // Every camera is switched off before the result screen opens.
        foreach (Camera cam in Camera.allCameras)
        {
            cam.enabled = false;
        }

        DuelResult.Open(false);
        // Returns true in all cases.
        return true;
    }

	void ShowFightButton()  {
		// The only case that keeps the fight button hidden is fixed step 23 with no item chosen.
		if (!string.IsNullOrEmpty(itemDisplayer.currentSlug) || TutorialUtils.CurrentFixedStep != 23) {
            fightButton.Show();
        }
	}

	void UpdatePromptingIcon()
	{
        promptingIcon.active = true; 
	}

	void CloseSelector()
	{
        // Passing true hides both backgrounds, so the second argument has no effect here.
        this.HideOrShowItemWeaponBG(true, false);

		candidateSelector.Close();

		runButton.Show();
		openWeaponSelector.Show();

        // On step 15 the item selector stays hidden.
        if (TutorialUtils.CurrentFixedStep != 15) { openItemSelector.Show(); }

        if (backgroundCollider) { backgroundCollider.enabled = false; }
	}

	/// <summary>
	/// The page name is not used. This always loads HolsterScene.
	/// </summary>
	public void OnHolsterComicDidFinished(string lastPageName)
    {
        HNSceneManager.instance.LoadLevel("HolsterScene");
	}

	void InitBGAndCharacter()
	{
        if (DuelContext.instance.fromWildcat == false)
        {
            Object.Instantiate(ChallengeBG);
        }

        if (DuelContext.instance.fromWildcat == false)
        {
            Object.Instantiate(opponentNormal);
        }
        else
        {
            Object.Instantiate(opponentWildCat);
        }
      }

	void InitOther() {
		InitCamera();
        HNLocalizationUtils.SetUILabelText(opponentNameLabel, DuelContext.instance.opponent.Name);
        HNLocalizationUtils.SetUILabelText(challengeReasonLabel, DuelContext.instance.challengeReason);
		UpdatePromptingIcon();

        if (TutorialUtils.IsWildcat)
        {
            LogSystem.LogTutorialStage(TutorialUtils.IsMissionWildcat ? LogSystem.TUTORIAL_STAGE.MISSION_WILDCAT_INTEM_CHOOSE_ITEM_3 : LogSystem.TUTORIAL_STAGE.WILDCAT_INTEM_CHOOSE_ITEM_3, LogSystem.TUTORIAL_SUBSTAGE.DUEL_SCENE);
            StartCoroutine(ShowSelectorTutorialMask(true));
        }

        // A result that came in before the scene finished setting up is handled now.
        if (DuelContext.instance.cachedDuelResultMessage != null)
        {
            OnDuelResult2Message(DuelContext.instance.cachedDuelResultMessage);
        }

        if (TutorialUtils.CurrentFixedStep == 15)
        {
            openItemSelector.Hide();
        }
	}

    void ToggleChallengeButtons(bool active)
    {
        // When showing the controls on step 15, the item selector is left as it is. Hiding the
        // controls always hides it.
        if (TutorialUtils.CurrentFixedStep != 15 || !active) { openItemSelector.gameObject.SetActive(active); }
        openWeaponSelector.gameObject.SetActive(active);

        fightButton.gameObject.SetActive(active);

        runButton.gameObject.SetActive(active);
        weaponDisplayer.gameObject.SetActive(active);
        itemDisplayer.gameObject.SetActive(active);
    }
    void ShowChallengeButtons()
    {
        ToggleChallengeButtons(true);
    }

}
