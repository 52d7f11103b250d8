/// <summary>
/// Clothing gang categories, with NONE at zero and ALL last at seven.
/// </summary>
public enum StoreClothesGang
{
	NONE,
	MAFIA,
	BIKERS,
	STREETZ,
	MERCS,
	TRIADS,
	EPIC,
	ALL
}
