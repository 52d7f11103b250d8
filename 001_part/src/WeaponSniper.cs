/*
 * Adds a scope to WeaponRifle. When aiming starts, Mask runs halfway through the rifleAiming clip:
 * it creates an overlay under BottomAnchor and hides the gun model. Update then raises the
 * overlay's alpha each frame. CancelHolding cancels a pending Mask, destroys the overlay and shows
 * the gun again.
 */
using System;
using UnityEngine;

public class WeaponSniper : WeaponRifle
{
    public GameObject aimingMask;
    public UITexture aimingMaskTexture;

    private float deltaAlpha;
    private bool needMask;
    private GameObject mask;

    public override void Start()
    {
        this.zoomViewportOffset = 18f;
        base.Start();
        this.crosshair.accuracyScoped = 0.0f;
        this.crosshair.isScope = true;
        // Alpha per second chosen so that 0 to 1 takes half the aiming clip, e.g. a 0.8 s clip
        // gives 2.5 per second.
        this.deltaAlpha = 1f / (this.modelAnimation[rifleAiming].length / 2);
    }

    public override void Update()
    {
        base.Update();
        this.UpdateMask();
    }

    public override void Trigger()
    {
        base.Trigger();
        // The state is checked after base.Trigger has had its chance to change it.
        if (this.state == WeaponState.WeaponStateAiming && (bool)modelAnimation)
            this.Invoke("Mask", modelAnimation[rifleAiming].length / 2f);
    }

    public void Mask()
    {
        // The overlay is created once and reused until DestroyMask clears it.
        if (this.mask == null)
        {
            this.mask = Instantiate(this.aimingMask) as GameObject;
            this.mask.transform.parent = GameObject.Find("UIRoot/UIPanel/BottomAnchor").transform;
            // The vertical position comes from the crosshair centre divided by the horizontal
            // screen scale, minus 276.
            this.mask.transform.localPosition = new Vector3(0f, this.crosshair.centerPos.y / GameUtils.SCREEN_SCALE.x - 276f, 0f);
            this.mask.transform.localScale = new Vector3(321f, 629f, 1f);
            this.aimingMaskTexture = this.mask.GetComponent<UITexture>();
        }
        this.needMask = true;
        this.ToggleRenderGun(false);
    }

    public void ToggleRenderGun(bool toggle)
    {
        foreach (Transform child in this.modelObject.transform)
        {
            // Only direct children are toggled; deeper descendants keep their renderer state.
            if (child.renderer != null)
                child.renderer.enabled = toggle;
        }
    }

    public void UpdateMask()
    {
        if (this.state != WeaponState.WeaponStateAiming || !this.needMask || (this.mask == null || this.aimingMaskTexture.alpha >= 1f))
            return;
        this.aimingMaskTexture.alpha += this.deltaAlpha * Time.deltaTime;
    }

    public void DestroyMask()
    {
        // Cancelling stops a Mask scheduled by Trigger from recreating the overlay after the
        // cancel.
        this.CancelInvoke("Mask");
        this.ToggleRenderGun(true);
        this.needMask = false;
        UnityEngine.Object.Destroy(this.mask);
        this.aimingMaskTexture = null;
        this.mask = null;
    }

    protected override void CancelHolding()
    {
        base.CancelHolding();
        this.DestroyMask();
    }
}
