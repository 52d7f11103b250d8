/*
 * Builds and runs the duel screen's HUD. Awake finds three anchor objects under the UI root. Start
 * then opens each widget (HP bar, run button, prompts, tutorial head, practice settings, blood
 * splatter, lucky break) and parents it to an anchor, skipping any that the tutorial step or duel
 * scene rules out. Begin, Stop and End pass on to each widget that was created, and Unity's
 * object-to-bool test skips null fields. Outside release builds, OnGUI draws debug buttons that
 * change HP and buy or use mock items.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIScript : HNBaseBehaviour
{
    /// <summary>
    /// Filled only when no server connection is needed. OnGUI's item row and curItemIdx index into
    /// it, and it stays empty otherwise.
    /// </summary>
    List<ItemDescription> mockItems = new List<ItemDescription>();

    /// <summary>
    /// Local offsets under the top anchor, applied after the run button and player HP bar have
    /// their scale reset to one.
    /// </summary>
    private static readonly Vector3 RELATIVE_POS_RUN_BUTTON = new Vector3(-130f, -35f, 0f);
    private static readonly Vector3 RELATIVE_POS_PLAYER_HPBAR = new Vector3(-100f, -20f, 0f);

    //The scripts
    [HideInInspector]
    public Crosshair crosshair;

    //The game objects
    [HideInInspector]
    public GameObject topAnchor;
    [HideInInspector]
    public GameObject centerAnchor;
    [HideInInspector]
    public GameObject bottomAnchor;

    [HideInInspector]
    public TutorialHead tutorialHead;
    [HideInInspector]
    public PracticeSettings practiceSettings;

    public AimingPrompt aimingPrompt;
    public ReloadPrompt reloadPrompt;

    public string luckItemSlug;

    private RunButton runButton;
    private HpBar playerHpBar;
    private BloodSpatterManager bloodSpatterManager;
    private LuckyBreak luckyBreak;

    //hit parts global data.
    public static List<string> hitParts = new List<string>(){ "head", "body", "left arm", "right arm", "left foot", "right foot"};
    /// <summary>
    /// Declared after hitParts so the static initializer reads a filled list; it starts at "head",
    /// matching hitPartIndex 0.
    /// </summary>
    public static string currentHitPart = hitParts[0];
    public static int hitPartIndex = 0;

    /// <summary>
    /// Anchors are looked up here, before Start, because every Create method parents its widget to
    /// one of them. If a path is missing, Find returns null and the .gameObject access throws.
    /// </summary>
    public void Awake()
    {
        CacheReferences();

        Transform uiTrans = objectRef.transform;
        this.topAnchor = uiTrans.Find("UIRoot/UIPanel/TopAnchor").gameObject;
        this.centerAnchor = uiTrans.Find("UIRoot/UIPanel/CenterAnchor").gameObject;
        this.bottomAnchor = uiTrans.Find("UIRoot/UIPanel/BottomAnchor").gameObject;
    }

    public void Start()
    {
        // Offline sessions take their item list from GameUtils.MockItems, for use by the debug
        // buttons in OnGUI.
        if (!Settings.needConnectToServer)
        {
            mockItems = GameUtils.MockItems();
        }

        // The crosshair lives on the same object as this script, not under an anchor.
        this.crosshair = objectRef.GetComponent<Crosshair>();

        // Each Create method decides for itself whether its widget is wanted. A skipped widget
        // leaves its field null, which Begin, Stop, End and the prompt methods test for.
        CreateBloodSplatter();
        CreateReloadPrompt();
        CreateAimingPrompt();
        CreateTutorialHead();
        CreatePlayerHpBar();
        CreateRunButton();
        CreatePracticeSettings();
        if (!string.IsNullOrEmpty(this.luckItemSlug))
        {
            CreateLuckyBreak();
        }
    }

    private void CreateRunButton()
    {
        // The run button appears only once the fixed tutorial step is 27 or later. At step 26 the
        // field stays null and RunButtonIsAt returns false.
        if (TutorialUtils.currentFixedStep < 27)
        {
            return;
        }
        this.runButton = RunButton.Open();
        this.runButton.transform.parent = this.topAnchor.transform;
        this.runButton.transform.localScale = Vector3.one;
        this.runButton.transform.localPosition = RELATIVE_POS_RUN_BUTTON;
    }

    private void CreatePlayerHpBar()
    {
        // Level 1 gets no player HP bar; CreateTutorialHead uses the opposite test, so exactly one
        // of the two is created.
        if (TutorialUtils.IsLevel1)
        {
            return;
        }
        this.playerHpBar = HpBar.Open(HpBarType.player);
        this.playerHpBar.transform.parent = this.topAnchor.transform;
        this.playerHpBar.transform.localScale = Vector3.one;
        this.playerHpBar.transform.localPosition = RELATIVE_POS_PLAYER_HPBAR;
    }

    private void CreateBloodSplatter()
    {
        this.bloodSpatterManager = BloodSpatterManager.Open();
        this.bloodSpatterManager.transform.parent = this.centerAnchor.transform;
        this.bloodSpatterManager.transform.localScale = Vector3.one;
        this.bloodSpatterManager.transform.localPosition = Vector3.zero;
    }

    private void CreatePracticeSettings()
    {
        // Only practice and tutorial duel scenes get the settings panel. Anywhere else
        // practiceSettings stays null, and the reload methods and EnableSettings skip it.
        if (!(DuelManager.duelScene is PracticeDuelScene) && !(DuelManager.duelScene is TutorialDuelScene)) {
          return;
        }

        this.practiceSettings = PracticeSettings.Open();
        this.practiceSettings.transform.parent = this.topAnchor.transform;
        // Shown at 40% size, 120 units below the top anchor.
        this.practiceSettings.transform.localScale = Vector3.one * 0.4f;
        this.practiceSettings.transform.localPosition = new Vector3(0f, -120f, 0f);
        this.practiceSettings.EnableSettings();
        // A change to the aim settings re-applies the player's controls through
        // OnAimSettingsChanged.
        this.practiceSettings.OnAimSettingsChanged = OnAimSettingsChanged;
    }

    private void CreateTutorialHead()
    {
        if (!TutorialUtils.IsLevel1)
        {
            return;
        }
        this.tutorialHead = TutorialHead.Open();
        this.tutorialHead.transform.parent = this.topAnchor.transform;
        this.tutorialHead.transform.localScale = Vector3.one;
        this.tutorialHead.transform.localPosition = Vector3.zero;
    }

    private void CreateReloadPrompt()
    {
        this.reloadPrompt = ReloadPrompt.Open();
        this.reloadPrompt.transform.parent = this.centerAnchor.transform;
        this.reloadPrompt.transform.localScale = Vector3.one * 0.8f;
        this.reloadPrompt.transform.localPosition = Vector3.zero;
    }

    private void CreateAimingPrompt()
    {
        // The aiming prompt exists only while the fixed tutorial step is exactly 3.
        if (TutorialUtils.CurrentFixedStep != 3)
        {
            return;
        }
        this.aimingPrompt = AimingPrompt.Open();
        this.aimingPrompt.transform.parent = this.centerAnchor.transform;
        this.aimingPrompt.transform.localScale = Vector3.one * 0.6f;
        this.aimingPrompt.transform.localPosition = Vector3.zero;
    }

    private void CreateLuckyBreak()
    {
        // LuckyBreak.Open is handed the anchor itself rather than being parented and scaled here.
        this.luckyBreak = LuckyBreak.Open(this.luckItemSlug, this.topAnchor.transform);
    }

    private void OnAimSettingsChanged()
    {
        // Skips SetControls when either the duel scene or its player is null.
        if (DuelManager.duelScene != null && DuelManager.duelScene.player != null)
        {
            DuelManager.duelScene.player.SetControls();
        }
    }

    /// <summary>
    /// Starts each widget that exists, then the base behaviour; Stop follows the same order.
    /// </summary>
    public override void Begin()
    {
        if (this.playerHpBar)
        {
            this.playerHpBar.Begin();
        }
        if (this.bloodSpatterManager)
        {
            this.bloodSpatterManager.Begin();
        }
        if (this.runButton)
        {
            this.runButton.Begin();
        }
        if (this.tutorialHead)
        {
            this.tutorialHead.Begin();
        }
        if (this.reloadPrompt)
        {
            this.reloadPrompt.Begin();
        }
        if (this.aimingPrompt)
        {
            this.aimingPrompt.Begin();
        }
        if (this.crosshair)
        {
            this.crosshair.Begin();
        }
        if (this.luckyBreak)
        {
            this.luckyBreak.Begin();
        }

        base.Begin();
    }

    public override void Stop()
    {
        if (this.playerHpBar)
        {
            this.playerHpBar.Stop();
        }
        if (this.bloodSpatterManager)
        {
            this.bloodSpatterManager.Stop();
        }
        if (this.runButton)
        {
            this.runButton.Stop();
        }
        if (this.tutorialHead)
        {
            this.tutorialHead.Stop();
        }
        if (this.reloadPrompt)
        {
            this.reloadPrompt.Stop();
        }
        if (this.aimingPrompt)
        {
            this.aimingPrompt.Stop();
        }
        if (this.crosshair)
        {
            this.crosshair.Stop();
        }
        if (this.luckyBreak)
        {
            this.luckyBreak.Stop();
        }

        base.Stop();
    }

    public override void End()
    {
        // Clears the anchor references first, then ends each created widget and finally the base
        // behaviour.
        this.topAnchor = null;
        this.centerAnchor = null;
        this.bottomAnchor = null;
        if (this.playerHpBar)
        {
            this.playerHpBar.End();
        }
        if (this.bloodSpatterManager)
        {
            this.bloodSpatterManager.End();
        }
        if (this.runButton)
        {
            this.runButton.End();
        }
        if (this.tutorialHead) {
            this.tutorialHead.End();
        }
        if (this.reloadPrompt) {
            this.reloadPrompt.End();
        }
        if (this.aimingPrompt) {
            this.aimingPrompt.End();
        }
        if (this.crosshair) {
            this.crosshair.End();
        }
        if (this.luckyBreak) {
            this.luckyBreak.End();
        }
        base.End();
    }

    /// <summary>
    /// Practice settings are disabled while the reload prompt is up, and HideReloadPrompt turns
    /// them back on through EnableSettings.
    /// </summary>
    public void ShowReloadPrompt()
    {
        if (!this.reloadPrompt) {
          return;
        }
        if (this.practiceSettings != null)
        {
            this.practiceSettings.Disable();
        }
        this.reloadPrompt.ShowPrompt();
    }

    public void HideReloadPrompt()
    {
        if (!this.reloadPrompt) {
            return;
        }
        this.reloadPrompt.HidePrompt();
        EnableSettings();
    }

    public void ShowReloadInstruction()
    {
        if (!this.reloadPrompt) {
            return;
        }
        if (this.practiceSettings != null)
        {
            this.practiceSettings.Disable();
        }
        this.reloadPrompt.ShowInstruction();
    }

    /// <summary>
    /// Re-enables settings only if the reload prompt is not still showing. Hiding the instruction
    /// during a visible prompt leaves settings off until HideReloadPrompt runs.
    /// </summary>
    public void HideReloadInstruction()
    {
        if (!this.reloadPrompt) {
            return;
        }
        this.reloadPrompt.HideInstruction();
        if (!this.reloadPrompt.isShowingPrompt) {
            EnableSettings();
        }
    }

    /// <summary>
    /// Settings return only when a panel exists and all fixed tutorial steps are finished. During
    /// the tutorial they stay disabled after a reload prompt.
    /// </summary>
    private void EnableSettings()
    {
        if (!this.practiceSettings)
        {
            return;
        }
        if (!TutorialUtils.FixedStepsFinished)
        {
            return;
        }
        this.practiceSettings.EnableSettings();
    }

    /// <summary>
    /// Turns a screen position into a ray through cameraRef and asks the run button whether the ray
    /// hits it. Returns false when no run button was created.
    /// </summary>
    public bool RunButtonIsAt(Vector2 position)
    {
        if (!this.runButton)
        {
            return false;
        }
        Ray ray = cameraRef.ScreenPointToRay(new Vector3(position.x, position.y, 0));
        return this.runButton.HitBtn(ray);
    }

    public bool SettingsButtonAt(Vector2 position)
    {
        if (!this.practiceSettings)
        {
            return false;
        }
        Ray ray = cameraRef.ScreenPointToRay(new Vector3(position.x, position.y, 0));
        return this.practiceSettings.HitBtn(ray);
    }

    /// <summary>
    /// Relies on crosshair having been assigned in Start.
    /// </summary>
    public void ShakeCrosshair(string weaponType, bool isAiming)
    {
        crosshair.Shake(weaponType, isAiming);
    }

    /// <summary>
    /// Relies on the blood spatter manager created in Start.
    /// </summary>
    public void AddBloodSprite()
    {
        bloodSpatterManager.AddBloodSprite();
    }

    /// <summary>
    /// Debug controls, hidden in release builds, when a server connection is needed, and while this
    /// behaviour isn't running.
    /// </summary>
    public void OnGUI()
    {
        if (Settings.Release)
        {
            return;
        }

        // Layout is in reference units scaled by SCREEN_SCALE. With a scale of (2,2), the first
        // button sits at (20,120) and is 200 by 60, and the next starts 210 further right, at x
        // 230.
        float baseX = 10f * GameUtils.SCREEN_SCALE.x;
        float baseY = 60f * GameUtils.SCREEN_SCALE.y;
        float width = 100f * GameUtils.SCREEN_SCALE.x;
        float height = 30f * GameUtils.SCREEN_SCALE.y;
        float xDelta = 105f * GameUtils.SCREEN_SCALE.x;
        float yDelta = 40f * GameUtils.SCREEN_SCALE.y;

        if (Settings.needConnectToServer || !base.Running) {
          return;
        }

        if (GUI.Button(new Rect(baseX,  baseY, width, height), "Player.HP++"))
        {
            OnRecoverPlayerHp();
        }

        if (GUI.Button(new Rect(baseX + xDelta, baseY, width, height), "Opp.HP++"))
        {
            OnRecoverOppHp();
        }

        // The item row needs at least one mock item, because it indexes mockItems by curItemIdx.
        if (mockItems.Count == 0) {
          return;
        }
        ItemDescription itemDesc = mockItems[curItemIdx];
        float yPos = baseY + yDelta;

        float xPos = baseX;
        if (GUI.Button(new Rect(xPos, yPos, width, height), itemDesc.Name))
        {
            OnSwitchItem();
        }

        xPos = xPos + xDelta;
        // The label shows whether the player already holds an item: with none, a click buys one;
        // otherwise it uses the held item.
        if (GUI.Button(new Rect(xPos, yPos, width, height), DuelManager.duelScene.player.item == null ? "Buy Item" : "Use Item"))
        {
            OnBuyOrUsePlayerItem();
        }

        xPos = xPos + xDelta;
        if (GUI.Button(new Rect(xPos, yPos, width, height), DuelManager.duelScene.opponent.item == null ? "Buy Opp's Item" : "Use Opp's Item"))
        {
            OnBuyOrUseOppItem();
        }
    }

    /// <summary>
    /// Adds 40 HP to the player without conditions; the opponent only receives it while its status
    /// is Running.
    /// </summary>
    private void OnRecoverPlayerHp()
    {
        PlayerController player = DuelManager.duelScene.player;
        player.ChangeHp(40f);
    }

    private void OnRecoverOppHp()
    {
        OpponentController opp = DuelManager.duelScene.opponent;
        if (opp.status == CharacterBaseController.Status.Running)
        {
            opp.ChangeHp(40f);
        }
    }

    /// <summary>
    /// Index into mockItems. OnSwitchItem wraps it, so with three items it runs 0, 1, 2, 0.
    /// </summary>
    private int curItemIdx = 0;
    private void OnSwitchItem()
    {
        curItemIdx++;
        if (curItemIdx >= mockItems.Count)
        {
            curItemIdx = 0;
        }
    }

    /// <summary>
    /// Applies the held item to the opponent when it can apply. Otherwise, including when a held
    /// item can't apply, it is replaced by a new copy of the selected mock item created with owner
    /// true.
    /// </summary>
    private void OnBuyOrUsePlayerItem()
    {
        if (DuelManager.duelScene.player.item != null && DuelManager.duelScene.player.item.CanApply())
        {
            DuelManager.duelScene.player.item.ApplyToOpponent();
        }
        else
        {
            DuelManager.duelScene.player.item = BuyItem(mockItems[curItemIdx], true);
        }
    }

    /// <summary>
    /// An applicable opponent item is applied to the player, and a FalseTeethItem is applied to the
    /// opponent as well. Otherwise a new item is bought, with owner true only when the current item
    /// is a FalseTeethItem; a null item gives false.
    /// </summary>
    private void OnBuyOrUseOppItem()
    {
        BaseDuelItem item = DuelManager.duelScene.opponent.item;
        if (item != null && item.CanApply())
        {
            item.ApplyToPlayer();
            if (item is FalseTeethItem)
            {
                item.ApplyToOpponent();
            }
        }
        else DuelManager.duelScene.opponent.item = BuyItem(mockItems[curItemIdx], item is FalseTeethItem);
    }

    /// <summary>
    /// Builds the item through ItemUtils.Create, which chooses prefab placement and weapon by the
    /// owner flag, then starts it with Begin before the caller stores it.
    /// </summary>
    private BaseDuelItem BuyItem(ItemDescription itemDesc, bool toOpp)
    {
        BaseDuelItem item = ItemUtils.Create(itemDesc, toOpp);
        item.Begin();
        return item;
    }
}
