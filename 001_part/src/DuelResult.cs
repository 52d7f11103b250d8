
/*
 * Shows the outcome of a finished duel as a pushed NGUI scene, then sends the player on to the
 * next scene. Open and DoOpen load a prefab chosen by the result type, and Update then runs a
 * status counter that moves one step per frame: InitData updates shared counters and mission
 * state, RefreshPage and CreateCharacters fill the page and build both avatars, and
 * CleanPreviousScene ends leftover transition objects. Button handlers send socket requests, and
 * the On...Message handlers apply the server replies. DuelContext and UserContext are the shared
 * state read and written throughout; GoToNextScene picks the next scene in a fixed priority order,
 * and OnDestroy then resets DuelContext.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
///     This phase displays the result of the completed duel. There are three possible results: win, lose, and draw.
/// </summary>
public class DuelResult : HNNGUIScene
{
    #region Variables

    /// <summary>
    /// Update moves through these status values in this order, one per frame. Once STATUS_END is
    /// reached the switch does nothing more.
    /// </summary>
    private const int STATUS_DATA_NOT_LOAD = 0;
    private const int STATUS_DATA_LOADING = 1;
    private const int STATUS_DATA_LOADED = 2;
    private const int STATUS_END = 3;

    /// <summary>
    /// The width of head portrait camera's viewport rect. (in NGUI Camera's viewport space)
    /// </summary>
    private const float HEAD_PORTRAIT_WIDTH = 0.222f; // In NGUI 1920x1080 diplay resolution, this is a proper value for head portrait to be displayed.

    /// <summary>
    /// Holds the instance created by DoOpen. Open destroys a previous one before building a new
    /// one, and OnDestroy sets this back to null.
    /// </summary>
    public static GameObject go = null;

    public static GameObject goDailySurpise;

    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened DuelResult.
    /// </summary>
    public static DuelResult instance;

    /// <summary>
    /// Set by Open on every call and read by InitData. When true, the mission data in the duel
    /// result message is not applied. The value stays until the next Open call.
    /// </summary>
    public static bool skipMissionUpdate;

    /// <summary>
    /// Indicates which status the DuelResult is currently on.
    /// </summary>
    private int status;

    /// <summary>
    /// Holds "win", "lost", "draw" or null, as returned by GetResultType. It is set once in
    /// InitData. RefreshPage, CreateCharacters and the win/lose counting read it, and it is also
    /// passed to each character's Init.
    /// </summary>
    private string type;
    /// <summary>
    /// Starts from UserContext.shitlistIdSet in InitData. The add/remove response handlers flip it
    /// only on GENERIC_CODE.SUCCESSFUL. SendMessageToChangeShitlist uses it to choose between an
    /// add request and a remove request.
    /// </summary>
    private bool isInShitlist;

    /// <summary>
    /// Both stay null until the second Update step creates them, so every use tests them first with
    /// Unity's object-to-bool check.
    /// </summary>
    private DuelResultCharacter winnerCharacter;
    private DuelResultCharacter loserCharacter;

    private bool canStealMoney = true;

    // Features comic page varibales
    private string comicPageToShowInDuelResult;
    private string lastComicPageToShowBeforeSaloon;
    /// <summary>
    /// Becomes true in SetSceneReady, 0.2 s after SceneDidAppear. Until then Update does not
    /// prepare the head cameras, and the collect, shitlist, steal and telegram buttons return at
    /// once.
    /// </summary>
    private bool sceneIsReady = false;

    public AudioClip chickenSound;

    /// <summary>
    /// Set by ResumePendingLogic after the shitlist tutorial comic finishes. SceneDidAppear clears
    /// it and sends the shitlist change, so the deferred request goes out once, when this scene
    /// shows again.
    /// </summary>
    private bool shouldSendMessageToChangeShitlist;

    /// <summary>
    /// Set by GoToNextScene. OnDestroy calls CleanUp only when this is true, so DuelContext is
    /// reset only after the player has been routed onward.
    /// </summary>
    private bool collectedReward;

    #endregion

    #region Public Methods

    /// <summary>
    /// Sets the static instance before base.Awake runs. Multi-touch stays off until GoToNextScene
    /// turns it back on.
    /// </summary>
    public override void Awake()
    {
        instance = this;
        bDisableAutoDeleted = true;
        UICamera.allowMultiTouch = false;
        base.Awake();
    }

    /// <summary>
    /// Marks the player busy, which OnDestroy undoes. It also registers this object with both
    /// message dispatchers so the On...ResponseMessage methods below receive server replies. The
    /// collect button starts disabled; Update enables it once both head cameras are prepared.
    /// </summary>
    public void Start()
    {
        ChallengeAudioController.instance.Stop();

        HNPlayerStateManager.MarkBusy();
        CacheReferences();
        SocketsManager.instance.RegisterMessageHandler(this);
        AppController.instance.RegisterIOSMessageHandler(this);

        if ((viewController as DuelResultViewController).collectRewardBtn != null)
        {
            (viewController as DuelResultViewController).collectRewardBtn.isEnabled = false;
        }
    }

    public override void Update()
    {
        // Splits setup across three frames. Frame 1 runs InitData, which sets type. Frame 2 runs
        // RefreshPage and CreateCharacters, which both depend on type. Frame 3 runs
        // CleanPreviousScene, after the new avatars exist. Reordering these cases would make frame
        // 2 read a null type.
        switch (status)
        {
            case STATUS_DATA_NOT_LOAD:
                // Init data can only run with SocketMessageHandler!!it will send some message by itself.
                InitData();
                UpdateConsumedItems();
                status = STATUS_DATA_LOADING;
                break;
            case STATUS_DATA_LOADING:
                // RefreshPage runs first because its returned hashtable carries the "loserType"
                // value ("0", "1" or "2") that CreateCharacters passes to the loser avatar.
                CreateCharacters(RefreshPage());
                status = STATUS_DATA_LOADED;
                break;
            case STATUS_DATA_LOADED:
                CleanPreviousScene();
                status = STATUS_END;
                break;
            default:
                break;
        }

        // Each character's camera is prepared once, guarded by CameraPrepared. The viewport rect
        // is centred on the player's or the opponent's background, depending on whether that
        // character's id is the player's. Camera depth is set one above the NGUI scene camera, so
        // Unity renders the head portrait after the UI.
        if (sceneIsReady)
        {
            if (winnerCharacter && !winnerCharacter.CameraPrepared)
            {
                winnerCharacter.PrepareToShow(GetHeadCameraRect(winnerCharacter.id == UserContext.instance.me.Id),
                    Convert.ToInt32((HNSceneManager.instance.nguiSceneCamera.depth)) + 1);
            }

            if (loserCharacter && !loserCharacter.CameraPrepared)
            {
                loserCharacter.PrepareToShow(GetHeadCameraRect(loserCharacter.id == UserContext.instance.me.Id),
                    Convert.ToInt32((HNSceneManager.instance.nguiSceneCamera.depth)) + 1);
            }

            // The collect button is enabled only when both portraits are ready, which is never
            // sooner than the 0.2 s delay behind sceneIsReady.
            if (winnerCharacter && winnerCharacter.CameraPrepared
                && loserCharacter && loserCharacter.CameraPrepared
                && (viewController as DuelResultViewController).collectRewardBtn != null)
            {
                (viewController as DuelResultViewController).collectRewardBtn.isEnabled = true;
            }
        }

        base.Update();
    }

    /// <summary>
    /// The order of steps matters. UpdateUserRankInfo reads DuelContext, so it must run before
    /// CleanUp resets it. The characters are destroyed explicitly because their GameObjects are
    /// created at the root, not under this scene.
    /// </summary>
    public void OnDestroy()
    {
        go = null;

        if (winnerCharacter)
        {
            winnerCharacter.Destroy();
        }
        if (loserCharacter)
        {
            loserCharacter.Destroy();
        }
        SocketsManager.instance.UnregisterMessageHandler(this);
        AppController.instance.UnregisterIOSMessageHandler(this);
        HNPlayerStateManager.UnmarkBusy();
        UpdateUserRankInfo();
        if (collectedReward)
        {
            CleanUp();
        }
    }

    /// <summary>
    /// Copies the mission rank info from whichever side of the result carries the player's id. If
    /// the player's id is not the winner's, the loser's entry is taken.
    /// </summary>
    private void UpdateUserRankInfo()
    {
        if (DuelContext.instance != null && DuelContext.instance.cachedDuelResultMessage != null)
        {
            var winner = DuelContext.instance.cachedDuelResultMessage.Winner;
            var loser = DuelContext.instance.cachedDuelResultMessage.Loser;
            UserContext.instance.me.Mission_rank_info = winner.Id == UserContext.instance.me.Id ? winner.Mission_rank_info : loser.Mission_rank_info;
        }
    }

    /// <summary>
    /// Clears the reward-animation flag and resets DuelContext. This runs only from OnDestroy, and
    /// only after GoToNextScene.
    /// </summary>
    private void CleanUp()
    {
        UserContext.instance.needToPlayRewardAnim = false;
        // hack: clear DuelContext, if not load other local map will cause problem
        DuelContext.Reset();
    }

    /// <summary>
    /// Starts by clearing MissionScene.needAskForNewMissions and sets it back to true only when the
    /// message carries a mission reward or a rank-up. Level, reward and rank-up details are stored
    /// as pending objects on the mission manager for later scenes to show. InitData passes Append;
    /// the steal-money reply passes ForceUpdate when old mission data exists.
    /// </summary>
    private void UpdateMissionManager(MissionProgressMessageList missionProgress, MissionRankUpRewardMessage missionRankUp, MissionManager.UpdateMissionOption option = MissionManager.UpdateMissionOption.ForceUpdate)
    {
        MissionScene.needAskForNewMissions = false;
        if (missionProgress != null)
        {
            if (missionProgress.Mission_list != null)
            {
                UserContext.instance.missionManager.UpdateMissionInfo(missionProgress.Mission_list, option);
            }
            if (missionProgress.Level_info != null)
            {
                HNDebug.Log(" 11111 missionProgress.Level_info is NOT NULL");
                if (missionProgress.Level_info.Gifts != null)
                {
                    HNDebug.Log(" 11111 GIFT is NOT NULL");
                    // When there is no cached level-up message, one is created just to hold the
                    // gifts. When one exists, only its Gifts field is replaced and its other
                    // fields are kept.
                    if (UserContext.instance.lastLevelUpMessage == null)
                    {
                        UserContext.instance.lastLevelUpMessage = new LevelUpMessage();
                        UserContext.instance.lastLevelUpMessage.Gifts = missionProgress.Level_info.Gifts;
                    }
                    else
                    {
                        UserContext.instance.lastLevelUpMessage.Gifts = missionProgress.Level_info.Gifts;
                    }
                }
                UserContext.instance.missionManager.pendingMissionLevelUpInfo = new PendingMissionLevelUpInfo(missionProgress.Level_info);
            }
            if (missionProgress.Mission_reward != null)
            {
                UserContext.instance.missionManager.pendingMissionRewardInfo = new PendingMissionRewardInfo(missionProgress.Mission_reward);
                MissionScene.needAskForNewMissions = true;
            }
        }

        if (missionRankUp != null)
        {
            UserContext.instance.missionManager.pendingMissionRankUpInfo = new PendingMissionRankUpInfo(missionRankUp);
            MissionScene.needAskForNewMissions = true;
        }
    }

    #endregion

    #region Private and Protected Methods

    public void InitData()
    {
        // If the cached result message is missing, the method logs an error and returns early,
        // leaving type null. Later steps then treat the page as a loss.
        var msg = DuelContext.instance.cachedDuelResultMessage;

        if (msg == null)
        {
            HNDebug.LogError("Can not receive DuelResult2Message");
            return;
        }

        // The level-up page later reads this cached copy.
        if (msg.NewLevel != null)
        {
            UserContext.instance.lastLevelUpMessage = msg.NewLevel; // Used for display cached data in level up page.
        }

        if (!skipMissionUpdate)
        {
            UpdateMissionManager(msg.Mission_progress, msg.Mission_rankup_reward, MissionManager.UpdateMissionOption.Append);
        }

        var data = DuelContext.instance;

        UserContext.instance.dialogToShowInSaloon = msg.Dialog;

        // The result type is computed once here and reused by every later step.
        type = GetResultType(DuelContext.instance.cachedDuelResultMessage);

        // These tutorial stages are logged only when the player wins at the matching fixed
        // tutorial step.
        if (TutorialUtils.CurrentFixedStep == Convert.ToInt32(TutorialUtils.TUTORIAL_FIXED_STEPS.DUEL1_WIN_RESULT) && type == "win")
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.HUNT2_JONES, LogSystem.TUTORIAL_SUBSTAGE.HUNT2_DUEL1_WIN_RESULT_SHOW);
        }
        if (TutorialUtils.CurrentFixedStep == Convert.ToInt32(TutorialUtils.TUTORIAL_FIXED_STEPS.DUEL2_RESULT) && type == "win")
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.HUNT3_BILLY, LogSystem.TUTORIAL_SUBSTAGE.HUNT3_DUEL2_RESULT_SHOW);
        }
        // Draw codes skip this block entirely. For a winner whose level in the message differs
        // from the local one, levelUpTo is set, which makes NeedToGoToLevelUpScene true. The
        // message is also copied into UserContext, because GoToNextScene builds the level-up page
        // from there. A winner whose level is unchanged leaves both untouched.
        if (msg.Result == DUEL_RESULT_CODE.CLIENT_DID_NOT_RESPOND || msg.Result == DUEL_RESULT_CODE.NO_ONE_WINS)
        {
            // Do nothing
        }
        else if (data.me.Id == msg.Winner.Id)
        {
            // Level up.
            if (msg.Winner.Level != UserContext.instance.me.Level)
            {
                UserContext.instance.levelUpTo = msg.Winner.Level;
                UserContext.instance.cachedDuelResultMessage = data.cachedDuelResultMessage; // for display data in level up scene.
            }
        }
        else if (data.me.Id == msg.Loser.Id)
        {
            canStealMoney = false;
        }

        // afterOnePlay is set for any win. It is also set for any non-draw result whose code is
        // neither failed-to-respond case. For example, a loss with LOSER_QUIT sets it, while a
        // loss with LOSER_FAILED_TO_RESPOND does not. NeedToGoToDailySurprise reads this flag.
        if (type == "win" || (type != "draw" && msg.Result != DUEL_RESULT_CODE.LOSER_FAILED_TO_RESPOND && msg.Result != DUEL_RESULT_CODE.BOTH_PLAYERS_FAILED_TO_RESPOND))
        {
            UserContext.instance.afterOnePlay = true;
        }

        PlaySoundIfNeeded(msg);

        UpdateWinLoseCountAndPrepareToShowComic(msg);

        // Disable if opponent's level is 1.
        canStealMoney &= data.opponent.Level > 1;

        // Shitlist membership is looked up by the opponent's id.
        isInShitlist = UserContext.instance.shitlistIdSet.Contains((data.opponent.Id));

        // vibrate when lose and quit during the duel
        if (msg.Result == DUEL_RESULT_CODE.LOSER_QUIT)
        {
            // For LOSER_QUIT the device vibrates only when the player is not the loser, that is,
            // when the opponent quit.
            if (data.me.Id != msg.Loser.Id)
                HNVibrator.Vibrate();
        }
        else if (msg.Result == DUEL_RESULT_CODE.NO_ONE_WINS ||
            msg.Result == DUEL_RESULT_CODE.CLIENT_DID_NOT_RESPOND ||
            msg.Result == DUEL_RESULT_CODE.LOSER_FAILED_TO_RESPOND)
        {
            // For these three codes the device vibrates only when the current level is one of the
            // listed holster or duel scene names.
            if (AppController.instance.currentLevel == "HolsterScene" ||
                    AppController.instance.currentLevel == "DuelScene" ||
                    AppController.instance.currentLevel == "DuelSceneHK" ||
                    AppController.instance.currentLevel == "DuelSceneLA" ||
                    AppController.instance.currentLevel == "DuelScene1920s" ||
                    AppController.instance.currentLevel == "DuelSceneBikers" ||
                    AppController.instance.currentLevel == "DuelSceneMerc")
                HNVibrator.Vibrate();
        }
    }

    /// <summary>
    /// The chicken clip plays for the two failed-to-respond codes only. It is played on
    /// AppController's GameObject.
    /// </summary>
    private void PlaySoundIfNeeded(DuelResult2Message msg)
    {
        // Add sound Effect for display chicken.
        if (msg.Result == DUEL_RESULT_CODE.LOSER_FAILED_TO_RESPOND || msg.Result == DUEL_RESULT_CODE.BOTH_PLAYERS_FAILED_TO_RESPOND)
        {
            AudioController.PlaySoundClip(chickenSound, AppController.instance.gameObject, false);
        }
    }

    /// <summary>
    /// Nothing is counted when ShouldCountWinOrLose returns false. A draw or a null type also
    /// changes neither counter, because neither branch matches.
    /// </summary>
    private void UpdateWinLoseCountAndPrepareToShowComic(DuelResult2Message msg)
    {
        if (!ShouldCountWinOrLose(msg))
        {
            return;
        }
        if (type == "win")
        {
            ProcessWinMessage(msg);
        }
        if (type == "lost")
        {
            ProcessLoseMessage(msg);
        }
        HNDebug.Log("[DuelResult UpdateWinLoseCountAndPrepareToShowComic] winCount is " + UserContext.instance.winCount + ", loseCount is " + UserContext.instance.loseCount);
    }

    private void ProcessWinMessage(DuelResult2Message msg)
    {
        UserContext.instance.winCount++;
    }

    private void ProcessLoseMessage(DuelResult2Message msg)
    {
        UserContext.instance.loseCount++;
    }

    /// <summary>
    /// All three conditions must hold. The result code is not LOSER_FAILED_TO_RESPOND or
    /// CLIENT_DID_NOT_RESPOND. The opponent's id is below 1000000000, checked on the loser for a
    /// win and on the winner for a loss. The fixed tutorial steps are finished. For example, after
    /// the tutorial, a win over loser id 999999999 counts, but a win over loser id 1000000000 does
    /// not. A draw returns false.
    /// </summary>
    private static bool ShouldCountWinOrLose(DuelResult2Message msg)
    {
        return msg.Result != DUEL_RESULT_CODE.LOSER_FAILED_TO_RESPOND &&
               msg.Result != DUEL_RESULT_CODE.CLIENT_DID_NOT_RESPOND &&
               ((GetResultType(msg) == "win" && msg.Loser.Id < 1000000000L) ||
                (GetResultType(msg) == "lost" && msg.Winner.Id < 1000000000L)) &&
               TutorialUtils.FixedStepsFinished;
    }

    /// <summary>
    /// Consumed_items is decoded into a slug-to-count table. If decoding does not yield a
    /// Hashtable, an empty one is used, so nothing is subtracted. Removals are gathered first and
    /// applied after the loop, so the collection is not changed while it is being enumerated.
    /// </summary>
    private void UpdateConsumedItems()
    {
        var hash = MiniJSON.JsonDecodeFromBinary(DuelContext.instance.cachedDuelResultMessage.Consumed_items) as Hashtable;

        if (hash == null)
        {
            hash = new Hashtable();
        }

        var toRemoveItem = new List<TItemDesc>();

        // update consumables
        foreach (var item in UserContext.instance.secondaryItems)
        {
            if (hash.Contains(item.Slug))
            {
                item.Qty -= Convert.ToInt32(hash[item.Slug]);
            }

            // Any item at zero or below is removed, even one that is absent from the table. For
            // example, Qty 3 with a consumed count of 3 drops to 0 and is removed.
            if (item.Qty <= 0)
            {
                toRemoveItem.Add(item);
            }
        }



        foreach (var item in toRemoveItem)
        {
            UserContext.instance.secondaryItems.Remove(item);

            // If a removed item was the last used secondary item, that reference is cleared and
            // saved right away.
            if (UserContext.instance.latestUsedSecondary == item.Slug)
            {
                UserContext.instance.latestUsedSecondary = null;
                UserContext.instance.Save();
            }

        }

        // itemDict entries are reduced by the same consumed counts, but they are never removed
        // here.
        if (UserContext.instance.itemDict != null)
        {
            foreach (var item in UserContext.instance.itemDict)
            {
                if (hash.Contains(item.Key))
                {
                    item.Value.Owned_qty -= Convert.ToInt32(hash[item.Key]);
                }
            }
        }
    }

    /// <summary>
    /// Both avatars are built from the cached result message. A draw gives both avatars the win
    /// expression; every other result gives the loser the lose expression. The winner is created
    /// with a null loserType, and the loser takes "loserType" from the table built by RefreshPage.
    /// </summary>
    private void CreateCharacters(Hashtable data)
    {
        var msg = DuelContext.instance.cachedDuelResultMessage;

        string winnerAvatarAnimClipName;
        string loserAvatarAnimClipName;

        if (type == "draw")
        {
            winnerAvatarAnimClipName = "Result_WinExpression";
            loserAvatarAnimClipName = "Result_WinExpression";
        }
        else if (msg.Result == DUEL_RESULT_CODE.BOTH_PLAYERS_FAILED_TO_RESPOND)
        {
            winnerAvatarAnimClipName = "Result_WinExpression";
            loserAvatarAnimClipName = "Result_LoseExpression";
        }
        else
        {
            winnerAvatarAnimClipName = "Result_WinExpression";
            loserAvatarAnimClipName = "Result_LoseExpression";
        }

        var winnerId = msg.Winner.Id;

        string winnerType;
        
        string winnerWeapon;
        
        Hashtable winnerDressing;
        
        
        
        var winnerDressingData = msg.Winner.Dressing;

        // If the avatar info cannot be read from the dressing data, it falls back to defaults: a
        // type from Is_female, a "rusty-revolver" weapon, and the default dressing for that
        // gender.
        if (!GameUtils.RetrieveAvatarInfo(winnerDressingData, out winnerType, out winnerWeapon, out winnerDressing))
        {
            HNDebug.Log("DuelResult.CreateCharacters >> RetrieveAvatarInfo for winner failed, use default info instead. Pls check.");

            winnerType = msg.Winner.Is_female ? "female" : "male";
            winnerWeapon = "rusty-revolver";
            winnerDressing = GameUtils.GetDefaultDressing(msg.Winner.Is_female);
        }

        var loserId = msg.Loser.Id;
        
        string loserType;
        
        string loserWeapon;
        
        Hashtable loserDressing;
        
        
        
        var loserDressingData = msg.Loser.Dressing;

        if (!GameUtils.RetrieveAvatarInfo(loserDressingData, out loserType, out loserWeapon, out loserDressing))
        {
            HNDebug.Log("DuelResult.CreateCharacters >> RetrieveAvatarInfo for loser failed, use default info instead. Pls check.");

            loserType = msg.Loser.Is_female ? "female" : "male";
            loserWeapon = "rusty-revolver";
            loserDressing = GameUtils.GetDefaultDressing(msg.Loser.Is_female);
        }


        // Entries that do not match the avatar's gender are removed before the avatar is built
        // from the same hashtable.
        CheckAndCorrectDressing(msg.Winner.Is_female, winnerDressing);
        winnerCharacter = CreateDuelResultCharacter(true, winnerId, winnerType, winnerDressing, winnerAvatarAnimClipName, null);



        CheckAndCorrectDressing(msg.Loser.Is_female, loserDressing);
        loserCharacter = CreateDuelResultCharacter(false, loserId, loserType, loserDressing, loserAvatarAnimClipName, data["loserType"] as string);
    }

    /// <summary>
    /// The dressing which doesn't match gender in a certain range will cause avatar type mistake.
    /// We assume that all dressings have been already validated locally. Therefore, getting gender
    /// via dressing info instead of avatar type from server is reasonable.
    /// </summary>
    private void CheckAndCorrectDressing(bool isFemale, Hashtable dressing)
    {
        // Every dressing value must start with "female" for a female avatar or "male" for a male
        // one. Because "female-..." does not start with "male", female items are caught on male
        // avatars as well. For example, a male avatar with {"hat": "female-hat"} loses its hat
        // entry and logs it. Keys are gathered first because the Hashtable cannot change while its
        // Keys are enumerated.
        var wrongDressingList = new List<string>();

        foreach (string category in dressing.Keys)
        {
            if (!(dressing[category] as string).StartsWith(isFemale ? "female" : "male"))
            {
                wrongDressingList.Add(category);
            }
        }

        if (wrongDressingList.Count > 0)
        {
            var printMsg = new StringBuilder();
            printMsg.Append("Wrong dressing added to ");
            printMsg.Append(isFemale ? "female avatar." : "male avatar.");
            printMsg.Append("\n");

            // Each wrong entry adds one "category : value" log line, with line breaks only between
            // entries. The entry is removed from the dressing as it is logged.
            for (int i = 0; i < wrongDressingList.Count; i++)
            {
                printMsg.Append(wrongDressingList[i]);
                printMsg.Append(" : ");
                printMsg.Append(dressing[wrongDressingList[i]]);

                if (i < wrongDressingList.Count - 1)
                {
                    printMsg.Append("\n");
                }

                dressing.Remove(wrongDressingList[i]);
            }

            HNDebug.Log(printMsg.ToString());
        }
    }

    private DuelResultCharacter CreateDuelResultCharacter(bool isWinner, long characterId, string avatarType,
        Hashtable dressing, string exprAnimClipName, string loserType)
    {
        // Removes DEFAULT_IGNORED_CATEGORIES from the caller's hashtable itself, before the avatar
        // is built.
        for (var i = 0; i < GameUtils.DEFAULT_IGNORED_CATEGORIES.Count; i++)
        {
            var ignoredCategory = GameUtils.DEFAULT_IGNORED_CATEGORIES[i];
            if (dressing.ContainsKey(ignoredCategory))
            {
                dressing.Remove(ignoredCategory);
            }
        }

        // This local go is a new root object named "Winner" or "Loser". It is separate from the
        // static go field, and OnDestroy cleans it up through the character's Destroy.
        var go = new GameObject(isWinner ? "Winner" : "Loser");
        var character = go.AddComponent<DuelResultCharacter>();

        var isMe = UserContext.instance.me.Id == characterId;

        if (!isWinner)
        {
            HNDebug.Log("DuelResult.CreateDuelResultCharacter >> Create loser character.");
        }
        // The avatar and its children are moved to the OverlayNGUI2d layer with
        // NGUITools.SetLayer.
        var layerId = LayerMask.NameToLayer("OverlayNGUI2d");
        var avatarComponents = AvatarAssetManager.Instance.CreateAvatar(avatarType, null, dressing, Vector3.down, Color.gray, new[] { "Result" });
        NGUITools.SetLayer(avatarComponents.AvatarObject, layerId);
        character.Init(characterId, avatarComponents, exprAnimClipName, type, loserType, isMe);

        return character;
    }

    /// <summary>
    /// Calculate head portrait camera's view port rect.
    /// </summary>
    private Rect GetHeadCameraRect(bool isMe)
    {
        // The portrait is centred on myBg or opponentBg, converted to the NGUI camera's viewport
        // space. The height is the width times the aspect ratio, so the rect is square in pixels.
        // For example, with a 1920x1080 camera the aspect is about 1.778, so the height is 0.222 *
        // 1.778 ≈ 0.395. That is 0.222 * 1920 ≈ 426 px wide and 0.395 * 1080 ≈ 426 px tall.
        var viewController = (DuelResultViewController)this.viewController;
        var tf = (isMe ? viewController.myBg : viewController.opponentBg);

        var point = HNSceneManager.instance.nguiSceneCamera.WorldToViewportPoint(tf.position);
        var headCameraViewportHeight = HNSceneManager.instance.nguiSceneCamera.aspect * HEAD_PORTRAIT_WIDTH;

        return new Rect(point.x - HEAD_PORTRAIT_WIDTH / 2, point.y - headCameraViewportHeight / 2, HEAD_PORTRAIT_WIDTH, headCameraViewportHeight);
    }

    /// <summary>
    /// Portrait camera scripts are switched off while another scene covers this one, and
    /// SceneDidAppear switches them back on.
    /// </summary>
    public override void SceneWillDisappear()
    {
        base.SceneWillDisappear();

        if (winnerCharacter)
        {
            winnerCharacter.EnableOrDisableCameraScript(false);
        }
        if (loserCharacter)
        {
            loserCharacter.EnableOrDisableCameraScript(false);
        }
    }

    /// <summary>
    /// Touch on the detail tab stays off until SetSceneReady. A shitlist change deferred by the
    /// tutorial comic is sent here, once. Both portrait camera scripts are re-enabled.
    /// </summary>
    public override void SceneDidAppear()
    {
        base.SceneDidAppear();

        ((MyDetailTab)this.mMyDetailTab).EnableTouch = false;

        Messenger.Broadcast(MessengerEventType.DUEL_RESULT_DID_APPEAR);

        (viewController as DuelResultViewController).ShowTutorialMaskByComicName(comicPageToShowInDuelResult);

        if (shouldSendMessageToChangeShitlist)
        {
            shouldSendMessageToChangeShitlist = false;
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.DUEL_HOLSTER_FINISH, LogSystem.TUTORIAL_SUBSTAGE.DUEL_HOLSTER_FINISH_DID_APPEAR, LogSystem.TUTORIAL_ACTION.TUTORIAL_CLICK, LogSystem.TUTORIAL_CLICK_TYPE.YES_BTN, false);
            SendMessageToChangeShitlist();
        }

        // Unhide the store scene if it is hidden.
        if (StoreScene.instance != null)
        {
            StoreScene.instance.Unhide();
        }

        if (winnerCharacter)
        {
            winnerCharacter.EnableOrDisableCameraScript(true);
        }
        if (loserCharacter)
        {
            loserCharacter.EnableOrDisableCameraScript(true);
        }

        if (shouldSendMessageToChangeShitlist)
        {
            shouldSendMessageToChangeShitlist = false;
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.DUEL_HOLSTER_FINISH, LogSystem.TUTORIAL_SUBSTAGE.DUEL_HOLSTER_FINISH_DID_APPEAR, LogSystem.TUTORIAL_ACTION.TUTORIAL_CLICK, LogSystem.TUTORIAL_CLICK_TYPE.YES_BTN, false);
            SendMessageToChangeShitlist();
        }

        if (!TutorialUtils.AllStepsFinished && TutorialUtils.currentFixedStep >= 24)
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.TUTORIAL_FINISH, LogSystem.TUTORIAL_SUBSTAGE.FINISH_SHOW, LogSystem.TUTORIAL_ACTION.FINISH_TUTORIAL);
        }

        // Invoke looks the method up by its string name, so renaming SetSceneReady without
        // changing this string would silently stop the scene from ever becoming ready.
        Invoke("SetSceneReady", 0.2f);
    }

    /// <summary>
    /// Touch on the detail tab is turned back on only when a StoreScene instance exists. While the
    /// tutorial is unfinished, the reward arrow and the steal-button highlight are shown.
    /// </summary>
    private void SetSceneReady()
    {
        sceneIsReady = true;
        if (StoreScene.instance != null)
        {
            ((MyDetailTab)this.mMyDetailTab).EnableTouch = true;
        }

        if (!TutorialUtils.AllStepsFinished)
        {
            (viewController as DuelResultViewController).ShowArrowPointToRewardBtn();
            (viewController as DuelResultViewController).HighLightStealBtn();
        }
    }

    #region Server Response Handler

    /// <summary>
    /// Input is turned back on and the flag changes only on success. The view is refreshed either
    /// way, so a failed request leaves the old shitlist state shown. Both shitlist handlers return
    /// false, while the steal-money handler returns true.
    /// </summary>
    public bool OnShitlistAddPlayerResponseMessage(ShitlistAddPlayerResponseMessage msg)
    {
        Enable = true;

        if (msg.Code == GENERIC_CODE.SUCCESSFUL)
        {
            isInShitlist = true;
        }

        (viewController as DuelResultViewController).SetShitlistStatus(isInShitlist);

        return false;
    }

    public bool OnShitlistRemovePlayerResponseMessage(ShitlistRemovePlayerResponseMessage msg)
    {
        Enable = true;

        if (msg.Code == GENERIC_CODE.SUCCESSFUL)
        {
            isInShitlist = false;
        }

        (viewController as DuelResultViewController).SetShitlistStatus(isInShitlist);

        return false;
    }

    /// <summary>
    /// The reply is forwarded to HNMessageHandler before the energy effect and the mission update.
    /// ForceUpdate is used when old mission data exists; otherwise new data is appended.
    /// </summary>
    public bool OnStealMoneyResponseMessage(StealMoneyResponseMessage msg)
    {
        Enable = true;
        HNMessageHandler.instance.OnStealMoneyResponseMessage(msg);

        if (msg.Is_cost_energy)
        {
            (viewController as DuelResultViewController).ShowLoseEnergyEffect();
        }

        UpdateMissionManager(msg.Mission_progress, msg.Mission_rankup_reward,
            UserContext.instance.missionManager.hasOldMissionData
                ? MissionManager.UpdateMissionOption.ForceUpdate
                : MissionManager.UpdateMissionOption.Append);

        return true;
    }

    #endregion

    /// <summary>
    /// Builds the table handed to the view controller's LoadData. The same table is returned so
    /// CreateCharacters can read "loserType" from it. "isInShitList" is stored as the string "true"
    /// or "false".
    /// </summary>
    private Hashtable RefreshPage()
    {
        var ret = new Hashtable();

        ret.Add("oppName", DuelContext.instance.opponent.Name);
        ret.Add("oppLevel", DuelContext.instance.opponent.Level);
        ret.Add("oppReward", DuelContext.instance.opponent.Bounty);
        ret.Add("isInShitList", isInShitlist ? "true" : "false");

        var lockedBtns = new ArrayList();

        // While the fixed tutorial steps are unfinished, all three buttons are locked, whatever
        // ButtonCanBeUnlocked returns.
        if (!TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.FEATURES) || !TutorialUtils.FixedStepsFinished)
        {
            lockedBtns.Add("Shitlist");
            lockedBtns.Add("SendTelegramBtn");
        }

        if (!TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.MONEY) || !TutorialUtils.FixedStepsFinished)
        {
            lockedBtns.Add("StealGoldBtn");
        }

        ret["lockedBtns"] = lockedBtns;

        // Any type other than "draw" or "win", including null, gets the lose parameters.
        if (type == "draw")
        {
            AddDrawPageParams(ret);
        }
        else if (type == "win")
        {
            AddWinPageParams(ret);
        }
        else
        {
            AddLosePageParams(ret);
        }

        // The "boss" key is added only for a boss opponent; otherwise it is absent, not false.
        if (UserContext.instance.missionManager.IsBoss(DuelContext.instance.opponent.Id))
        {
            ret["boss"] = true;
        }

        viewController.LoadData(ret);

        return ret;
    }

    /// <summary>
    /// Null descriptions become empty strings. loserType "2" marks the draw case for the loser
    /// avatar.
    /// </summary>
    private void AddDrawPageParams(Hashtable data)
    {
        var msg = DuelContext.instance.cachedDuelResultMessage;

        var reason = msg.Desc1 != null ? msg.Desc1 : string.Empty;
        var details = msg.Desc2 != null ? msg.Desc2 : string.Empty;

        data.Add("reason", reason);
        data.Add("details", details);
        data.Add("loserType", "2");
    }

    private void AddWinPageParams(Hashtable data)
    {
        var msg = DuelContext.instance.cachedDuelResultMessage;

        // LOSER_FAILED_TO_RESPOND gives winType "0" and loserType "0". Other wins give winType
        // "1", with loserType "0" for BOTH_PLAYERS_FAILED_TO_RESPOND and "1" otherwise. In the "0"
        // case the weapon, item and bounty keys are not added.
        if (msg.Result == DUEL_RESULT_CODE.LOSER_FAILED_TO_RESPOND)
        {
            data.Add("winType", "0");
            data.Add("loserType", "0");
        }
        else
        {
            data.Add("winType", "1");

            if (msg.Result == DUEL_RESULT_CODE.BOTH_PLAYERS_FAILED_TO_RESPOND)
            {
                data.Add("loserType", "0");
            }
            else
            {
                data.Add("loserType", "1");
            }

            // After a challenge, or with no opponent data, the weapon is left empty.
            // runFromChallenge is cleared, so it affects only this one page.
            if (DuelContext.instance.runFromChallenge || DuelContext.instance.opponentData == null)
            {
                data.Add("weapon", string.Empty);
                DuelContext.instance.runFromChallenge = false;
            }
            else
            {
                var weapon = WeaponUtils.GetWeaponDisplayNameBySlug(DuelContext.instance.opponentData.Weapon.Slug);
                data.Add("weapon", weapon);
            }

            data.Add("secondaryItem",
                DuelContext.instance.opponentSecondaryItem == null
                    ? string.Empty
                    : ItemUtilsNew.GetDuelItemNameBySlug(DuelContext.instance.opponentSecondaryItem.Slug));
            data.Add("bounty", msg.Winner_collected_bounty.ToString());
        }

        // Line breaks are stripped from the reason so it displays as a single line.
        data.Add("reason", msg.Desc.Replace("\n", string.Empty));
    }

    private void AddLosePageParams(Hashtable data)
    {
        var msg = DuelContext.instance.cachedDuelResultMessage;

        // loserType is "0" for both failed-to-respond codes and "1" otherwise. Unlike the win
        // page, the weapon and item keys are always added here.
        if (msg.Result == DUEL_RESULT_CODE.LOSER_FAILED_TO_RESPOND || msg.Result == DUEL_RESULT_CODE.BOTH_PLAYERS_FAILED_TO_RESPOND)
        {
            data.Add("loserType", "0");
        }
        else
        {
            data.Add("loserType", "1");
        }

        // Same one-shot handling of runFromChallenge as on the win page.
        if (DuelContext.instance.runFromChallenge || DuelContext.instance.opponentData == null)
        {
            data.Add("weapon", string.Empty);
            DuelContext.instance.runFromChallenge = false;
        }
        else
        {
            var weapon = WeaponUtils.GetWeaponDisplayNameBySlug(DuelContext.instance.opponentData.Weapon.Slug);
            data.Add("weapon", weapon);
        }

        data.Add("secondaryItem",
            DuelContext.instance.opponentSecondaryItem == null
                ? string.Empty
                : ItemUtilsNew.GetDuelItemNameBySlug(DuelContext.instance.opponentSecondaryItem.Slug));
        data.Add("reason", msg.Desc.Replace("\n", string.Empty));
    }

    public void OnResultComicDidFinished(string lastPageName)
    {
        // Once the result comic finishes, the normal scene routing runs.
        GoToNextScene();
    }

    public void OnFeaturesComicDidFinished(string lastPageName)
    {
        // The comic's last page name decides which deferred action ResumePendingLogic carries out.
        ResumePendingLogic(lastPageName);
    }

    // Return to Saloon.
    public void OnReturnBtn(GameObject go)
    {
        // Leaving with the return button counts as a non-win for the tutorial step, and input is
        // turned off before routing.
        UpdateTutorial(false);
        Enable = false;
        GoToNextScene();
    }

    public void OnCollectRewardBtn(GameObject go)
    {
        // Presses before the scene is ready are ignored. Without a socket connection, DuelContext
        // is dropped and the game returns to PreSaloonScene.
        if (!sceneIsReady) return;

        TutorialMask.Instance.Hide();
        if (!AppController.instance.socketsManager.IsConnected())
        {
            DuelContext.instance = null;
            HNSceneManager.instance.LoadLevel("PreSaloonScene");
            return;
        }

        HNDebug.Log("OnCollectRewardBtn: " + TutorialUtils.CurrentFixedStep);

        Enable = false;

        // On the wildcat tutorial path, the step is advanced first. levelUpTo is set to 2 only if
        // the new step is 23 or lower, and then an UpToLevel2Message is sent.
        // OnUpToLevel2ResponseMessage continues the flow from there.
        if (TutorialUtils.IsWildcat)
        {
            LogSystem.LogTutorialStage(TutorialUtils.IsMissionWildcat ? LogSystem.TUTORIAL_STAGE.MISSION_WIN_DUEL3 : LogSystem.TUTORIAL_STAGE.HUNT3_BILLY,
                LogSystem.TUTORIAL_SUBSTAGE.DUEL_RESULT_FINISH_SHOW, LogSystem.TUTORIAL_ACTION.TUTORIAL_CLICK, LogSystem.TUTORIAL_CLICK_TYPE.COLLECT_REWARD);
            TutorialUtils.GoToNextFixedStep();
            if (TutorialUtils.CurrentFixedStep <= 23)
            {
                UserContext.instance.levelUpTo = 2;
            }
            var msg = new UpToLevel2Message();
            SocketsManager.instance.Send(msg);
        }
        else
        {
            // Outside that path, the tutorial step is treated as a win and the player's money and
            // bounty are copied from the result. The reward animation is played before routing
            // only when needToPlayRewardAnim is set.
            UpdateTutorial(true);
            UpdateUserContext();

            if (UserContext.instance.needToPlayRewardAnim)
            {
                // Collect reward first then go to next scene.
                DoCollectRewardAnimation(GoToNextScene);
            }
            else
            {
                GoToNextScene();
            }
        }
    }

    /// <summary>
    /// At fixed step 26, the step advances and the finish is logged with a win or lose click type.
    /// Otherwise, a waiting tutorial duel is processed with the same isWin value.
    /// </summary>
    private void UpdateTutorial(bool isWin)
    {
        if (TutorialUtils.CurrentFixedStep == 26)
        {
            TutorialUtils.GoToNextFixedStep();

            if (isWin)
            {
                LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.TUTORIAL_FINISH, LogSystem.TUTORIAL_SUBSTAGE.FINISH_SHOW,
                    LogSystem.TUTORIAL_ACTION.TUTORIAL_BUTTON_CLICK, LogSystem.TUTORIAL_CLICK_TYPE.FINISH_RECEIVE_REWARD);
            }
            else
            {
                LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.TUTORIAL_FINISH, LogSystem.TUTORIAL_SUBSTAGE.FINISH_SHOW,
                    LogSystem.TUTORIAL_ACTION.TUTORIAL_BUTTON_CLICK, LogSystem.TUTORIAL_CLICK_TYPE.FINISH_LOSE_COLLECT_REWARD);
            }
        }
        else if (TutorialUtils.IsWaitingDuel)
        {
            TutorialUtils.ProcessWaitingDuel(isWin);
        }
    }

    /// <summary>
    /// Replaces UserContext's cached result with a new message that sets only Reward_wampum, and
    /// stores the reply's gifts. It adds 2000 to both collected level bounty and money, and sets
    /// Level_bounty to 2000 if it is 0 or below. For example, Money 500 becomes 2500. The reward
    /// animation then leads to GoToNextScene.
    /// </summary>
    public bool OnUpToLevel2ResponseMessage(UpToLevel2ResponseMessage msg)
    {
        UserContext.instance.cachedDuelResultMessage = new DuelResult2Message();
        UserContext.instance.cachedDuelResultMessage.Reward_wampum = msg.Reward_wampum;

        UserContext.instance.me.Wampum += msg.Reward_wampum;

        if (UserContext.instance.lastLevelUpMessage == null)
        {
            UserContext.instance.lastLevelUpMessage = new LevelUpMessage();
            UserContext.instance.lastLevelUpMessage.Gifts = msg.Gifts;
        }
        else
        {
            UserContext.instance.lastLevelUpMessage.Gifts = msg.Gifts;
        }

        UserContext.instance.me.Collected_level_bounty += 2000;
        UserContext.instance.me.Money += 2000;

        if (UserContext.instance.me.Level_bounty <= 0)
        {
            UserContext.instance.me.Level_bounty = 2000;
        }

        UserContext.instance.needToPlayRewardAnim = true;
        DoCollectRewardAnimation(GoToNextScene); // Collect reward first then come to LevelUp scene.
        return true;
    }

    /// <summary>
    /// Copies the rank info field by field into a new TMissionRankInfo and also stores the
    /// message's object on the player. If the manager is still auto-completing, it finishes, closes
    /// the mission dialog and reopens MissionScene.
    /// </summary>
    public void OnMissionAutoCompleteResponseMessage(MissionAutoCompleteResponseMessage msg)
    {
        if (msg.Mission_rankup_reward != null)
        {
            UserContext.instance.missionManager.pendingMissionRankUpInfo = new PendingMissionRankUpInfo(msg.Mission_rankup_reward);
        }

        if (msg.Mission_rank_info != null)
        {
            UserContext.instance.missionManager.cachedMissionRankInfo = new TMissionRankInfo();

            UserContext.instance.missionManager.cachedMissionRankInfo.Current_points = msg.Mission_rank_info.Current_points;
            UserContext.instance.missionManager.cachedMissionRankInfo.Max_points = msg.Mission_rank_info.Max_points;
            UserContext.instance.missionManager.cachedMissionRankInfo.Rank_level = msg.Mission_rank_info.Rank_level;
            UserContext.instance.missionManager.cachedMissionRankInfo.Rank_title = msg.Mission_rank_info.Rank_title;

            UserContext.instance.me.Mission_rank_info = msg.Mission_rank_info;
        }

        if (msg.Mission_progress != null)
        {
            if (msg.Mission_progress.Mission_reward != null)
            {
                UserContext.instance.missionManager.pendingMissionRewardInfo = new PendingMissionRewardInfo(msg.Mission_progress.Mission_reward);
            }

            if (msg.Mission_progress.Level_info != null)
            {
                if (msg.Mission_progress.Level_info.Gifts != null)
                {
                    if (UserContext.instance.lastLevelUpMessage == null)
                    {
                        UserContext.instance.lastLevelUpMessage = new LevelUpMessage();
                        UserContext.instance.lastLevelUpMessage.Gifts = msg.Mission_progress.Level_info.Gifts;
                    }
                    else
                    {
                        UserContext.instance.lastLevelUpMessage.Gifts = msg.Mission_progress.Level_info.Gifts;
                    }
                }
                UserContext.instance.missionManager.pendingMissionLevelUpInfo = new PendingMissionLevelUpInfo(msg.Mission_progress.Level_info);
            }
        }

        if (msg.Mission_list != null)
        {
            UserContext.instance.missionManager.OnGetMissionInfoListResponseMessage(msg.Mission_list);
        }

        if (UserContext.instance.missionManager.IsAutoCompleting())
        {
            UserContext.instance.missionManager.finishAutoComplete();
            MissionDialogController.DestroyInstance();
            MissionScene.Open(true);
        }
    }

    /// <summary>
    /// Copies collected level bounty, money and bounty from the Winner entry of the cached result
    /// into the player's record.
    /// </summary>
    private void UpdateUserContext()
    {
        UserContext.instance.me.Collected_level_bounty = DuelContext.instance.cachedDuelResultMessage.Winner.Collected_level_bounty;
        UserContext.instance.me.Money = DuelContext.instance.cachedDuelResultMessage.Winner.Money;
        UserContext.instance.me.Bounty = DuelContext.instance.cachedDuelResultMessage.Winner.Bounty;
    }

    /// <summary>
    /// The animation is not started here. The callback is stored on the detail tab and needsUpdate
    /// is raised. Routing after the reward therefore depends on the tab calling the callback.
    /// </summary>
    private void DoCollectRewardAnimation(RewardAnimController.OnAnimFinished onAnimFinished)
    {
        ((MyDetailTab)this.mMyDetailTab).collectAnimCallback = onAnimFinished;
        UserContext.instance.needsUpdate = true;
    }

    // Shitlist button is pressed
    public void OnShitlist(GameObject go)
    {
        // Ignored before the scene is ready. If the shitlist tutorial comic is pending, the comic
        // opens and the request is deferred through ResumePendingLogic and SceneDidAppear.
        // Otherwise the change is sent at once. The pending comic page is cleared either way, so
        // the comic is offered only once.
        if (!sceneIsReady) return;

        TutorialMask.Instance.Hide();
        if (comicPageToShowInDuelResult == "shitlist")
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.TUTORIAL_ADD_SHITLIST, LogSystem.TUTORIAL_SUBSTAGE.ADD_SHITLIST_SHOW,
                LogSystem.TUTORIAL_ACTION.TUTORIAL_CLICK, LogSystem.TUTORIAL_CLICK_TYPE.YES_BTN, false);
            ComicScene.OpenScene(PAGE_TYPE.PAGE_TUTORIAL_SHITLIST, true, OnFeaturesComicDidFinished);
            comicPageToShowInDuelResult = null;
        }
        else
        {
            SendMessageToChangeShitlist();
        }
        comicPageToShowInDuelResult = null;
    }

    public void OnStealGoldBtn(GameObject go)
    {
        if (!sceneIsReady) return;

        // Input is turned off before branching. OnStealMoneyResponseMessage turns it back on when
        // the reply arrives.
        Enable = false;

        TutorialMask.Instance.Hide();

        if (comicPageToShowInDuelResult == "steal")
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.TUTORIAL_STEAL_MONEY, LogSystem.TUTORIAL_SUBSTAGE.STEAL_MONEY_SHOW,
                LogSystem.TUTORIAL_ACTION.TUTORIAL_CLICK, LogSystem.TUTORIAL_CLICK_TYPE.YES_BTN, false);
            ComicScene.OpenScene(PAGE_TYPE.PAGE_TUTORIAL_STEAL, true, OnFeaturesComicDidFinished);
            comicPageToShowInDuelResult = null;
        }
        else
        {
            // A direct press sends a non-tutorial steal; the comic path later sends one with the
            // tutorial flag set.
            SendMessageToStealMoney(false);
        }
        comicPageToShowInDuelResult = null;

        if (!TutorialUtils.AllStepsFinished && TutorialUtils.currentFixedStep >= 24)
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.TUTORIAL_FINISH, LogSystem.TUTORIAL_SUBSTAGE.FINISH_OPEN_URL,
                LogSystem.TUTORIAL_ACTION.TUTORIAL_BUTTON_CLICK, LogSystem.TUTORIAL_CLICK_TYPE.FINISH_STEAL_MONEY);
        }
    }

    public void OnSendTelegramBtn(GameObject go)
    {
        // Ignored before the scene is ready. The telegraph tutorial comic, if pending, opens
        // first, and ResumePendingLogic opens the compose scene when it finishes.
        if (!sceneIsReady) return;

        TutorialMask.Instance.Hide();
        if (comicPageToShowInDuelResult == "telegraph")
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.TUTORIAL_TELEGRAPH, LogSystem.TUTORIAL_SUBSTAGE.TELEGRAPH_SHOW,
                LogSystem.TUTORIAL_ACTION.TUTORIAL_CLICK, LogSystem.TUTORIAL_CLICK_TYPE.YES_BTN, false);
            ComicScene.OpenScene(PAGE_TYPE.PAGE_TUTORIAL_TELEGRAPH, false, OnFeaturesComicDidFinished);
            comicPageToShowInDuelResult = null;
        }
        else
        {
            Enable = false;
            TrySendingTelegram();
        }
        comicPageToShowInDuelResult = null;
    }

    public void OnAdsBtn(GameObject go)
    {
    }

    public void OnLock(GameObject go)
    {
        // The locked feature is chosen from the parent object's name. Only "StealGoldBtn" and
        // "Shitlist" produce a prompt.
        if (go.transform.parent.name == "StealGoldBtn")
        {
            TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.MONEY);
        }
        else if (go.transform.parent.name == "Shitlist")
        {
            TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.FEATURES);
        }
    }

    /// <summary>
    /// Show duel result texts and numbers animation and transit to other story.
    /// </summary>
    public void GoToNextScene()
    {
        // Multi-touch is turned back on and collectedReward is set, so OnDestroy resets
        // DuelContext. The checks below pick the first match in this order: city rewards, level
        // up, missions, daily surprise, account management, then saloon. For example, a win that
        // raised the player's level with zero creds and products opens LevelUpScene.
        UICamera.allowMultiTouch = true;
        collectedReward = true;

        var data = DuelContext.instance;

        TutorialMask.Instance.Hide();

        // A duel that gave city rewards shows them first; CityRewardScene's exit goes on as below.
        if (data != null && data.cachedDuelResultMessage != null && data.cachedDuelResultMessage.Reward_creds + data.cachedDuelResultMessage.Reward_products > 0)
        {
            // City rewards are shown when creds plus products is above 0.
            CityRewardScene.Open();
        }
        else if (NeedToGoToLevelUpScene())
        {
            // If there is no cached message to build the level-up page from, the player goes
            // straight to the saloon.
            if (UserContext.instance == null || UserContext.instance.cachedDuelResultMessage == null)
            {
                SaloonScene.Open();
                return;
            }
            // When the message carries no NewLevel, one is built from levelUpTo. Its slugs and HP
            // increase come from the last level-up message if there is one; otherwise the slugs
            // come from the cached result and the HP increase is 40.
            if (UserContext.instance.cachedDuelResultMessage.NewLevel == null)
            {
                var levelUpInfo = new LevelUpMessage();
                levelUpInfo.Level = (short)UserContext.instance.levelUpTo;

                if (UserContext.instance.lastLevelUpMessage != null)
                {
                    levelUpInfo.Equip_slugs = UserContext.instance.lastLevelUpMessage.Equip_slugs;
                    levelUpInfo.Wear_slugs = UserContext.instance.lastLevelUpMessage.Wear_slugs;
                    levelUpInfo.Hp_increase = UserContext.instance.lastLevelUpMessage.Hp_increase;
                }
                else
                {
                    levelUpInfo.Equip_slugs = UserContext.instance.cachedDuelResultMessage.Equip_slugs;
                    levelUpInfo.Wear_slugs = UserContext.instance.cachedDuelResultMessage.Wear_slugs;
                    levelUpInfo.Hp_increase = 40;
                }

                UserContext.instance.cachedDuelResultMessage.NewLevel = levelUpInfo;
            }

            LevelUpScene.Open(UserContext.instance.cachedDuelResultMessage.NewLevel, LevelUpScene.YeeHawExit.OpenNewScene);
        }
        else if (NeedToGoToMissionScene())
        {
            MissionScene.Open(false);
        }
        else if (NeedToGoToDailySurprise())
        {
            DailySurpriseScene.OpenScene(HNSceneManager.SCENE_TRANSITION.CROSS_FADE, true);

            // The busy state is forced on as the daily surprise scene opens.
            HNPlayerStateManager.ForceBusy = true;
        }
        else if (NeedToGoToAccountManageScene())
        {
            // The account scene opens with the after-first-duel-won situation.
            var situation = AccountUtils.SITUATION.AFTER_FIRST_DUEL_WON;
            AccountManageScene.Open(situation);
        }
        else
        {
            SaloonScene.Open();
        }
    }

    private LevelUpMessage CreateLevelUpInfo()
    {
        // Builds a level-up message from levelUpTo and the DuelContext result's slugs.
        // Convert.ToInt16 throws OverflowException for values outside the short range.
        return new LevelUpMessage()
        {
            Level = Convert.ToInt16(UserContext.instance.levelUpTo),
            Wear_slugs = DuelContext.instance.cachedDuelResultMessage.Wear_slugs,
            Equip_slugs = DuelContext.instance.cachedDuelResultMessage.Equip_slugs
        };
    }

    /// <summary>
    /// Returns true only after the player's first counted win in an anonymous session. The player
    /// must be the winner, ShouldCountWinOrLose must hold, and winCount must equal exactly 1. It is
    /// static so it can be called without a DuelResult instance.
    /// </summary>
    public static bool NeedToGoToAccountManageScene()
    {
        if (UserContext.instance == null || DuelContext.instance == null)
        {
            return false;
        }

        var myId = UserContext.instance.me.Id;
        var winnerId = DuelContext.instance.cachedDuelResultMessage.Winner.Id;

        return myId == winnerId && AccountUtils.HaveAnonymousSession() && ShouldCountWinOrLose(DuelContext.instance.cachedDuelResultMessage) && UserContext.instance.winCount == 1;
    }

    private bool NeedToGoToDailySurprise()
    {
        // First condition: daily surprise must be qualified.
        return UserContext.instance.afterOnePlay && UserContext.instance.dailySurpriseItem != null;
    }

    private bool NeedToGoToLevelUpScene()
    {
        if (UserContext.instance == null)
        {
            return false;
        }

        // levelUpTo is set by InitData on a level change or by the wildcat collect path; any value
        // above 0 leads to the level-up scene.
        return UserContext.instance.levelUpTo > 0;
    }

    private bool NeedToGoToMissionScene()
    {
        if (UserContext.instance == null || DuelContext.instance == null)
        {
            return false;
        }

        // Routes to missions whenever the mission manager holds old mission data.
        return UserContext.instance.missionManager.hasOldMissionData;
    }

    private void ResumePendingLogic(string comicName)
    {
        // The shitlist change is deferred until SceneDidAppear, while telegraph and steal act
        // immediately. The steal is sent with the tutorial flag set.
        if (comicName == "shitlist" && !shouldSendMessageToChangeShitlist)
        {
            shouldSendMessageToChangeShitlist = true;
        }
        else if (comicName == "telegraph")
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.TUTORIAL_TELEGRAPH, LogSystem.TUTORIAL_SUBSTAGE.TELEGRAPH_FINISH,
                LogSystem.TUTORIAL_ACTION.TUTORIAL_CLICK, LogSystem.TUTORIAL_CLICK_TYPE.GOT_IT_BTN, false);
            TrySendingTelegram();
        }
        else if (comicName == "steal")
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.TUTORIAL_STEAL_MONEY, LogSystem.TUTORIAL_SUBSTAGE.STEAL_MONEY_FINISH,
                LogSystem.TUTORIAL_ACTION.TUTORIAL_CLICK, LogSystem.TUTORIAL_CLICK_TYPE.ONWARD, false);
            SendMessageToStealMoney(true);
        }
    }

    private void SendMessageToChangeShitlist()
    {
        // Input stays off until the add or remove reply turns it back on. Whether to add or remove
        // depends on isInShitlist.
        Enable = false;

        var data = DuelContext.instance;
        if (!isInShitlist)
        {
            var msg = new ShitlistAddPlayerMessage();
            msg.Player_id = data.opponent.Id;
            SocketsManager.instance.Send(msg);
        }
        else // Remove the player from shitlist.
        {
            var msg2 = new ShitlistRemovePlayerMessage();
            msg2.Player_id = data.opponent.Id;
            SocketsManager.instance.Send(msg2);
        }
    }

    private void SendMessageToStealMoney(bool isTutorial)
    {
        // Sends a steal request against the current opponent, with the stealing status and the
        // duel scenario. OnStealMoneyResponseMessage handles the reply.
        Enable = false;

        var msg = new StealMoneyMessage();
        msg.Opponent_id = DuelContext.instance.opponent.Id;
        msg.Status = PLAYER_STATUS.STEALING;
        msg.Tutorial = isTutorial;
        msg.Scenario = STEAL_MONEY_SCENARIO.DUEL;

        SocketsManager.instance.Send(msg);
    }

    private void TrySendingTelegram()
    {
        var opp = DuelContext.instance.opponent;

        // Opens the compose scene addressed to the duel opponent by id and name.
        TelegramComposeScene.OpenScene(HNSceneManager.SCENE_TRANSITION.CROSS_FADE,
            opp.Id, opp.Name);
    }

    private void CleanPreviousScene()
    {
        // FindGameObjectsWithTag returns only active objects. Every HNBaseBehaviour on a
        // "Transition"-tagged object is ended except the DuelScene. Unused assets are then
        // unloaded.
        var allTransitionObjs = GameObject.FindGameObjectsWithTag("Transition");
        foreach (var it in allTransitionObjs)
        {
            var hnBh = it.GetComponent<HNBaseBehaviour>();
            if (hnBh && !(hnBh is DuelScene))
            {
                hnBh.End();                
            }
        }

        Resources.UnloadUnusedAssets();
    }

    private static string GetResultType(DuelResult2Message msg)
    {
        DuelContext data = DuelContext.instance;
        // Draw codes are checked first, so they return "draw" even if the player's id matches a
        // side. After that, the player's id is compared with the winner's, then the loser's. If
        // neither matches, it logs an error and returns null.
        if (msg.Result == DUEL_RESULT_CODE.CLIENT_DID_NOT_RESPOND ||
            msg.Result == DUEL_RESULT_CODE.NO_ONE_WINS)
        {
            return "draw";
        }
        if (data.me.Id == msg.Winner.Id)
        {
            return "win";
        }
        if (data.me.Id == msg.Loser.Id)
        {
            return "lost";
        }
        HNDebug.LogError("Invalid Duel Result");
        return null;
    }

    #endregion

    #region Public Static Methods

    /// <summary>
    /// Open duel result if it is necessary.
    /// </summary>
    public static void OpenDuelResultIfNeeded()
    {
        // Unlike Open, this calls DoOpen directly, without opening the store scene or going
        // through AppController's coroutine.
        if (IsNeededToShowDuelResult())
        {
            DoOpen();
        }
    }

    /// <summary>
    /// Check whether needed to open duel result scene.
    /// </summary>
    public static bool IsNeededToShowDuelResult()
    {
        // DuelContext should not be null.
        return DuelContext.instance != null ;
    }

    #endregion

    #region Private and Protected Static Methods

    public static void Open(bool skipMissionUpdate = false)
    {
        // If the current level is not StoreScene, an item list request is sent and the store scene
        // is opened beneath the result. Any previous result object is destroyed, the skip flag is
        // stored, and DoOpen is handed to AppController's CheckAndOpenDuelResult coroutine as its
        // callback.
        var goStoreScene = AppController.instance.currentLevel != "StoreScene";

        if (goStoreScene)
        {
            ListItemMessage storeListItemMesg = new ListItemMessage();
            SocketsManager.instance.Send(storeListItemMesg);
            StoreScene.Open("");
        }

        if (go != null)
        {
            Destroy(go);
        }

        DuelResult.skipMissionUpdate = skipMissionUpdate;
        AppController.instance.StartCoroutine(AppController.instance.CheckAndOpenDuelResult(DoOpen));
    }

    private static void DoOpen()
    {
        // Any parameter are missing, go back to PreSaloon.
        if (DuelContext.instance == null || DuelContext.instance.cachedDuelResultMessage == null)
        {
            HNSceneManager.instance.LoadLevel("PreSaloonScene");
            return;
        }

        // The prefab path puts the result type, passed through ToTitleCase, between
        // "NGUI/DuelResult/DuelResult" and "_Prefab". That gives a different prefab for each
        // result type.
        go = Instantiate(Resources.Load("NGUI/DuelResult/DuelResult" + GetResultType((DuelContext.instance.cachedDuelResultMessage)).ToTitleCase() + "_Prefab")) as GameObject;

        var s = go.GetComponent<DuelResult>();
        // needMyDetailTab is set before PushScene so the scene is pushed with the detail tab
        // requested.
        s.needMyDetailTab = true;
        HNSceneManager.instance.PushScene(s, HNSceneManager.SCENE_TRANSITION.CROSS_FADE);
    }

    #endregion
}
