/*
 * Stands in for NGUI's UIDrawCall, of which only the clipping modes are used.
 */
public static class UIDrawCall
{
	public enum Clipping
	{
		None,
		AlphaClip,
	}
}
