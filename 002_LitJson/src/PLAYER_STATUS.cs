public enum PLAYER_STATUS
{
	NORMAL = 1,
	WON_DUEL
}
