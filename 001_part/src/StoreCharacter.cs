/*
 * Drives the store avatar's animations on every normal-state frame. Idle and expression clips play
 * additively, two rest clips alternate at random intervals, and dressing changes play a body clip
 * that swaps the worn element partway through. ToggleDressingElementWhilePlayingAnimation records
 * the element and clip and starts the clip. UpdateAnimation then polls TimeToToggle and calls
 * avatarDressing.ToggleElement once. A rest clip is postponed while a change clip or the use-body
 * clip is still mid-play.
 */
using UnityEngine;
using System;
using System.Collections;


public class StoreCharacter : CharacterBaseController
{
    private const float REST_ANIMATION_BASIC_INTERVAL = 10;//休闲动作播放间隔的起始秒数
    private const float REST_ANIMATION_CLAMP_RANGE = 3;//随机动画间隔的范围(+-range)
    private static Vector3 AVATAR_LOCAL_POSITION = Vector3.zero;
    private static Vector3 AVATAR_LOCAL_EULER_ANGLES = new Vector3(0, 180, 0);

    //当前播放的装饰类准备动作(进场或者休闲运动)后要替换的装饰元素
    private string elementToToggle = null;
    //替换装饰元素所对应的当前动作
    private string clipToToggle = null;
    //形象变更动作播放到一定时间，判定虽然isPlaying but allready end的意外
    private bool animationHasBeenPlayed = false;

    /******************/
    /*装饰类对应的动作*/
    /******************/
    //装扮种类-动作
    private Hashtable dressingCategoryAnimation = new Hashtable();
    //动作-替换时间(0 .. 1)
    //一定要是0-1才能正确判断当前播放动作对应到normalizedTime对应的值
    private Hashtable dressingAnimationToggleTime = new Hashtable();

    /*****************************/
    /*随机播放的一些动作(休闲动作)*/
    /*****************************/
    private float nextAnimateTime = -1;

    protected override void NormalStateUpdate()
    {
        UpdateAnimation();
    }

    protected override void ConfigAnimClips()
    {
        HNDebug.Log("[StoreCharacter ConfigAnimClips]");
        AnimClipConfig[] animClips = new AnimClipConfig[]{
                new AnimClipConfig("Shared_Idle_", WrapMode.Loop, AnimationBlendMode.Additive, 1f, 0),
                new AnimClipConfig("Shared_AvatarUseExpressionDefault", WrapMode.ClampForever, AnimationBlendMode.Additive, 1f, 2),
                new AnimClipConfig("Store_AvatarRestPartA", WrapMode.ClampForever, AnimationBlendMode.Blend, 1f, 1),
                new AnimClipConfig("Store_AvatarRestPartB", WrapMode.ClampForever, AnimationBlendMode.Blend, 1f, 1),
                new AnimClipConfig("Store_AvatarChangeUpperBody", WrapMode.ClampForever, AnimationBlendMode.Blend, 1f, 1),
                new AnimClipConfig("Store_AvatarChangeLowerBody", WrapMode.ClampForever, AnimationBlendMode.Blend, 1f, 1),
                new AnimClipConfig("Store_AvatarUseBody", WrapMode.ClampForever, AnimationBlendMode.Blend, 1f, 1)
            };

        avatarAnim.Config(animClips);

        // Only "top" and "bottom" have change clips; any other category makes
        // ToggleDressingElementWhilePlayingAnimation return false.
        dressingCategoryAnimation = new Hashtable() { { "top", "Store_AvatarChangeUpperBody" }, { "bottom", "Store_AvatarChangeLowerBody" } };
        dressingAnimationToggleTime = new Hashtable() { { "Store_AvatarChangeUpperBody", 0.15f }, { "Store_AvatarChangeLowerBody", 0.25f } };;
    }

    /// <summary>
    /// The avatar sits at the local origin turned 180 degrees about Y, with a scale computed from
    /// id.
    /// </summary>
    protected override void SetAvatarTransform()
    {
        avatarComponents.AvatarTransform.localPosition = AVATAR_LOCAL_POSITION;
        avatarComponents.AvatarTransform.localEulerAngles = AVATAR_LOCAL_EULER_ANGLES;
        avatarComponents.AvatarTransform.localScale = CharacterBaseController.CalculateScale(id);
    }

    /// <summary>
    /// Returns true while the clip is past its toggle fraction but unfinished; for example, the
    /// upper-body clip at normalizedTime 0.2 is past 0.15. Once the clip is no longer playing, the
    /// flag set at start makes this return true exactly once, so a clip that ended between polls
    /// still swaps the element.
    /// </summary>
    private bool TimeToToggle(string animClipKey)
    {
        if (avatarAnim.IsPlaying(animClipKey))
        {
            float normalizedTime = avatarAnim[animClipKey].normalizedTime;
            float timeToToggleElement = (float)dressingAnimationToggleTime[animClipKey];

            if (normalizedTime < 1 && normalizedTime > timeToToggleElement)
            {
                return true;
            }
        }
        else
        {
            if (animationHasBeenPlayed)
            {
                animationHasBeenPlayed = false;
                return true;
            }
        }
        return false;
    }

