/// <summary>
/// STAND is 1 and RUN is 2, so zero is not a defined state.
/// </summary>
public enum PLAYER_DUEL_STATE
{
	STAND = 1,
	RUN
}
