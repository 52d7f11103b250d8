/*
 * Applying the speedloader starts speed loading on the player's weapon and flies the bullet group
 * toward the on-screen position of the weapon's first bullet. When the flight ends, the player
 * controller runs the speed load. On success the bullets are hidden, the disappear clip plays, and
 * the item destroys itself after that clip's length. ReloadBegin, SpeedReloadExecute and ReloadEnd
 * drive the child animation. reloadExecuted makes the execute clip play once per begin, and the
 * begin clip is rewound only if execute did not happen.
 */
using System;
using UnityEngine;

public class SpeedLoaderItem : BaseDuelItem
{
    private static string ANIM_CLIP_RELOAD_BEGIN = "SpeedloaderAnimReady";
    private static string ANIM_CLIP_RELOAD_EXECUTE = "SpeedloaderAnimReload";
    private static string SPEEDLOAD_DISAPPREAR = "speedloader_disappear";
    private bool reloadExecuted = false;

    public Animation childAnimationRef;//child animation
    public Animation bulletAnimationRef;//bullet animation for iphone/android
    GameObject bulletsGroup;
    public Animation shotgunBulletAnimationRef;//bullet animation for shotgun

    Vector3 initPos = new Vector3();
    float timeForBulletFly = 0.7f;
    /// <summary>
    /// Does nothing if a speed load is already running, the player is in the reload pose, or the
    /// weapon is full (for example 6/6).
    /// </summary>
    public override void ApplyToOpponent()
    {
        if (playerController.weapon.isSpeedLoading)
        {
            return;
        }

        if (playerController.IsReloadAttitude())
        {
            HNDebug.LogWarning("PlayerController.OnSpeedLoadExecute(): Can not use speedloader when flipped down");
            return;
        }

        if (playerController.weapon.currentBulletNumber >= playerController.weapon.bulletCount)
        {
            HNDebug.LogWarning("PlayerController.OnSpeedLoadExecute(): Can not use speedloader when full of bullets " + playerController.weapon.currentBulletNumber + "/" + playerController.weapon.bulletCount);
            return;
        }

        playerController.weapon.StartSpeedLoading();

        Vector3 firstBulletPos = playerController.weapon.bulletManager.GetFirstBulletPos();
        // Maps the first bullet's world position to the GUI camera's viewport, then back to world
        // space through the close-shot camera at a fixed depth, so the bullets fly to where that
        // bullet appears on screen.
        Vector3 pos = DuelManager.duelScene.guiCamera.WorldToViewportPoint(firstBulletPos);
        pos.z = 5.43f;
        Vector3 targetPos = playerController.closeShotCamera.ViewportToWorldPoint(pos);
        // Weapons whose slug contains "shotgun" use the shotgun bullet group; the other group is
        // hidden.
        if (playerController.weapon.weaponDesc.Slug.Contains("shotgun"))
        {
            bulletsGroup = shotgunBulletAnimationRef.gameObject;
            bulletAnimationRef.gameObject.SetActive(false);
        }
        else
        {
            bulletsGroup = bulletAnimationRef.gameObject;
            shotgunBulletAnimationRef.gameObject.SetActive(false);
        }
        initPos = bulletsGroup.transform.position;
        // When the move finishes, iTween calls OnSpeedLoadAnimEnd on this object by name.
        iTween.MoveTo(
            bulletsGroup,
            iTween.Hash(
                "position", targetPos,
                "time", timeForBulletFly,
                "easetype", "easeInQuint",
                "onCompleteTarget", this.gameObject,
                "onComplete", "OnSpeedLoadAnimEnd"
            ));

    }

    void OnSpeedLoadAnimEnd()
    {
      // If OnSpeedLoadExecute returns false, the item stays in place with its bullets visible.
      if (playerController.OnSpeedLoadExecute())
      {
        bulletsGroup.SetActive(false);
        childAnimationRef.Play(SPEEDLOAD_DISAPPREAR);
        // Destruction waits until the disappear clip has finished.
        Invoke("OnSpeedLoadEnd", childAnimationRef[SPEEDLOAD_DISAPPREAR].clip.length);
      }
    }

    void OnSpeedLoadEnd()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    public void ReloadBegin()
    {
        reloadExecuted = false;
        childAnimationRef[ANIM_CLIP_RELOAD_BEGIN].normalizedTime = 0;
        childAnimationRef[ANIM_CLIP_RELOAD_BEGIN].speed = 1;
            childAnimationRef.Play(ANIM_CLIP_RELOAD_BEGIN);
    }

    public void SpeedReloadExecute()
    {
        if (!reloadExecuted)
        {
            reloadExecuted = true;
            childAnimationRef.Play(ANIM_CLIP_RELOAD_EXECUTE);
        }
    }

    public void ReloadEnd()
    {
        if (!reloadExecuted)
        {
            childAnimationRef[ANIM_CLIP_RELOAD_BEGIN].normalizedTime = 1;
            // Plays the begin clip backwards from its end at double speed, so the ready pose
            // retracts in half the clip's length.
            childAnimationRef[ANIM_CLIP_RELOAD_BEGIN].speed = -2;
            childAnimationRef.Play(ANIM_CLIP_RELOAD_BEGIN);
        }
    }
}
