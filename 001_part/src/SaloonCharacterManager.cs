/*
 * Builds and lays out the saloon's row of player avatars and mission bosses, and keeps the row in
 * step with the player lists in UserContext. Start queues the own id first, then every online id,
 * and starts a repeating list-players request. Update drains the add and remove lists and creates
 * at most one character per frame from initQueue. It then refreshes the top-left player board and
 * idles until a message is analysed. Removed characters leave index holes that the highest-indexed
 * character moves into. When the mission list arrives, bosses are placed beside the own avatar and
 * every player slot shifts by the static POSITION_BASE.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SaloonCharacterManager : HNBaseBehaviour, IMissionListListener {
    
    /// <summary>
    /// States of the Update loop: IDLE waits for an analysed message, HANDLING rebuilds the row
    /// each frame, and FINISHED refreshes the player board once and drops back to IDLE.
    /// </summary>
    private const int PHASE_IDLE = 0;
    private const int PHASE_HANDLING = 1;
    private const int PHASE_FINISHED = 2;
			
    /// <summary>
    /// Created characters keyed by player id; each one holds indexInSaloon, its slot in the row,
    /// from which its position is computed.
    /// </summary>
    private Dictionary<long, SaloonCharacter> characters = new Dictionary<long, SaloonCharacter>(15);

    private Camera mainCamera;
    
    private OpponentBriefView briefView;
    
    public int handlePhase = PHASE_HANDLING;
    
    /// <summary>
    /// Ids waiting for a character; UpdateInitQueue builds one per call, so creating many players
    /// is spread over several frames.
    /// </summary>
    private List<long> initQueue = new List<long>();
    /// <summary>
    /// Slot indices freed by removed characters, waiting for UpdateCharacterPositions to move the
    /// tail character into them.
    /// </summary>
    private List<int> positionHoles = new List<int>();
    
    /// <summary>
    /// Cleared by WillDisappear and set by DidAppear; while false, Update does nothing, so add and
    /// remove requests pile up in UserContext until the saloon is shown again.
    /// </summary>
    public bool shouldUpdateCharacters = true;
    
    /// <summary>
    /// Gap between neighbouring slots along the negative x axis: 5.5 on a fourth-generation iPod
    /// touch, otherwise 5.0.
    /// </summary>
    public static float POSITION_INTERVAL = iPhoneSettings.generation == iPhoneGeneration.iPodTouch4Gen ? 5.5f : 5.0f;				// position interval
    /// <summary>
    /// Start offset for player slots 1 and up; it is static and not readonly, so UpdateBosses
    /// rewrites it for every instance once the bosses are counted.
    /// </summary>
    public static float POSITION_BASE = 20f;				// position base
    public const float DEFAULT_POSITION_INTERVAL = 5f;				// position interval
    /// <summary>
    /// Fixed offset of slot 0 and of the boss slots; UpdateBosses never changes it.
    /// </summary>
    public const float DEFAULT_POSITION_BASE = 13.6f;				// position base

    public static readonly Vector3 POSITION_OF_PRACTICE = new Vector3(27.8f, -2.0f, 1.3f);
    public static readonly Vector3 POSITION_OF_WILDCAT = new Vector3(-3.1f, -0.25f, -1f);
    
    [HideInInspector]
    public WildcatCharacter wildcatCharacter;		// hide in the inspector

    public List<SaloonMissionBossCharacter> bossList = new List<SaloonMissionBossCharacter>();

    private bool wildcatInited = false;
    
    #region IMissionListListener implementations
    
    /// <summary>
    /// OnDestroy calls UnRegisterToMissionManager to undo this registration.
    /// </summary>
    public void RegisterToMissionManager() {
        HNDebug.Log("[SaloonCharacterManager] RegisterToMissionManager");
        UserContext.instance.missionManager.RegisterMissionListListener(this);
    }
    
    public void UnRegisterToMissionManager() {
        HNDebug.Log("[SaloonCharacterManager] UnRegisterToMissionManager");
        UserContext.instance.missionManager.UnRegisterMissionListListener(this);
    }
    
    /// <summary>
    /// Mission-list callback: places the bosses first so that POSITION_BASE is final, then lets the
    /// brief view build its boss entries and shift its player entries by the boss count.
    /// </summary>
    public void NotifyGetMissionList() {
        HNDebug.Log("NotifyGetMissionList");
        
        int count = UpdateBosses();
        
        if (briefView != null) {
            briefView.CreateViewsForBosses();
            briefView.RefreshViewWithOffset(count);
        }
    }
    
    #endregion
    
    #region MonoBehaviour implementations
    
    /// <summary>
    /// The own id is inserted at the front of playersNeedAddInSaloon, so when no character exists
    /// yet it is created first and gets slot 0.
    /// </summary>
    void Start () {
        CacheReferences();
        
        mainCamera = GameObject.FindWithTag("MainCamera").camera;
        
        if (!UserContext.instance.playersNeedAddInSaloon.Contains(UserContext.instance.me.Id)) {
            UserContext.instance.playersNeedAddInSaloon.Insert(0, UserContext.instance.me.Id);
        }
        // Every online id not already queued is appended after the own id; the Contains check
        // keeps an id from being queued twice.
        if (UserContext.instance.onlinePlayers.Count > 0) {
            foreach (long id in UserContext.instance.onlinePlayers.Keys) {
                if (!UserContext.instance.playersNeedAddInSaloon.Contains(id)) {
                    UserContext.instance.playersNeedAddInSaloon.Add(id);
                }
            }
        }
        
        // Starts in HANDLING so the first Update frames drain the queued ids without waiting for a
        // message.
        handlePhase = PHASE_HANDLING;
        
        // start listing board message loop
        // actually this is a condition checking loop
        InvokeRepeating("SendListPlayersRequest", 0f, AppController.instance.GetIntConfig("listPlayersInterval", 5));
        
        // Offline play adds three mock players so the row is not empty.
        if (!Settings.needConnectToServer) {
            MockPlayers(UserContext.instance.me.Id, 3); //3 times of yourself
        }
        
        base.Begin();
        
        // Because SaloonCharacterManager is the last one of Saloon prefab init list.
        //  Other stuff are all ready.
        //      So we delay brief view activeness so it can display this shit.
        if (briefView != null) {
            briefView.StartDelayed();
        }
    }
    
    void Update () {
        // Nothing runs until the base phase is Running and the shared avatar assets are prepared,
        // so character creation never starts early.
        if (phase != BehaviourPhase.Running)
            return;
        
        if (!AvatarAssetManager.Instance.basePrepared)
            return;
        
        if (!shouldUpdateCharacters)
            return;
        
        // HANDLING calls UpdateCharacters every frame until UpdateInitQueue reports the queue
        // empty.
        switch(handlePhase) {
            case PHASE_IDLE:
                // A rebuild happens only when PopMessageAndAnalyze returns true; otherwise idle
                // frames do no work.
                if (HNMessageHandler.instance.PopMessageAndAnalyze()) {
                    UpdateCharacters();
                }
                break;
            case PHASE_HANDLING:
                UpdateCharacters();
                break;
            case PHASE_FINISHED:
                UpdateBriefView();				// update hierarchy (player list) in the top left corner
                break;
        }
    }
    
    void OnDestroy() {
        // Stops the repeating request started in Start.
        CancelInvoke("SendListPlayersRequest");
        
        UnRegisterToMissionManager();
    }
    
    #endregion
    
    #region Character constructors
    
    /// <summary>
    /// Looks up the player by id and delegates to the overload below; when UserContext has no such
    /// player it logs a warning and returns null, and UpdateInitQueue then skips that id.
    /// </summary>
    public static SaloonCharacter CreateCharacter(long id, int index, Transform parentTransform,
                                                    int tutorialCharacterLevel, CharacterPhysicalCondition physicalCondition) 
    {
        HNPlayer playerInfo = UserContext.instance.GetPlayer(id);
        
        if (playerInfo == null) {
            HNDebug.LogWarning("Warning, can't find character with id: " + id);
            return null;
        }
        
        return CreateCharacter(playerInfo, index, parentTransform, tutorialCharacterLevel, physicalCondition);
    }
    
    /// <summary>
    /// Creates a GameObject named Me or Opponent_&lt;id&gt;, builds its avatar and places it at
    /// CalculatePosition(index) under parentTransform; the avatar comes from the player's stored
    /// dressing, with fallbacks when that data is unusable.
    /// </summary>
    public static SaloonCharacter CreateCharacter(HNPlayer playerInfo, int index, Transform parentTransform,
                                                    int tutorialCharacterLevel, CharacterPhysicalCondition physicalCondition)
    {
        string avatarType = null;
        string weaponSlug = null;
    
        Hashtable dressing = null;
        // When the stored dressing cannot be parsed, a default dressing matching Is_female and the
        // rusty-revolver weapon are used.
        if (!GameUtils.RetrieveAvatarInfo(playerInfo.Dressing, out avatarType, out weaponSlug, out dressing)) {
            HNDebug.Log("SaloonCharacterManager.CreateCharacter >> RetrieveAvatarInfo failed. Basically it's because the data is not in HN2 format. Currently use defaut avatar info with random dressing instead.");
            avatarType = playerInfo.Is_female ? "female" : "male";
            dressing = GameUtils.GetDefaultDressing(playerInfo.Is_female);
            weaponSlug = "rusty-revolver";
        }
        
        // Makesure avatar's gender and weapon prefix are ok
        if (playerInfo.Is_female && avatarType == "male" || 
                !playerInfo.Is_female && avatarType == "female")
        {
            // A stored avatar whose gender disagrees with Is_female is replaced by the default
            // dressing for the right gender, keeping only the parsed weapon slug in its weapon
            // entry.
            avatarType = playerInfo.Is_female ? "female" : "male";
            dressing = GameUtils.GetDefaultDressing(playerInfo.Is_female);
            dressing["weapon"] = weaponSlug;
        }
        
        // Only in the tutorial saloon scene, player remain unarmed and with no sidearm.
        if ((tutorialCharacterLevel == 0) && 
                (physicalCondition == CharacterPhysicalCondition.Injured)) {
            // Tutorial level 0 with an Injured condition gives an unarmed avatar; the weapon slug
            // is cleared only after the dressing has been settled.
            weaponSlug = null;
        }
        var characterName = playerInfo.Id == UserContext.instance.me.Id ? "Me" : "Opponent_" + playerInfo.Id;
        
        var characterGo = new GameObject(characterName);
        
        var character = characterGo.AddComponent<SaloonCharacter>();
        
        // A negative tutorial level means an ordinary saloon avatar; zero or above adds the
        // Tutorial argument to the asset list.
        if (tutorialCharacterLevel < 0)
            character.Init(playerInfo, AvatarAssetManager.Instance.CreateAvatar(avatarType,
                                                                                weaponSlug,
                                                                                dressing,
                                                                                GameUtils.SALOON_AVATAR_SHADOW_PARAMS,
                                                                                Color.gray,
                                                                                "Shared", "Saloon"),
                                                                                tutorialCharacterLevel, physicalCondition);
        else
            character.Init(playerInfo, AvatarAssetManager.Instance.CreateAvatar(avatarType,
                                                                                weaponSlug,
                                                                                dressing,
                                                                                GameUtils.SALOON_AVATAR_SHADOW_PARAMS,
                                                                                Color.gray,
                                                                                "Shared", "Saloon", "Tutorial"),
                                                                                tutorialCharacterLevel, physicalCondition);
        
        character.TransformRef.parent = parentTransform;
        character.indexInSaloon = index;
        // indexInSaloon is set before positioning, so later moves by UpdateCharacterPositions and
        // RefreshCharacters read the same slot.
        character.TransformRef.localPosition = CalculatePosition(index);
        
        return character;
    }
    
    /// <summary>
    /// Builds a boss avatar from the mission's boss description, places it at the given slot
    /// through CalculateBossPosition and puts a crown on its head.
    /// </summary>
    private static SaloonMissionBossCharacter CreateBossCharacter(MissionBossDesc boss, Transform parentTransform, int index) {
        string missionGUID = "Boss_" + boss.MissionGUID;
        GameObject bossGO = new GameObject(missionGUID);
        SaloonMissionBossCharacter characterBoss = bossGO.AddComponent<SaloonMissionBossCharacter>();
        characterBoss.MissionGUID = boss.MissionGUID;
        HNPlayer player = new HNPlayer();
        player.Id = boss.BossID;			// Set boss player ID to make sure scrolling network feature works (for networking refresh and restart building networking of these characters)
        player.Is_female = (boss.AvatarType == "female") ? true : false;
        characterBoss.Init(player, AvatarAssetManager.Instance.CreateAvatar(boss.AvatarType,
                                                                            boss.WeaponSlug,
                                                                            boss.Dressing,
                                                                            GameUtils.SALOON_AVATAR_SHADOW_PARAMS,
                                                                            Color.gray,
                                                                            "Shared", "Saloon"),
                                                                            -1,
                                                                            CharacterPhysicalCondition.Healthy);
        characterBoss.TransformRef.parent = parentTransform;
        characterBoss.TransformRef.localPosition = CalculateBossPosition(index);
        
        // Crown on top of boss (in order to decorate bosses to make them more respectable)
        var crown = Resources.Load("Saloon/Crown") as GameObject;
        var crownCopy = UnityEngine.Object.Instantiate(crown) as GameObject;
        
        // The crown's prefab-local scale, position and rotation are saved before reparenting,
        // because assigning Transform.parent keeps the world pose and would change these local
        // values.
        var crownScale = crownCopy.transform.localScale;
        var crownPos = crownCopy.transform.localPosition;
        var crownRot = crownCopy.transform.localRotation;
        
        // The crown goes under the first child transform whose name starts with g_Head; if none
        // matches, it stays unparented.
        foreach (var comp in characterBoss.GetComponentsInChildren<Transform>()) {
            if (comp.gameObject.name.StartsWith("g_Head")) {
                crownCopy.transform.parent = comp;
                break;
            }
        }
        crownCopy.transform.localScale = crownScale;
        crownCopy.transform.localPosition = crownPos;
        crownCopy.transform.localRotation = crownRot;
        
        // Female bosses get a fixed crown offset and scale instead of the prefab values.
        if (player.Is_female) {
            crownCopy.transform.localPosition = new Vector3(-0.35f, 0f, 0f);
            crownCopy.transform.localScale = new Vector3(10f, 9f, 10f);
        }
        
        return characterBoss;
    }
    
    #endregion
    
    /// <summary>
    /// Called every listPlayersInterval seconds (default 5) by InvokeRepeating. Sends one
    /// ListPlayersMessage carrying the last list version, the board version with empty
    /// Shitlist_players_info and Fb_players_info lists, and the duration-items version with the own
    /// dressing.
    /// </summary>
    private void SendListPlayersRequest() {
        ListPlayersMessage message = new ListPlayersMessage();
        message.Version = UserContext.instance.lastVersion;
        
        GetBoardPlayersBriefMessage board_message = new GetBoardPlayersBriefMessage();
        board_message.Version = UserContext.instance.boardVersion;
        board_message.Shitlist_players_info = new List<TPlayerStateInfo>();
        board_message.Fb_players_info = new List<TPlayerStateInfo>();
        message.Board_message = board_message;
        
        ListDurationItemsMessage durationItemsMsg = new ListDurationItemsMessage();
        durationItemsMsg.Duration_items_version = UserContext.instance.durationItemsInfo.durationItemsVersion;
        durationItemsMsg.Dressing = UserContext.instance.me.Dressing;
        message.Duration_items_msg = durationItemsMsg;
        
        SocketsManager.instance.Send(message);
        
        SaloonScene.instance.GetOnlineShitlistCount();
    }

    /// <summary>
    /// Slot 0 sits at x = -DEFAULT_POSITION_BASE and slot n ≥ 1 at x = -(n*POSITION_INTERVAL +
    /// POSITION_BASE). With interval 5 and base 20, slot 0 is at -13.6, slot 1 at -25 and slot 2 at
    /// -30.
    /// </summary>
    private static Vector3 CalculatePosition(int index) {
        if (index == 0) {
            return new Vector3(-POSITION_INTERVAL * index - DEFAULT_POSITION_BASE, 0, 0.65f);
        } else {
            return new Vector3(-POSITION_INTERVAL * index - POSITION_BASE, 0, 0.65f);
        }
    }
    
    /// <summary>
    /// Bosses always use the fixed base, so boss i sits at x = -(5i + 13.6). With two bosses they
    /// stand at -18.6 and -23.6, between slot 0 and player slot 1, which moves to -28.6 once
    /// POSITION_BASE becomes 23.6.
    /// </summary>
    private static Vector3 CalculateBossPosition(int index) {
        return new Vector3(-POSITION_INTERVAL * index - DEFAULT_POSITION_BASE, 0, 0.65f);
    }

    /// <summary>
    /// Resumes updates in HANDLING, creates the brief view from its prefab on first use, shows it,
    /// and shows each character's state board.
    /// </summary>
    public void DidAppear() {
        shouldUpdateCharacters = true;
        handlePhase = PHASE_HANDLING;
        
        if (briefView == null) {
            var go = Resources.Load("NGUI/OpponentBriefView") as GameObject;
            briefView = (UnityEngine.Object.Instantiate(go) as GameObject).GetComponent<OpponentBriefView>();
        }
        
        if (!briefView.gameObject.active) {
            briefView.gameObject.SetActive(true);
        }
        
        foreach (var character in characters.Values) {
            if (!character) return;
            character.ShowStateBoard();
        }
    }
    
    /// <summary>
    /// Pauses updates, hides the brief view, and hides every state board except that of a character
    /// currently shown in detail.
    /// </summary>
    public void WillDisappear() {
        shouldUpdateCharacters = false;
        
        if (briefView) {
            briefView.gameObject.SetActive(false);
        }
        
        foreach (var character in characters.Values) {
            if (!character || character.isInDetail) continue;
            character.HideStateBoard();
        }
    }
    
    /// <summary>
    /// Adds count fake players with ids myId+1 to myId+count, each with a distinct mock dressing,
    /// to the online list and to the add queue.
    /// </summary>
    private void MockPlayers(long myId, int count) {
        Hashtable[] diffDressings = GameUtils.MockDiffDressings(count);
        
        for (int itr = 0; itr < count; itr++) {
            HNPlayer mockPlayer = new HNPlayer();
            mockPlayer.Dressing = MiniJSON.JsonEncodeToBinary(diffDressings[itr]);
            UserContext.instance.onlinePlayers.Add(myId + itr + 1, mockPlayer);
            UserContext.instance.playersNeedAddInSaloon.Add(myId + itr + 1);
        }
    }
    
    #region public utilities
    
    /// <summary>
    /// Returns the live dictionary itself, so callers see later additions and removals.
    /// </summary>
    public Dictionary<long, SaloonCharacter> GetAllSaloonCharacters() {
        return characters;
    }
    
    public bool IsCharacterReadyToShow(long id) {
        return (characters.ContainsKey(id) && characters[id].ReadyToShow);
    }

    /// <summary>
    /// Searches by slot instead of by id; an empty slot gives false.
    /// </summary>
    public bool IsCharacterReadyToShow(int index) {
        SaloonCharacter found = null;
        foreach (var character in characters.Values) {
            if (character.indexInSaloon == index) {
                found = character;
                break;
            }
        }
        
        return (found && found.ReadyToShow);
    }
    
    /// <summary>
    /// Shared by all instances; HighlightCharacter and UnhighlightCharacter do nothing while it is
    /// null.
    /// </summary>
    public static SaloonCharacter highlightedCharacter = null;
    
    public static void HighlightCharacter() {
        if (highlightedCharacter != null) {
            highlightedCharacter.PrepareHighlight();
        }
    }
    
    public static void UnhighlightCharacter() {
        if (highlightedCharacter != null) {
            highlightedCharacter.Unhighlight();
        }
    }
    
    public void SetCharactersLayer(int layer) {
        foreach (var character in characters.Values) {
            character.SetAvatarLayer(layer);
        }
    }
    #endregion
    
    #region BossList management
    
    private void RemoveBoss(MissionBossDesc bossDesc) {
        for (int i=0; i<bossList.Count; i++) {
            if (bossList[i].RetrieveDesc().MissionGUID == bossDesc.MissionGUID) {
                Destroy(bossList[i]);
            }
        }
    }
    
    /// <summary>
    /// Linear search of the mission manager's current bosses; the first name match wins, and null
    /// is returned when none matches.
    /// </summary>
    public MissionBossDesc FindBossByName(string bossName) {
        var bosses = UserContext.instance.missionManager.GetCurrentBossesDesc();
        for (int i=0; i<bosses.Count; i++) {
            if (bosses[i].Name == bossName)
                return bosses[i];
        }
        return null;
    }
    
    #endregion
    
    #region Update functions related to boss
    
    // According Player's count to refresh Saloon scene, in order to set Position of every Boss
    private int UpdateBosses() {
        int bossCount = UserContext.instance.missionManager.GetCurrentBossesCount();
        var bosses = UserContext.instance.missionManager.GetCurrentBossesDesc();
        // Boss i is created with 1-based slot i, so slot 0 stays with the own avatar; bosses are
        // not stored in characters, so RefreshCharacters never moves them.
        for (int i=1; i<=bossCount; i++) {
            CreateBossCharacter(bosses[i-1], transformRef, i);
        }
        
        // Pushes player slots past the last boss. For example, three bosses with interval 5 give a
        // base of 28.6, so player slot 1 moves to x = -33.6.
        POSITION_BASE = bossCount * POSITION_INTERVAL + DEFAULT_POSITION_BASE;
        
        RefreshCharacters();
        
        return bossCount;
    }
    
    // Refresh whole RegularPlayer and Boss positions according to updated POSITION_BASE
    private void RefreshCharacters() {
        // Repositions every created character after POSITION_BASE changes; slot 0 keeps its place
        // because it uses the fixed base.
        foreach (var character in characters.Values) {
            character.TransformRef.localPosition = CalculatePosition(character.indexInSaloon);
        }
    }
    
    #endregion
    
    #region Update functions related to Regular Player
    
    // update the characters
    private void UpdateCharacters() {
        // Removals run before additions, so an id both removed and added in one pass is destroyed
        // first and then queued again; all three UserContext lists end the pass empty.
        List<long> updateSaloonPlayers = UserContext.instance.playersNeedUpdateInSaloon;
        List<long> removeSaloonPlayers = UserContext.instance.playersNeedRemoveInSaloon;
        List<long> addSaloonPlayers = UserContext.instance.playersNeedAddInSaloon;
        
        foreach (long id in removeSaloonPlayers) {
            RemoveCharacterFromSaloon(id);
        }
        removeSaloonPlayers.Clear();
        
        foreach (long id in addSaloonPlayers) {
            // CharacterExist checks both created and queued ids, so an id is never queued twice.
            if (!CharacterExist(id)) {
                // delay the creation of characters until opening saloon scene or switching back to saloon scene
                initQueue.Add(id);
            }
        }
        addSaloonPlayers.Clear();

        updateSaloonPlayers.Clear();

        // Holes from this pass are filled before any new character is created, since a new
        // character takes slot characters.Count.
        UpdateCharacterPositions();
        
        // Stays in HANDLING while ids remain queued, so the next frame creates the next character.
        handlePhase = UpdateInitQueue();
    }
    
    // Update all RegularPlayer positions according to their index in Saloon
    private void UpdateCharacterPositions() {
        // Holes are filled from the lowest up, each by the current highest-indexed character.
        // Example: with slots 0-3 and slot 1 removed, the character in slot 3 moves to 1. If slot
        // 3 itself was removed, the tail is slot 2, which is below the hole, so the loop stops and
        // nothing moves.
        positionHoles.Sort();
        while (positionHoles.Count > 0) {
            int filledHole = positionHoles[0];
            positionHoles.RemoveAt(0);
            SaloonCharacter tailCharacter = FindTailCharacter();
            // The loop also stops when only slot 0 is left, because FindTailCharacter then returns
            // null; any later holes stay listed for the next pass.
            if (tailCharacter == null || tailCharacter.indexInSaloon < filledHole) {
                break;
            }
            tailCharacter.TransformRef.localPosition = CalculatePosition(filledHole);
            tailCharacter.indexInSaloon = filledHole;
        }
    }
    
    /// <summary>
    /// Returns the character with the highest indexInSaloon above 0, or null. The avatar in slot 0
    /// is never picked, and on equal indices the first one seen wins.
    /// </summary>
    private SaloonCharacter FindTailCharacter() {
        // find new tailCharacter
        int maxIndex = 0;
        SaloonCharacter tailCharacter = null;
        
        foreach (SaloonCharacter character in characters.Values) {
            if (character.indexInSaloon > maxIndex) {
                maxIndex = character.indexInSaloon;
                tailCharacter = character;
            }
        }
        return tailCharacter;
    }
    
    /// <summary>
    /// A created character is destroyed, dropped from characters and onlinePlayers, and its slot is
    /// recorded as a hole. A still-queued id is only removed from the queue and from onlinePlayers.
    /// An unknown id changes nothing.
    /// </summary>
    private void RemoveCharacterFromSaloon(long id) {
        int removingIndex = 0;
        if (characters.ContainsKey(id)) {
            removingIndex = characters[id].indexInSaloon;
            
            // If destroy character now, it'll break saloon's network strategy and then cause visual blink,
            //   so we call this to destroy characters in chunks with a delayed time. 
            characters[id].DestroyCharacter();
            characters.Remove(id);
            UserContext.instance.onlinePlayers.Remove(id);
            
            positionHoles.Add(removingIndex);
        } else {
            removingIndex = initQueue.IndexOf(id);
            if (removingIndex >= 0) {
                initQueue.RemoveAt(removingIndex);
                UserContext.instance.onlinePlayers.Remove(id);
            }
        }
    }
    
    // update the player board
    private void UpdateBriefView() {
        // Builds an array of the other players' ids ordered by slot, with slot n going to element
        // n-1; this relies on the own avatar holding slot 0 and the others holding slots 1 to
        // Count-1.
        if (briefView && characters.Count > 0) {
            long[] ids = new long[characters.Count-1];
            
            foreach (var pair in characters) {		// we don't need my id
                if (pair.Key == UserContext.instance.me.Id) {
                    continue;
                }
                ids[pair.Value.indexInSaloon-1] = pair.Key;
            }
            
            briefView.UpdatePlayers(ids);
        }
        
        // Always drops to IDLE, even without a brief view, so the board is refreshed once per
        // finished pass.
        handlePhase = PHASE_IDLE;
    }
    
    /// <summary>
    /// Creates at most one character per call, at slot characters.Count; if the player is unknown,
    /// the id is dropped and the slot stays free. Returns FINISHED once the queue is empty,
    /// otherwise HANDLING.
    /// </summary>
    private int UpdateInitQueue() {
        if (initQueue.Count > 0) {
            long id = initQueue[0];
            initQueue.RemoveAt(0);
            if (!characters.ContainsKey(id)) {
                SaloonCharacter character = CreateCharacter(id, characters.Count, transformRef, -1,
                                                            CharacterPhysicalCondition.Healthy);
                if (character != null) {
                    characters.Add(id, character);
                }
            }
        }
        return (initQueue.Count == 0)
                ? PHASE_FINISHED	// final phase
                : PHASE_HANDLING;	// processing phase
    }
    
    
    /// <summary>
    /// True when every created character in slots below count has Normal status and at least
    /// min(count, characters.Count) such characters exist. Example: count 3 with five characters
    /// needs slots 0-2 all Normal; any of them in another status returns false at once.
    /// </summary>
    public bool IsAvatarsPrepared(int count) {
        int preparedCount = 0;
        foreach (var id in characters.Keys) {
            var ch = characters[id];
            if (ch.indexInSaloon < count) {
                if (ch.status == SaloonCharacter.Status.Normal) {
                    preparedCount++;
                } else {
                    return false;
                }
            }
        }
        
        if (preparedCount < Mathf.Min(count, characters.Count)) return false;
        
        return true;
    }
    
    #endregion
    
    #region commonly used functions
    
    /// <summary>
    /// A queued id counts as present even though no GameObject exists for it yet.
    /// </summary>
    public bool CharacterExist(long id) {
        return (characters.ContainsKey(id) || (initQueue.IndexOf(id) >= 0));
    }
    
    public int CurrentCharacterCount() {
        return characters.Count;
    }
    
    #endregion
}
