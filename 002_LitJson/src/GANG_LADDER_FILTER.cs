using UnityEngine;

/// <summary>
/// Gang ladder filter used to filter gangs.
/// </summary>
public enum GANG_LADDER_FILTER
{
	GOLD_BARS = 1 ,
	RATING    = 2 ,
	AVG_LEVEL = 3
}
