/*
 * Shows one tappable reload indicator for the player's rifle and turns a tap on it into a
 * one-bullet reload through the base indicator manager. Start takes the rifle from the current
 * duel scene. CreateIndicators shows the indicator and subscribes to finger-down events only while
 * the magazine is not full. RemoveIndicators, End and OnDestroy all drop that subscription. A tap
 * is found by raycasting from the close-shot camera and reaches the base class only while the
 * rifle is in its post-shoot state.
 */
using UnityEngine;

public class RifleReloadIndicatorManager : BaseReloadIndicatorManager
{
    public GameObject indicator;
    public WeaponRifle gun;

    public float indicatorScaleFactor;

    #region MonoBehaviour hooks

    public override void Start()
    {
        if (DuelManager.duelScene != null && DuelManager.duelScene.player != null)
        {
            // The cast assumes the player's weapon is a WeaponRifle; with no duel scene or player,
            // gun keeps whatever the inspector assigned.
            gun = (WeaponRifle)DuelManager.duelScene.player.weapon;
        }
        indicator.SetActive(false);
    }

    public void Update()
    {
    }

    public void OnDestroy()
    {
        UnregisterFingerGestures();
        gun = null;
    }
    #endregion

    ///////////////////////////////////////////////////////////////////////////
    // code implementing BaseReloadIndicatorManager template methods
    ///////////////////////////////////////////////////////////////////////////

    public override void CreateIndicators()
    {
        if (gun.currentBulletNumber < gun.bulletCount)
        {
            // Removing before adding keeps the handler from being registered twice if
            // CreateIndicators runs again, which would fire two reloads per tap.
            FingerGestures.OnFingerDown -= FingerDownEventHandler;
            FingerGestures.OnFingerDown += FingerDownEventHandler;

            indicator.SetActive(true);
        }
    }

    public override void RemoveIndicators()
    {
        UnregisterFingerGestures();
        indicator.SetActive(false);
    }
    
    protected void FingerDownEventHandler(int fingerIndex, Vector2 pos)
    {
        // Only the first finger (index 0) can trigger a reload.
        if (fingerIndex > 0)
        {
            return;
        }

        if (gun == null || gun.player == null || gun.player.closeShotCamera == null)
        {
            return;
        }

        // Construct a ray from the current touch coordinates
        Ray ray = gun.player.closeShotCamera.ScreenPointToRay(new Vector3(pos.x, pos.y, 0f));
        // RaycastAll finds the indicator even when other colliders lie in front of it along the
        // ray.
        RaycastHit[] hits = Physics.RaycastAll(ray);
        if (hits != null)
        {
            foreach (RaycastHit hit in hits)
            {
                if (hit.transform == indicator.transform)
                {
                    OnReloadIndicatorTapped(0);
                }
            }
        }
    }

    #region overrided base methods

    public override void OnReloadIndicatorTapped(int index)
    {
        if (gun == null)
        {
            return;
        }
        
        // Taps outside the post-shoot state are ignored.
        if (gun.state != WeaponState.POST_SHOOT)
        {
            return;
        }

        base.OnReloadIndicatorTapped(index);
    }

    protected override void PerformNormalReload(int index)
    {
        if (gun == null)
        {
            return;
        }

        // Reloads only when a slot is free: with 3 of 5 bullets it loads a fourth, and a full
        // rifle does nothing.
        if (gun.currentBulletNumber < gun.bulletCount)
        {
            base.PerformNormalReload(index);
            gun.ReloadOneBullet();
        }
    }

    public override void End()
    {
        UnregisterFingerGestures();
        base.End();
    }

    public override void UnregisterFingerGestures()
    {
        FingerGestures.OnFingerDown -= FingerDownEventHandler;
    }

    #endregion
}
