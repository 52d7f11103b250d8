/// <summary>
/// States a bonus-round weapon moves through: aiming, reloading with its transitions and animation,
/// firing, holding, and rifle firing.
/// </summary>
public enum WeaponState
{
	AIMING,
	RELOAD,
	AIMING_TO_RELOAD,
	RELOAD_ANIMATING,
	RELOAD_TO_AIMING,
	FIRING,
	HOLD,
	RIFLE_FIRING,
	EMPTY_AGAIN,

	// The same states under the names the guns and the player use for them.
	READY = AIMING,
	ready = AIMING,
	WeaponStateNormal = AIMING,
	WeaponStateFire = FIRING,
	WeaponStateReload = AIMING_TO_RELOAD,
	WeaponStateReloadBulletFill = RELOAD,
	Reloading = RELOAD,
	reloading = RELOAD,
	POST_SHOOT = RELOAD,
	WeaponStateReloadBullet = RELOAD_ANIMATING,
	WeaponStateReloadEnd = RELOAD_TO_AIMING,
	WeaponStateAiming = HOLD,
	fireEnd = RIFLE_FIRING,
}
