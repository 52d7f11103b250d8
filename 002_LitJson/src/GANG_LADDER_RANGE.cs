/*
 * Two scopes for a gang ladder: worldwide at 1, shitlist at 2.
 */
using UnityEngine;

public enum GANG_LADDER_RANGE
{
	WORLD_WIDE		= 1,
	SHITLIST		= 2,
}
