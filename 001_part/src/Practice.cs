/*
 * The shooting-range stand of the saloon: a tap on it starts a practice duel (SaloonScene knows
 * the tap by this object).
 */
using UnityEngine;

public static class Practice
{
	public static GameObject Open()
	{
		return Object.Instantiate(Resources.Load("Saloon/Practice")) as GameObject;
	}
}
