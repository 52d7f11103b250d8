/*
 * Result codes for a gang hideout request, with success at 1.
 */
using UnityEngine;

public enum GANG_HIDEOUT_CODE
{
	SUCCESS 				= 1,
	INVALID_GANG_ID 		= 2,
	UNKNOWN = 3,
}
