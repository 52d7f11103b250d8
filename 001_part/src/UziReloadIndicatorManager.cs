/*
 * Turns a finger held on an on-screen reload indicator into repeated single-bullet reloads of the
 * player's uzi. CreateIndicators shows the indicator and subscribes the finger handlers only while
 * the magazine is not full. A finger down that hits the indicator sets a flag, Update calls
 * OnReloadIndicatorTapped every frame while it is set, and finger up clears it.
 * PerformNormalReload adds one bullet per call and clears the flag once the magazine is full.
 */
using UnityEngine;

public class UziReloadIndicatorManager : BaseReloadIndicatorManager
{
    public GameObject indicator;
    public WeaponUzi gun;

    private bool isPressedReloading;

    public override void Start()
    {
        if(DuelManager.duelScene != null && DuelManager.duelScene.player != null)
        {
            // When no duel scene or player exists, gun keeps whatever was assigned in the
            // inspector.
            gun = (WeaponUzi)DuelManager.duelScene.player.weapon;
        }

        indicator.SetActive(false);
    }

    public void Update()
    {
        if(isPressedReloading)
        {
            OnReloadIndicatorTapped(0);
        }
    }

    public void OnDestroy()
    {
        UnregisterFingerGestures();
        gun = null;
    }

    public override void CreateIndicators()
    {
        if(gun.currentBulletNumber < gun.bulletCount)
        {
            // Removing before adding keeps exactly one subscription even if CreateIndicators runs
            // several times, since removing an absent handler does nothing.
            FingerGestures.OnFingerDown -= OnFingerDownUzi;
            FingerGestures.OnFingerDown += OnFingerDownUzi;

            FingerGestures.OnFingerUp -= OnFingerUpUzi;
            FingerGestures.OnFingerUp += OnFingerUpUzi;

            indicator.SetActive(true);
        }
    }

    public override void RemoveIndicators()
    {
        indicator.SetActive(false);
        UnregisterFingerGestures();
    }

    protected void OnFingerDownUzi(int fingerIndex, Vector2 pos)
    {
        if(gun == null || gun.player == null || gun.player.closeShotCamera == null)
            return;
        Ray ray = gun.player.closeShotCamera.ScreenPointToRay(new Vector3(pos.x, pos.y, 0));
        RaycastHit[] hitResults = Physics.RaycastAll(ray);

        if(hitResults != null)
        {
            foreach(RaycastHit result in hitResults)
            {
                // Every hit along the ray is checked, so the indicator registers even when other
                // colliders lie in front of it.
                if(result.transform == indicator.transform)
                {
                    isPressedReloading = true;
                }
            }

            return;
        }
    }

    protected void OnFingerUpUzi(int fingerIndex, Vector2 pos, float timeHeldDown)
    {
        if(gun == null || gun.player == null || gun.player.closeShotCamera == null)
            return;

        isPressedReloading = false;
    }

    protected override void PerformNormalReload(int index)
    {
        if(gun == null)
            return;

        if(gun.currentBulletNumber < gun.bulletCount)
        {
            base.PerformNormalReload(index);
            gun.ReloadOneBullet();
        }
        else
        {
            // With the magazine full, clearing the flag stops Update from calling the reload path
            // every frame.
            isPressedReloading = false;
        }
    }

    public override void End()
    {
        UnregisterFingerGestures();
        base.End();
    }

    public override void UnregisterFingerGestures()
    {
        FingerGestures.OnFingerDown -= OnFingerDownUzi;
        FingerGestures.OnFingerUp -= OnFingerUpUzi;
    }
}