    private void UpdateAnimation()
    {
        // Clearing elementToToggle after the swap limits each request to one ToggleElement call.
        if (elementToToggle != null)
        {
            foreach (string clip in dressingAnimationToggleTime.Keys)
            {
                if (clip == clipToToggle && TimeToToggle(clip))
                {
                    avatarDressing.ToggleElement(elementToToggle);
                    elementToToggle = null;
                    break;
                }
            }
        }

        // nextAnimateTime starts at -1, so the first frames take the else branch below.
        if (nextAnimateTime > 0)
        {
            if (Time.time > nextAnimateTime)
            {
                // A rest clip never cuts into an unfinished change or use-body clip; the check is
                // pushed back by another interval instead.
                foreach (string clip in dressingAnimationToggleTime.Keys)
                {
                    if (avatarAnim.IsPlaying(clip) && avatarAnim[clip].normalizedTime < 1)
                    {
                        nextAnimateTime = CalculateNextAnimateTime();
                        return;
                    }
                }

                string useBodyClip = "Store_AvatarUseBody";
                if (avatarAnim.IsPlaying(useBodyClip) && avatarAnim[useBodyClip].normalizedTime < 1)
                {
                    nextAnimateTime = CalculateNextAnimateTime();
                    return;
                }

                // The two rest clips alternate: B follows A, and A follows anything else.
                if (avatarAnim.IsPlaying("Store_AvatarRestPartA"))
                {
                    avatarAnim.CrossFade("Store_AvatarRestPartB");
                }
                else
                {
                    avatarAnim.CrossFade("Store_AvatarRestPartA");
                }

                nextAnimateTime = CalculateNextAnimateTime();
            }
        }
        else
        {
            // RestPartA is requested every frame until it reports playing; then idle and
            // expression are layered on and the first rest time is scheduled.
            avatarAnim.Play("Store_AvatarRestPartA");
            if (avatarAnim.IsPlaying("Store_AvatarRestPartA"))
            {
                avatarAnim.Play("Shared_Idle_", "Shared_AvatarUseExpressionDefault");
                nextAnimateTime = CalculateNextAnimateTime();
            }
        }
    }

    /// <summary>
    /// 计算下一次休闲动作的播放时间
    /// </summary>
    private float CalculateNextAnimateTime()
    {
        // The base of 10 seconds plus a random offset within plus or minus 3: at Time.time 50, the
        // next rest falls between 57 and 63.
        return Time.time + REST_ANIMATION_BASIC_INTERVAL + UnityEngine.Random.Range(-REST_ANIMATION_CLAMP_RANGE, REST_ANIMATION_CLAMP_RANGE);
    }

    public bool ToggleDressingElementWhilePlayingAnimation(string categoryName, string elementName)
    {
        string animClip = null;

        if (dressingCategoryAnimation.ContainsKey(categoryName))
        {
            animClip = (string)dressingCategoryAnimation[categoryName];
        }

        // Nothing is recorded when the category has no clip or the clip is not configured.
        if (animClip == null || avatarAnim[animClip] == null)
        {
            return false;
        }

        // animationHasBeenPlayed is set after the clip starts so that TimeToToggle can still fire
        // if the clip stops before a poll sees it past the toggle time.
        elementToToggle = elementName;
        clipToToggle = animClip;
        PlayBodyAndExpressionAnims(animClip);
        animationHasBeenPlayed = true;
        return true;
    }

    public void PlayConfirmDressingAnimation()//播放服装更改的起始动画
    {
        PlayBodyAndExpressionAnims("Store_AvatarUseBody");
    }

    public void PlayBodyAndExpressionAnims(string animClipNameKey)
    {
        if (avatarAnim.IsPlaying(animClipNameKey))
        {
            avatarAnim.Stop(animClipNameKey);
        }
        avatarAnim.CrossFade(animClipNameKey);
    }

    public override void ToggleWeapon(string newWeaponSlug)
    {
        base.ToggleWeapon(newWeaponSlug);
        this.ConfigAndRestartIdleAnim();
    }

    /// <summary>
    /// After a weapon change, only the idle loop is configured and crossfaded in.
    /// </summary>
    private void ConfigAndRestartIdleAnim()
    {
        avatarAnim.Config(new AnimClipConfig[] {
            new AnimClipConfig("Shared_Idle_", WrapMode.Loop, AnimationBlendMode.Additive,1f,0),
            }
        );
        avatarAnim.CrossFade("Shared_Idle_");
    }
}
