/*
 * Reads a gang name (a value in clothesgangs.xml, or a gang logo's object name) as a StoreClothesGang,
 * ignoring case; anything else is no gang.
 */
using System;

public static class StoreClothesGangGetter
{
	public static StoreClothesGang GetClothesGangFromString(string gangName)
	{
		StoreClothesGang gang;
		if (Enum.TryParse(gangName, true, out gang) && Enum.IsDefined(typeof(StoreClothesGang), gang))
		{
			return gang;
		}
		return StoreClothesGang.NONE;
	}
}
