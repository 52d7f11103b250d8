/// <summary>
/// Weapon kinds numbered from one, so the default value zero matches none of them.
/// </summary>
public enum WEAPON_TYPE
{
	REVOLVER = 1,
	SHOTGUN = 2,
	RIFLE = 3,
	SCOPE = 4,
	LASSO = 5,
}
