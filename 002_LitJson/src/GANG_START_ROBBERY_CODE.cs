/*
 * Results of starting a gang robbery: success, no energy, or unknown.
 */
using UnityEngine;

public enum GANG_START_ROBBERY_CODE
{
	SUCCESS = 1,
	NO_ENERGY = 2,
	UNKNOWN = 3,
}
