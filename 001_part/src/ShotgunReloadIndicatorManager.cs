/*
 * Manages two reload indicators on the player's shotgun, one per bullet slot, and turns a tap on
 * either into a reload of that slot. When the gun is empty, CreateIndicators shows both
 * indicators. When one bullet remains, it shows only the indicator for the unloaded slot, using
 * the indicator0loaded and indicator1loaded flags to tell the slots apart. The finger handler
 * raycasts from the close-shot camera, marks the tapped slot loaded, passes its index to
 * OnReloadIndicatorTapped and hides it. RemoveIndicators, End and OnDestroy drop the finger
 * subscription.
 */
using UnityEngine;

public class ShotgunReloadIndicatorManager : BaseReloadIndicatorManager
{
    public GameObject indicator0;
    public GameObject indicator1;

    public WeaponShotgun gun;

    private UIButton[] indicatorArr;
    private Vector3[] indicatorPosArr;
    private int indicatorNum = 6;

    /// <summary>
    /// True means the slot counts as loaded; Start sets both to true so the one-bullet case in
    /// CreateIndicators starts from a known state.
    /// </summary>
    private bool indicator0loaded;
    private bool indicator1loaded;

    #region MonoBehaviour hooks

    public override void Start()
    {
        if (DuelManager.duelScene != null && DuelManager.duelScene.player != null)
        {
            gun = (WeaponShotgun)DuelManager.duelScene.player.weapon;
        }
        indicator0.SetActive(false);
        indicator1.SetActive(false);

        indicator0loaded = true;
        indicator1loaded = true;
    }

    public void Update()
    {
    }

    public void OnDestroy()
    {
        UnregisterFingerGestures();
    }

    public override void End()
    {
        UnregisterFingerGestures();

        base.End();
    }
    #endregion

    ///////////////////////////////////////////////////////////////////////////
    // code implementing BaseReloadIndicatorManager template methods
    ///////////////////////////////////////////////////////////////////////////

    #region overrided base method

    public override void CreateIndicators()
    {
        if (gun.currentBulletNumber < gun.bulletCount)
        {
            // Unsubscribing first prevents a double registration when indicators are recreated.
            FingerGestures.OnFingerDown -= FingerDownEventHandler;
            FingerGestures.OnFingerDown += FingerDownEventHandler;

            // With an empty gun, both slots are marked unloaded and both indicators are shown.
            if (gun.currentBulletNumber == 0)
            {
                indicator0loaded = false;
                indicator1loaded = false;

                indicator0.SetActive(true);
                indicator1.SetActive(true);
            }
            else if (gun.currentBulletNumber == 1)
            {
                // With one bullet left, the slot still flagged loaded keeps its indicator hidden
                // and the other one is shown; if neither flag is set, no indicator changes.
                if (indicator0loaded)
                {
                    indicator1.SetActive(true);
                    indicator0.SetActive(false);
                }
                else if (indicator1loaded)
                {
                    indicator1.SetActive(false);
                    indicator0.SetActive(true);
                }
            }
        }
    }

    public override void RemoveIndicators()
    {
        UnregisterFingerGestures();
        indicator0.SetActive(false);
        indicator1.SetActive(false);
    }

    public override void OnReloadIndicatorTapped(int index)
    {
        if (gun == null)
        {
            return;
        }
        
        if (gun.state != WeaponState.POST_SHOOT)
        {
            return;
        }

        // Rejects indices outside the gun's bullet slots, for example index 1 when bulletCount is
        // 1.
        if (index >= gun.bulletCount)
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
        base.PerformNormalReload(index);
        // Unlike the rifle, the tapped slot index is passed on so that particular slot is filled,
        // followed by the one-bullet reload.
        gun.FillBullet(index);
        gun.ReloadOneBullet();
    }

    protected void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos)
    {
        if (gun == null || gun.player == null || gun.player.closeShotCamera == null)
        {
            return;
        }

        // Construct a ray from the current touch coordinates
        Ray ray = gun.player.closeShotCamera.ScreenPointToRay(new Vector3(fingerPos.x, fingerPos.y, 0f));
        // RaycastAll finds an indicator even when other colliders lie in front of it.
        RaycastHit[] hits = Physics.RaycastAll(ray);
        if (hits != null)
        {
            foreach (RaycastHit hit in hits)
            {
                if (hit.transform == indicator0.transform)
                {
                    indicator0loaded = true;
                    OnReloadIndicatorTapped(0);
                    // Hide indicator 0 since it is now loaded
                    indicator0.SetActive(false);
                    // Returning after the first match handles at most one slot per tap, even if
                    // the ray crosses both indicators.
                    return;
                }
                else if (hit.transform == indicator1.transform)
                {
                    indicator1loaded = true;
                    OnReloadIndicatorTapped(1);
                    // Hide indicator 1 since it is now loaded
                    indicator1.SetActive(false);
                    return;
                }
            }
        }
    }

    public override void UnregisterFingerGestures()
    {
        FingerGestures.OnFingerDown -= FingerDownEventHandler;
    }

    #endregion
}
