/*
 * Gang titles, with NONE at 0 and six named titles from 1 to 6.
 */
using UnityEngine;

public enum GANG_TITLE
{
	NONE					= 0,
	LOAFER					= 1,
	BANKER					= 2,
	CHAMPION				= 3,
	DUELIST					= 4,
	BANDIT					= 5,
	KILLER					= 6,
}
