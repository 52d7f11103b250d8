/*
 * Results of leaving a gang: success 1, not a member 2, unknown 3.
 */
using UnityEngine;

public enum GANG_LEAVE_CODE
{
	SUCCESS = 1,
	NOT_MEMBER_OF_GANG = 2,
	UNKNOWN = 3,
}
