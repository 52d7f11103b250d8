/*
 * Gang join results from 1 to 7, keeping an applied request apart from success.
 */
using UnityEngine;

public enum GANG_JOIN_CODE
{
	SUCCESS 			= 1,
	APPLIED 			= 2,
	INVALID_GANG_ID 	= 3,
	ALREADY_MEMBER_OF_GANG 	= 4,
	CAN_NOT_JOIN 		= 5,
	GANG_FULL 			= 6,
	
	UNKNOWN = 7,
}
