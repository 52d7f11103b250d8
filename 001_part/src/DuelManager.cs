/*
 * Chooses and opens duel scenes and, when a scene loads, attaches the matching DuelScene
 * component. The static Open methods set isPractice and isTutorialPractice before loading. Awake
 * reads those flags to add a TutorialDuelScene, PracticeDuelScene or plain DuelScene, copies the
 * effect prefabs onto it and publishes it through the static duelScene. Practice modes first
 * replace DuelContext.instance with mock data built around the player's equipped gun and a fixed
 * NPC opponent.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Duel Manager
/// </summary>
public class DuelManager : HNBaseBehaviour
{
    public static bool isPractice;
    public static bool isTutorialPractice;
    public static DuelScene duelScene;

    // Prefabs
    public GameObject dustEffectPrefab;
    public GameObject carHitEffectPrefab;
    public GameObject generalHitEffectPrefab;

    public void Awake()
    {
        DuelScene templateDuelScene;
        // The tutorial flag takes precedence over isPractice, which OpenTutorialPractice leaves
        // unchanged.
        if (isTutorialPractice)
        {
            templateDuelScene = gameObject.AddComponent<TutorialDuelScene>();
        }
        else if (isPractice)
        {
            templateDuelScene = gameObject.AddComponent<PracticeDuelScene>();
        }
        else
        {
            templateDuelScene = gameObject.AddComponent<DuelScene>();
        }
        templateDuelScene.dustEffectPrefab = dustEffectPrefab;
        templateDuelScene.carHitEffectPrefab = carHitEffectPrefab;
        templateDuelScene.generalHitEffectPrefab = generalHitEffectPrefab;
        duelScene = templateDuelScene;
    }

    public static void OpenPractice()
    {
        isPractice = true;
        isTutorialPractice = false;

        string retDressEquipedIds; string _retWeaponSlug; System.Collections.Hashtable _retBabyWeaponPet;
        // Only the weapon slug from the equipped dressing is used; the other outputs are
        // discarded.
        GameUtils.RetrieveAvatarInfo(UserContext.instance.me.Dressing, out retDressEquipedIds, out _retWeaponSlug,
                                     out _retBabyWeaponPet);
        Gun gun = UserContext.instance.GetGun(_retWeaponSlug);
        MockDuelContextForPractice(gun);
        HNSceneManager.instance.LoadLevel("DuelSceneMerc");
    }

    public static void OpenTutorialPractice()
    {
        isTutorialPractice = true;

        string retDressEquipedIds; string _retWeaponSlug; System.Collections.Hashtable _retBabyWeaponPet;
        GameUtils.RetrieveAvatarInfo(UserContext.instance.me.Dressing, out retDressEquipedIds, out _retWeaponSlug,
                                     out _retBabyWeaponPet);
        Gun gun = UserContext.instance.GetGun(_retWeaponSlug);
        MockDuelContextForPractice(gun);
        HNSceneManager.instance.LoadLevel("DuelSceneLA");
    }

    public static AsyncOperation OpenAsync()
    {
        string levelName;

        // Until the fixed tutorial steps are done, the scene is chosen by the saloon-mission flag
        // rather than at random.
        if (!TutorialUtils.FixedStepsFinished)
        {
            levelName = TutorialUtils.IsSaloonMissionMessages ?
                "DuelScene1920s" : "DuelSceneLA";
        }
        else
        {
            levelName = GetARandomDuelScene();
        }
        
        isPractice = false;
        isTutorialPractice = false;
        // levelBeingLoaded is set before the additive load starts, so it names the level while the
        // operation runs.
        HNSceneManager.instance.levelBeingLoaded = levelName;
        return HNSceneManager.instance.LoadLevelAdditiveAsync(levelName);
    }

    protected static string GetARandomDuelScene()
    {
        // Next(0, 500) yields 0..499 and modulo 5 keeps 0..4; a roll of 237 gives 2, which picks
        // DuelScene1920s.
        int rand = new System.Random().Next(0, 500);
        rand %= 5;
        string[] SCENE_ARRAY = { "DuelSceneHK", "DuelSceneLA", "DuelScene1920s", "DuelSceneBikers", "DuelSceneMerc", "DuelScene" };
        string retSceneName = SCENE_ARRAY[rand];
        return retSceneName;
    }

    protected static void MockDuelContextForPractice(Gun gun = null)
    {
        // A fresh context replaces any existing one, so data left from an earlier duel is dropped.
        DuelContext.instance = new DuelContext();
        DuelContext.instance.myData = TutorialUtils.MockPlayerData(gun);

        DuelContext.instance.duelType = DuelContext.DuelType.Practice;

        // mock opponent data
        DuelContext.instance.opponent = new HNPlayer();
        // The opponent is a male NPC with id -1, 600 hit points and the rusty revolver weapon
        // slug.
        DuelContext.instance.opponent.Id = -1;
        DuelContext.instance.opponent.Dressing = MiniJSON.JsonEncodeToBinary(TutorialUtils.GetNpcDressing3());
        DuelContext.instance.opponent.Is_female = false;

        DuelContext.instance.opponentData = new TPlayerData();
        DuelContext.instance.opponentData.Max_hp = 600;
        DuelContext.instance.opponentData.Base_hp = 600;
        DuelContext.instance.opponentData.Stand_state_duration_min = double.MaxValue;
        DuelContext.instance.opponentData.Stand_state_duration_max = double.MaxValue;
        DuelContext.instance.opponentData.Weapon = new Gun();
        DuelContext.instance.opponentData.Weapon.Slug = "rusty-revolver";
    }
}
