/*
 * The weapon slug the duel result falls back on when the result names no weapon for the opponent.
 * Nothing in the game sets it, so it stays empty and the result then shows no weapon name.
 */
public static class ChallengeOpponent
{
	public static string tmpOpponentWeaponName = string.Empty;
}
