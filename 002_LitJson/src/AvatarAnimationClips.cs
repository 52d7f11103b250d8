/*
 * Static catalogue of animation clip names and, for each weapon key, a list of idle move animation
 * prefixes. Names ending in "_" are prefixes that AvatarAnimController.GetClipName completes with
 * "Revolver" or "Shotgun". Names without it are full clip names used as they are. The static
 * constructor fills the move lists before any static member is first used.
 */
using System.Collections.Generic;

public class AvatarAnimationClips
{
    /// <summary>
    /// Keyed by the same "Shotgun" and "Revolver" values that AvatarAnimController uses for
    /// loadKey. "Shotgun" has 7 prefixes and "Revolver" has 9, and the first five are shared.
    /// </summary>
    private static Dictionary<string, List<string>> moveAnimations;

    static AvatarAnimationClips()
    {
        moveAnimations = new Dictionary<string, List<string>>();
        moveAnimations.Add("Shotgun", new List<string>(new string[]{
            WEAPON_PREFIX_LOOK_AROUND, "Saloon_Lookaround02_", "Saloon_Provoke01_",
            "Saloon_Provoke02_", "Saloon_Provoke03_", "Saloon_Salutation_",
            "Saloon_ShootingAtTheCamera_"
        }));
        moveAnimations.Add("Revolver", new List<string>(new string[]{ 
            WEAPON_PREFIX_LOOK_AROUND, "Saloon_Lookaround02_", "Saloon_Provoke01_",
            "Saloon_Provoke02_", "Saloon_Provoke03_", "Saloon_CheckingTheWeapon_",
            "Saloon_HoldingAPistolToYourHead_", "Saloon_LookDownUpon_", "Saloon_PoliceStyleHolding_"
        }));
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so every index from 0 to Count - 1
    /// can come up. A name other than the two keys throws KeyNotFoundException. The result is a
    /// prefix: for example, "Saloon_Provoke01_" with loadKey "Revolver" resolves to clip
    /// "Saloon_Provoke01_Revolver".
    /// </summary>
    public static string GetRandomMoveAnimation(string name)
    {
        int index = UnityEngine.Random.Range(0, moveAnimations[name].Count);
        return moveAnimations[name][index];
    } 

    public const string BASE = "base";
    /// <summary>
    /// The implicit values run from BASE = 0 to ATTACHEMENT = 3.
    /// </summary>
    public enum Layer
    {
        BASE,
        BODY,
        FACE,
        ATTACHEMENT
    }

    /// <summary>
    /// Prefixes in this group end in "_" and are completed with the weapon key. LASSO_DIE and
    /// DYNAMITE_DIE have no trailing "_", so they are looked up as full names.
    /// </summary>
    public const string WEAPON_PREFIX_SALOON_STANDSTILL = "Saloon_StandStill_";
    public const string WEAPON_PREFIX_IDLE = "Shared_Idle_";
    public const string WEAPON_PREFIX_LOOK_AROUND = "Saloon_Lookaround01_";
    public const string WEAPON_PREFIX_SHOOT = "Duel_Shoot_";
    public const string HOLSTERING_WAITING = "Shared_HolsterWaiting_";
    public const string WEAPON_PREFIX_DEATH_NORMAL = "Duel_Death_";
    public const string WEAPON_PREFIX_DEATH_SPIN = "Duel_DeathSpin_";              
    public const string WEAPON_PREFIX_CHEST_DIE = "Duel_ChestDie_";
    public const string LASSO_DIE = "Duel_LassoDeath";
    public const string DYNAMITE_DIE = "Duel_DynamiteDeath";

    /// <summary>
    /// Hit reaction prefixes, one for each body region, each completed with the weapon key.
    /// </summary>
    public const string WEAPON_PREFIX_STAND_STILL = "Duel_StandStill_";
    public const string WEAPON_PREFIX_HEAD_SHOT = "Duel_HeadShot_";
    public const string WEAPON_PREFIX_CHEST_SHOT = "Duel_ChestShot_";

    public const string WEAPON_PREFIX_LEFT_ARM_SHOT = "Duel_LeftArmShot_";
    public const string WEAPON_PREFIX_RIGHT_ARM_SHOT = "Duel_RightArmShot_";
    public const string WEAPON_PREFIX_LEFT_FOOT_SHOT = "Duel_LeftFootShot_";
    public const string WEAPON_PREFIX_RIGHT_FOOT_SHOT = "Duel_RightFootShot_";

    public const string WEAPON_PREFIX_STOMACH_SHOT = "Duel_StomachShot_";
    public const string WEAPON_PREFIX_RIGHT_SHOULDER_SHOT = "Duel_RightShoulderShot_";
    public const string WEAPON_PREFIX_LEFT_SHOULDER_SHOT = "Duel_LeftShoulderShot_";
    public const string WEAPON_PREFIX_RIGHT_LEG_SHOT = "Duel_RightLegShot_";
    public const string WEAPON_PREFIX_LEFT_LEG_SHOT = "Duel_LeftLegShot_";

    /// <summary>
    /// Sideways movement prefixes. The start and finish variants are separate clips.
    /// </summary>
    public const string WEAPON_PREFIX_SIDEWALK_LEFT = "Duel_SidewalkLeft_";
    public const string WEAPON_PREFIX_SIDEWALK_RIGHT = "Duel_SidewalkRight_";

    public const string WEAPON_PREFIX_START_SIDEWALK_LEFT = "Duel_StartSidewalkLeft_";
    public const string WEAPON_PREFIX_FINISH_SIDEWALK_LEFT = "Duel_FinishSidewalkLeft_";
    public const string WEAPON_PREFIX_START_SIDEWALK_RIGHT = "Duel_StartSidewalkRight_";
    public const string WEAPON_PREFIX_FINISH_SIDEWALK_RIGHT = "Duel_FinishSidewalkRight_";

    public const string WEAPON_PREFIX_RIFLEDEATH = "Duel_Rifledeath_";
    public const string WEAPON_PREFIX_UZIDEATH = "Duel_Uzideath_";
    public const string WEAPON_PREFIX_SHOTGUNDEATH = "Duel_Shotgundeath_";

    /// <summary>
    /// Full clip names for opening and closing the challenge detail, split into body and expression
    /// clips.
    /// </summary>
    public const string OPENDETAIL_BODY = "Saloon_OpponentChallengedBody";
    public const string OPENDETAIL_EXPRESSION = "Saloon_OpponentChallengedExpression";

    public const string CLOSEDETAIL_BODY = "Saloon_CancellationChallengeBody";
    public const string CLOSEDETAIL_EXPRESSION = "Saloon_CancellationChallengeExpression";

    public const string OPPONENT_CHALLENGES_PLAYER = "Saloon_ChallengeOpponent_";

    public const string LASSO_TRICE = "Duel_LassoTrice";

    public const string LASSO_ROCKY = "Duel_LassoRocky";
    public const string LASSO_FALLDOWN = "Duel_LassoFallDown";

    public const string DYNAMITE_JUMP_LEFT = "Duel_DynamiteJumpLeft";
    public const string DYNAMITE_JUMP_RIGHT = "Duel_DynamiteJumpRight";

    public const string WIN_SHRUG_SHOULDERS = "Duel_WinShrugShoulders";

    /// <summary>
    /// Expression and store clips are full names, so they play the same whichever weapon is loaded.
    /// </summary>
    public const string DEFAULT_EXPRESSION = "Shared_AvatarUseExpressionDefault";
    public const string SCARE_FACE_EXPRESSION = "Duel_ScareFace";

    public const string STORE_REST_A = "Store_AvatarRestPartA";
    public const string STORE_REST_B = "Store_AvatarRestPartB";
    public const string STORE_CHANGE_UPPER_BODY = "Store_AvatarChangeUpperBody";
    public const string STORE_CHANGE_LOWER_BODY = "Store_AvatarChangeLowerBody";
    public const string STORE_CONFIRM_BODY = "Store_AvatarUseBody";

    public const string RESULT_WIN_EXPRESSION = "Result_WinExpression";
    public const string RESULT_LOSE_EXPRESSION = "Result_LoseExpression";
    /// <summary>
    /// Both draw constants hold the same value as RESULT_WIN_EXPRESSION, so playing any of the
    /// three resolves to one clip.
    /// </summary>
    public const string RESULT_DRAW_EXPRESSION_VERSION_ONE = "Result_WinExpression";
    public const string RESULT_DRAW_EXPRESSION_VERSION_TWO = "Result_WinExpression";

    public const string POSE_EXAUSTED = "Shared_PoseExhausted";

    /// <summary>
    /// The tutorial weapon entries are prefixes. The saloon death entries and the Fight3 entries
    /// are full names.
    /// </summary>
    public const string TUTORIAL_WEAPON_PREFIX_ARMING = "Tutorial_Arming_";
    public const string TUTORIAL_WEAPON_PREFIX_RELOAD = "Tutorial_Reload_";
    public const string TUTORIAL_WEAPON_PREFIX_THOUGHTRELOAD = "Tutorial_ThoughtReload_";
    public const string TUTORIAL_DEAD_IN_SALOON_1 = "Tutorial_DeadInSaloon1";
    public const string TUTORIAL_DEAD_IN_SALOON_2 = "Tutorial_DeadInSaloon2";

    public const string TUTORIAL_FIGHT3_IDLE = "Tutorial_Fight3Idle";
    public const string TUTORIAL_FIGHT3_CHALLENGE_BODY = "Tutorial_Fight3ChallengeBody";
    public const string TUTORIAL_FIGHT3_MEAN = "Tutorial_Fight3Mean";

    /// <summary>
    /// BASE and AFTER_SLIDE share the value "Gender_Breath", so they name the same clip.
    /// </summary>
    public const string GENDER_PICKING_BREATH_BASE = "Gender_Breath";
    public const string GENDER_PICKING_BREATH_AHEAD_CAMERA = "Gender_BreathAfterChoosen";
    public const string GENDER_PICKING_BREATH_AFTER_SLIDE = "Gender_Breath";

    /// <summary>
    /// Four of these constants share "Gender_Choosen". Only STEP_BACKWARD names a different clip.
    /// </summary>
    public const string GENDER_PICKING_STEP_FORWARD_BASE = "Gender_Choosen";
    public const string GENDER_PICKING_STEP_FORWARD = "Gender_Choosen";
    public const string GENDER_PICKING_STEP_BACKWARD = "Gender_GoBack";

    public const string GENDER_PICKING_SLIDE = "Gender_Choosen";
    public const string GENDER_PICKiNG_CONFIRM = "Gender_Choosen";

    /// <summary>
    /// WildCat entries are prefixes, so each needs a weapon key to resolve.
    /// </summary>
    public const string WILDCAT_OPPONENT_BREATH = "WildCat_Opponent_Breath_";
    public const string WILDCAT_OPPONENT_JUMP = "WildCat_Opponent_Jump_";
    public const string WILDCAT_PLAYER_WALK = "WildCat_Player_Walk_";
    public const string WILDCAT_PLAYER_HOLD = "WildCat_Player_Hold_";

    public const string DUEL_DEBUT_1 = "Duel_DebutLA";

    public const string BODY = "Body";
    public const string EXPRESSION = "Expression";
}
