/*
 * Opponent profile screen built on the player detail scene. It fills its view controller with the
 * opponent's stats and tutorial lock flags, and turns button taps into socket messages for
 * shitlist, block, steal and challenge. The server responses arrive through the On...Message
 * handlers, which update the flags and checkboxes. Enable goes off when a request is sent and back
 * on when its response arrives. A challenge sets waitingChallenge until a failure resets it or a
 * ChallengedMessage starts the coroutine that leaves for the duel. A DuelResult2Message received
 * meanwhile is stored, so the coroutine shows the result screen instead of the duel.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class OpponentDetailScene : PlayerDetailScene
{
	/// <summary>
	/// Set by Open from the user's shitlist id set, except for boss scenes, and afterwards only by
	/// the shitlist add/remove responses.
	/// </summary>
	public bool shitlisted = false;
	/// <summary>
	/// Recomputed from the user's blocked id set on every UpdatePlayerInfo, then changed by the
	/// block/unblock responses.
	/// </summary>
	public bool blocked = false;
	/// <summary>
	/// True from a challenge tap until the challenge fails; while true, player state-change
	/// messages are not applied.
	/// </summary>
	bool waitingChallenge;
	public AudioClip fightSound;
	/// <summary>
	/// Reset on each challenge tap and set when a duel result arrives; PrepareGoToChallengeCo reads
	/// it to choose the duel or the result screen.
	/// </summary>
	bool challengeCancelled;
	/// <summary>
	/// Duel result kept so PrepareGoToChallengeCo can pass it to the shared message handler later.
	/// </summary>
	DuelResult2Message duelResultMessageBackup;
	
	protected override void UpdatePlayerInfo()
	{
		base.UpdatePlayerInfo();
		blocked = UserContext.instance.blockedIdSet.Contains(playerInfo.Id);
		
		// The keys and value types must match what OpponentDetailSceneViewController.LoadData
		// casts. Each ...Locked entry is the negation of ButtonCanBeUnlocked, so true means the
		// control gets locked.
		Hashtable data = new Hashtable() {
			{"name", playerInfo.Name},
			{"level", playerInfo.Level},
			{"reward", playerInfo.Bounty},
			{"gold", playerInfo.Money},
			{"wampum", playerInfo.Wampum},
			{"ranktitle", playerInfo.RankTitle},
			{"ranklevel", playerInfo.RankLevel},
			{"safebox_timer", playerInfo.Money_in_safe_expire_time},
			{"blocked", blocked},
			{"shitlisted", shitlisted},
            {"blockOppLocked", !TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.BLOCK_OPPONENT)},
            {"shitlistLocked", !TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.SHITLIST)},
            {"stealLocked", !TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.STEAL_GOLD)},
            {"viewOppRankLocked", !TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.VIEW_OPPONENT_RANK)},
            {"viewOppShitlistLocked", !TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.VIEW_OPP_SHITLIST)}
		};
		
		viewController.LoadData(data);
	}
	
	protected virtual void Start()
	{
		base.Start();

		// The challenge button is usable only while the opponent is FREE; otherwise the view shows
		// its busy label.
		EnableChallenge(playerInfo.State == PLAYER_STATE.FREE);
		(viewController as OpponentDetailSceneViewController).SetShitlistStatus(shitlisted);
		(viewController as OpponentDetailSceneViewController).SetBlockStatus(blocked);
	}
	
	void OnDestroy()
	{
		// Clears the id recorded by OnChallenge, with -1 standing for no challenged opponent.
		UserContext.instance.challengedOpponentId = -1;
	}

	public void UpdatePlayerStateBoard() {
        // The state board is touched only once the avatar node is set; before that the call is
        // skipped.
        if (character.status == CharacterBaseController.Status.AVATAR_NODE_SET)
            character.UpdateStateBoard(playerInfo.State);
	}

	public void OnShitlist(GameObject go)
	{
		// Input stays off until the matching add or remove response handler turns it back on.
		Enable = false;
		if (!shitlisted) {
			var msg = new ShitlistAddPlayerMessage() { Player_id = playerInfo.Id };
			SocketsManager.instance.Send(msg);
		} else {
			var msg = new ShitlistRemovePlayerMessage() { Player_id = playerInfo.Id };
			SocketsManager.instance.Send(msg);
		}
	}

    public void OnBlock(GameObject go)
    {
		Enable = false;
		// Acts as a toggle: block when not yet blocked, unblock otherwise. The checkbox follows
		// only once the response arrives.
		if (!blocked) {
			var msg = new BlockPlayerMessage() { Player_id = playerInfo.Id };
			SocketsManager.instance.Send(msg);
			
            // The tutorial click is logged only on the first block, because the flag is cleared
            // right after.
            if (UserContext.isFirstTimeMute) {
                LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.TUTORIAL,
                    LogSystem.TUTORIAL_SUBSTAGE.TUTORIAL_BLOCK_OPPONENT, LogSystem.TUTORIAL_ACTION.CLICK,
                    LogSystem.TUTORIAL_CLICK_TYPE.BUTTON_CLICK);
                UserContext.isFirstTimeMute = false;
            }
		} else {
			var msg = new UnblockPlayerMessage() { Player_id = playerInfo.Id };
			SocketsManager.instance.Send(msg);
		}
	}
	
	public void OnViewShitlist(GameObject go)
	{
		Enable = false;
		OpponentShitlistScene.Open(playerInfo, HNSceneManager.SCENE_TRANSITION.HORIZONTAL_BIDIRECTION);
	}

	public void OnSendTelegram(GameObject go)
	{
		Enable = false;
		HNDebug.Log("OpponentDetailScene.OnSendTelegram");
		TelegramComposeScene.OpenScene(HNSceneManager.SCENE_TRANSITION.VERTICAL_SLIDE_ON_INTO_UP,
		                               playerInfo.Id, playerInfo.Name);
	}

	public void OnViewRanking(GameObject go)
	{
		Enable = false;
		LadderScene.Open(playerInfo, LADDER_RANGE.OpponentWithNeighbours, HNSceneManager.SCENE_TRANSITION.HORIZONTAL_BIDIRECTION);
	}

	public void OnChallenge(GameObject go)
	{
		challengeCancelled = false;
		
		// Without a connection the alert and reload replace the challenge, and none of the waiting
		// state below is set.
		if (!AppController.instance.socketsManager.IsConnected()) {
			AppController.instance.ShowDisconnectAlertAndReload();
			return;
		}
		AudioController.PlaySoundClip(fightSound, AppController.instance.gameObject, true);
		Enable = false;
		// The waiting flag and the frozen state board are set before sending, so that state
		// changes arriving in reply cannot re-enable the button.
		waitingChallenge = true;
        character.shouldUpdateStateBoard = false;
		SendChallengeMessage(playerInfo.Id);
		// Remembered for the rest of the app until OnDestroy resets it to -1.
		UserContext.instance.challengedOpponentId = playerInfo.Id;
	}

	public void OnStealGold(GameObject go)
	{
		Enable = false;
		// Input comes back in OnStealMoneyResponseMessage.
		var msg = new StealMoneyMessage() { Opponent_id = playerInfo.Id, Status = PLAYER_STATUS.PS_IDLE, Scenario=STEAL_MONEY_SCENARIO.STEAL_BY_VIEW };
		SocketsManager.instance.Send(msg);
	}


	public void OnLock(GameObject go)
	{
        // The locked-feature prompt is chosen by the name of the tapped object's parent; a parent
        // name not listed here shows nothing.
        if (go.transform.parent.name == "StealGoldBbutton")
            TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.STEAL_GOLD);
		else if (go.transform.parent.name == "ShitlistButton")
			TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.SHITLIST);
		else if (go.transform.parent.name == "ViewRankingButton")
			TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.VIEW_OPPONENT_RANK);
        else if (go.transform.parent.name == "BlockButton")
            TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.BLOCK_OPPONENT);
		else if (go.transform.parent.name == "ViewShitlistButton")
            TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.VIEW_OPP_SHITLIST);
	}


	public override void SceneDidAppear()
	{
		base.SceneDidAppear();

		// Checked again on every appearance, since the opponent's state may have changed while
		// this scene was hidden.
		EnableChallenge(playerInfo.State == PLAYER_STATE.FREE);

		//highlight the challenge button for players at level 1
		if (TutorialUtils.IsLevel1) {
			TutorialMask.Instance.Show((viewController as OpponentDetailSceneViewController).challengeButton.gameObject, null, TutorialMask.PIVOT.CENTER, true);
		}
	}
	
	public bool OnPlayerStateChangeMessage(PlayerStateChangeMessage msg)
	{
		// Messages about other players are left to default handling.
		if (msg.Player_id != playerInfo.Id)
			return false;
		if (waitingChallenge)
			return false;
		// When the server says this player's state is not registered, the local state is
		// registered before the message is applied.
		if (!msg.Is_registered) {
			SendRegisterPlayerStateMessage();
		}
		
		// The cached player object is preferred, so the version check and state update act on the
		// shared copy.
		HNPlayer player = UserContext.instance.GetPlayer(playerInfo.Id);
		if (player != null) {
			playerInfo = player;
		}
		
		// A newer local version marks the message as stale. For example, local Version 5 against
		// message Version 4 returns here with nothing applied, while equal versions continue.
		if (playerInfo.Version > msg.Version) {
			return true;
		}
		
		// The timing and duel-opponent fields are copied only when the state itself changes.
		if (playerInfo.State != msg.State) {
			playerInfo.State = msg.State;
			playerInfo.In_duel_start_time = msg.In_duel_start_time;
			playerInfo.Away_start_time = msg.Away_start_time;
			playerInfo.Opp_name_in_duel = msg.Opp_name_in_duel;
		}
		
		// The button follows the message's state even when the state did not change.
		EnableChallenge(msg.State == PLAYER_STATE.FREE);
		
		return false;
	}
	
	public bool OnShitlistAddPlayerResponseMessage(ShitlistAddPlayerResponseMessage msg)
	{
		// Any non-success code also clears the flag, so the checkbox ends unchecked after a failed
		// add.
		this.Enable = true;
		if (msg.Code == GENERIC_CODE.ERROR_SUCCESS)
			shitlisted = true;
		else
			shitlisted = false;
		(viewController as OpponentDetailSceneViewController).SetShitlistStatus(shitlisted);
		return false;
	}
	
	public bool OnShitlistRemovePlayerResponseMessage(ShitlistRemovePlayerResponseMessage msg)
	{
		this.Enable = true;
		// A failed removal leaves the flag and checkbox as they were.
		if (msg.Code == GENERIC_CODE.ERROR_SUCCESS) {
			shitlisted = false;
			(viewController as OpponentDetailSceneViewController).SetShitlistStatus(shitlisted);
		}
		return false;
	}

    public bool OnBlockPlayerResponseMessage(BlockPlayerResponseMessage msg)
    {
        Enable = true;
        // Only success sets the flag and shows the confirmation dialog; a failure just restores
        // input.
        if (msg.Code == GENERIC_CODE.ERROR_SUCCESS) {
            blocked = true;
            (viewController as OpponentDetailSceneViewController).SetBlockStatus(blocked);
			AlertDialogModule.Alert(new TDialog{Desc = HNStrings.Get(211), No_btn = HNStrings.Get(0), Title = HNStrings.Get(210)});
        }
        return false;
    }

    public bool OnUnblockPlayerResponseMessage(UnblockPlayerResponseMessage msg)
    {
        Enable = true;
        if (msg.Code == GENERIC_CODE.ERROR_SUCCESS) {
            blocked = false;
            (viewController as OpponentDetailSceneViewController).SetBlockStatus(blocked);
        }
        return false;
    }

	public bool OnChallengedMessage(ChallengedMessage msg)
	{
		// True only when this scene sent a challenge and the message names this same opponent; any
		// other ChallengedMessage is treated as not initiated here.
		bool initiatedDuel = waitingChallenge && msg.Opponent.Id == playerInfo.Id;

		if (AlertDialogModule.CurrentDialog != null)
			AlertDialogModule.CurrentDialog.PopOff();

		// The scene change runs in a coroutine so the avatar's closing animation can finish first.
		StartCoroutine(PrepareGoToChallengeCo(msg, initiatedDuel));
		
		return true;	// override default handling of challenged messages
	}
	
	public bool OnChallengeFailedMessage(ChallengeFailedMessage msg)
	{
		// Undoes what OnChallenge set, so the state board and state messages work again.
		Enable = true;
        character.shouldUpdateStateBoard = true;
		waitingChallenge = false;
		EnableChallenge(playerInfo.State == PLAYER_STATE.FREE);
		return false;
	}

	public bool OnStealMoneyResponseMessage(StealMoneyResponseMessage msg)
	{
		Enable = true;
		
		// The shared handler does the general processing first; this method then only refreshes
		// this screen.
		HNMessageHandler.instance.OnStealMoneyResponseMessage(msg);
		
		// The label changes when either amount is non-zero; when both are zero it keeps its old
		// value.
		if (msg.Steal_money != 0 || msg.Opponent_money != 0) {
			//update silver
			playerInfo.Money = msg.Opponent_money;
            (viewController as OpponentDetailSceneViewController).UpdateSilverLabel(msg.Opponent_money);
		}
		
		//show the energy cost effect on the steal gold button
		if (msg.Is_cost_energy) {
			(viewController as OpponentDetailSceneViewController).ShowLoseEnergyEffect();
        }

		// Returns true because the shared handler was already called above.
		return true;
	}

	public void SendRegisterPlayerStateMessage()
	{
		// Sends the locally held state so the server records it for this player.
		var msg = new RegisterPlayerStateMessage() {
			Player_id = playerInfo.Id,
			State = playerInfo.State,
			In_duel_start_time = playerInfo.In_duel_start_time,
			Away_start_time = playerInfo.Away_start_time,
			Opp_name_in_duel = playerInfo.Opp_name_in_duel};
		SocketsManager.instance.Send(msg);
	}

	public void SendChallengeMessage(long opponentId)
	{
		var msg = new ChallengeMessage() { Opponent_id = opponentId };
		
		SocketsManager.instance.Send(msg);
	}
	
	public IEnumerator PrepareGoToChallengeCo(ChallengedMessage msg, bool initiatedDuel)
	{
        // When there is a character, its close animation plays and the coroutine waits for the
        // clip's length before leaving.
        if (character != null) {
            character.OnCloseDetail(false);
            yield return new WaitForSeconds(character.AvatarAnimationLength("Saloon_CancellationChallengeBody"));
        }
        
        // Hidden scenes are cleared before either the duel or the result screen opens.
        HNSceneManager.instance.PopAllHiddenScenes();

		// A duel result that arrived during the wait replaces the duel: the context is set up, the
		// stored result is replayed, and the result screen opens.
		if (challengeCancelled)
		{
			AppController.instance.InitializeDuelContext(msg, initiatedDuel, false);
			HNMessageHandler.instance.OnDuelResult2Message(duelResultMessageBackup);
			DuelResult.Open(false);
			yield break;
		}

		AppController.instance.PrepareChallenge(msg, initiatedDuel, false);
	}

	public void EnableChallenge(bool enabled)
	{
		(viewController as OpponentDetailSceneViewController).EnableChallenge(enabled);
	}
	
	public static void PrepareToOpen(long id, HNSceneManager.SCENE_TRANSITION transition = HNSceneManager.SCENE_TRANSITION.NONE)
	{
		//get cached player info
		HNPlayer player = UserContext.instance.GetPlayer(id);
		// Opens at once from the cache. Otherwise it only requests the player, and this method
		// does not open the scene itself.
		if (player != null) {
			Open(player, transition);
		} else {
			//pull player info from server
			var msg = new GetPlayerMessage() { Player_id = id };
			SocketsManager.instance.Send(msg);
		}
	}
	
	public static OpponentDetailScene Open(HNPlayer player, HNSceneManager.SCENE_TRANSITION transition = HNSceneManager.SCENE_TRANSITION.NONE, bool isBossScene = false)
	{
		GameObject obj = Instantiate(Resources.Load("NGUI/OpponentDetailScene")) as GameObject;
		
		OpponentDetailScene scene = obj.GetComponent<OpponentDetailScene>();
		scene.playerInfo = player;
        // Boss scenes skip the shitlist lookup, so shitlisted keeps its default of false.
        if (!isBossScene)
            scene.shitlisted = UserContext.instance.shitlistIdSet.Contains(player.Id);
		
		// PlayerDetailScene.InitCharacter sets this back to true once the avatar node is set.
		scene.isReadyToShow = false;	// should be set as soon as possible to disable shadows
		HNSceneManager.instance.PushScene(scene, transition);
		
		return scene;
	}
	
	public bool OnDuelResult2Message(DuelResult2Message msg)
	{
		//challenge cancelled
		challengeCancelled = true;
		// Handled later in PrepareGoToChallengeCo.
		duelResultMessageBackup = msg;

		return true;	// override default handling of challenged messages
	}
}
