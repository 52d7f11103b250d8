/*
 * Runs the revolver's tap-to-reload indicator. While the gun is not full, the indicator is shown
 * and pulsed, and a FingerGestures finger-down handler is subscribed. A tap whose ray from the
 * close-shot camera hits the indicator or the magazine goes into the base tap handling, but only
 * while the gun is in the Reloading state. Each accepted tap reloads one bullet until the gun is
 * full. The handler is removed on RemoveIndicators, End and OnDestroy.
 */
using UnityEngine;

public class RevolverReloadIndicatorManager : BaseReloadIndicatorManager
{
	public WeaponRevolver gun;
	public GameObject indicator;
	public GameObject magazine_indicator;

	public override void Start ()
	{
		if (DuelManager.duelScene != null && DuelManager.duelScene.player != null) {
			// Left unset when there is no duel scene or player. The tap and reload paths check for
			// null, but CreateIndicators reads the gun directly.
			gun = (WeaponRevolver)DuelManager.duelScene.player.weapon;
		}

		// 隐藏指示灯
		indicator.SetActive(false);

		// Gives the magazine a shader with adjustable transparency and sets it to half opacity.
		magazine_indicator.renderer.material.shader = Shader.Find ("Unlit/Transparency controllable");
		magazine_indicator.renderer.material.SetColor ("_Color", new Color (1, 1, 1, 0.5f));
	}

	public void Update ()
	{
		// PingPong(t, 0.5) moves between 0 and 0.5, so the scale swings between 1 and 1.2 over one
		// second. The alpha swings between 0.4 and 0.9, offset by 0.23 s.
		transform.localScale = Vector3.one * (1f + Mathf.PingPong (Time.time, 0.5f) * 0.4f);

		Color c = indicator.renderer.material.GetColor("_Color");
		c.a = 0.4f + Mathf.PingPong(Time.time + 0.23f, 0.5f);
		indicator.renderer.material.SetColor ("_Color", c);
	}

	public void OnDestroy ()
	{
		// FingerGestures.OnFingerDown is a static event, so without this it would keep calling a
		// destroyed object.
		UnregisterFingerGestures();
		gun = null;
    }
	
	public override void CreateIndicators ()
	{
		if (gun.currentBulletNumber < gun.bulletCount) {
			// Removing the handler before adding it keeps repeated calls from subscribing it
			// twice.
			FingerGestures.OnFingerDown -= FingerDownEventHandler;
			FingerGestures.OnFingerDown += FingerDownEventHandler;

			indicator.SetActive(true);
		}
		
	}
	
	public override void RemoveIndicators ()
	{
		UnregisterFingerGestures();
		
		indicator.SetActive(false);
	}

	protected void FingerDownEventHandler(int fingerIndex, Vector2 pos) {
		if (fingerIndex > 0) return;
		
		if (gun == null || gun.player == null || gun.player.closeShotCamera == null) return;

		Ray ray = gun.player.closeShotCamera.ScreenPointToRay (new Vector3 (pos.x, pos.y, 0));
		RaycastHit[] hits = Physics.RaycastAll (ray);
		if (hits != null) {
			foreach (RaycastHit hit in hits) {
				if(hit.transform == magazine_indicator.transform || hit.transform == indicator.transform) {
					OnReloadIndicatorTapped(0);
				}
			}
			return;
		}
	}
	
	
	public override void OnReloadIndicatorTapped (int index)
	{
		if (gun == null) return;
		// 不是reloading状态，就不接受了啦
		if (gun.state != WeaponState.Reloading) return;
		
		base.OnReloadIndicatorTapped (index);
	}
	
	protected override void PerformNormalReload (int index)
	{
		if (gun == null) return;
		
		// The base reload runs and one bullet is added only while the chamber is not full, so taps
		// on a full gun do nothing.
		if (gun.currentBulletNumber < gun.bulletCount) {
			base.PerformNormalReload (index);
			gun.ReloadOneBullet ();
		}
	}
	
	public override void End ()
	{
		UnregisterFingerGestures();
		
		base.End ();
	}
	
	public override void UnregisterFingerGestures()
	{
		FingerGestures.OnFingerDown -= FingerDownEventHandler;
	}
}
