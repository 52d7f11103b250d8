/*
 * Result codes for a gang info request; success is 1, unknown is 3.
 */
using UnityEngine;

public enum GANG_INFO_CODE
{
	SUCCESS 				= 1,
	INVALID_GANG_ID 		= 2,
	UNKNOWN = 3,
}
