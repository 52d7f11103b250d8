/*
 * Shows a mission boss's detail screen and runs a challenge round trip with the server. Open
 * instantiates the prefab, assigns the boss character and pushes the scene; Start then fills in
 * the boss name and enables the challenge button. OnChallenge locks the scene and sends
 * ChallengeMissionBossMessage. A ChallengedMessage reply plays the close animation and hands off
 * to AppController, while a ChallengeFailedMessage reply unlocks everything so the player can try
 * again. waitingChallenge connects the outgoing request to its reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossDetailScene : PlayerDetailScene
{
	private bool waitingChallenge = false;
	private SaloonMissionBossCharacter bossCharacter;

	protected override void Start()
	{
		base.Start();
		EnableChallenge(true);

		// The cast must succeed, because SetBossName and OnChallenge both dereference
		// bossCharacter; Open only accepts a SaloonMissionBossCharacter, so the cast holds for
		// scenes it creates.
		bossCharacter = this.character as SaloonMissionBossCharacter;
		SetBossName();
	}

	/// <summary>
	/// Left empty so the base player-info refresh does not run; the only data this view needs is
	/// the name that SetBossName loads.
	/// </summary>
	protected override void UpdatePlayerInfo()
	{
	}

	protected void SetBossName()
	{
		string name = UserContext.instance.missionManager.GetBossDesc(bossCharacter.MissionGUID).Name;
		 
		Hashtable table = new Hashtable()
		{
			{"name", name},
		};
		
		this.viewController.LoadData(table);
	}

	public void OnChallenge(GameObject go)
	{
		Enable = false;
		waitingChallenge = true;

		SendChallengeBossMessage(bossCharacter.MissionGUID, bossCharacter.RetrieveDesc().BossID);
	}

	public bool OnChallengedMessage(ChallengedMessage msg)
	{
		// True only when this scene sent the challenge itself and the opponent id is at least
		// 1000000000.
		bool initiatedDuel = waitingChallenge && (msg.Opponent.Id >= 1000000000L);
		StartCoroutine(PrepareGoToChallengeCo(msg, initiatedDuel));
		return true;
	}

	public bool OnChallengeFailedMessage(ChallengeFailedMessage msg)
	{
		// Undoes the changes OnChallenge made: the scene is re-enabled, the challenge button comes
		// back and the character's state board is flagged for an update.
		Enable = true;
		this.character.shouldUpdateStateBoard = true;
		waitingChallenge = false;
		EnableChallenge(true);
		
		return false;
	}

	public void SendChallengeBossMessage(int missionID, long bossID)
	{
		ChallengeMissionBossMessage msg = new ChallengeMissionBossMessage();
		msg.Mission_id = missionID;
		msg.Mission_boss_id = bossID;
		SocketsManager.instance.Send(msg);
	}
	
	public IEnumerator PrepareGoToChallengeCo(ChallengedMessage msg, bool initiatedDuel)
	{
		if (character != null) {
            character.OnCloseDetail(false);
            // Waits for the length of the closing animation before AppController takes over the
            // screen.
            yield return new WaitForSeconds(character.AvatarAnimationLength("Saloon_CancellationChallengeBody"));
        }

		AppController.instance.PrepareChallenge(msg, initiatedDuel, false);
	}

	public void EnableChallenge(bool enabled)
	{
		(viewController as BossDetailSceneViewController).EnableChallenge(enabled);
	}

	public static BossDetailScene Open(SaloonMissionBossCharacter character, HNSceneManager.SCENE_TRANSITION transition, bool isBossScene = false)
	{
		GameObject go = MonoBehaviour.Instantiate(Resources.Load("NGUI/BossDetailScene")) as GameObject;
		BossDetailScene bossDetailScene = go.GetComponent<BossDetailScene>();
		
		bossDetailScene.character = character;
		bossDetailScene.isReadyToShow = false;
		
		HNSceneManager.instance.PushScene(bossDetailScene, transition);
		return bossDetailScene;
	}
}
