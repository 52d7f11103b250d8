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
}
