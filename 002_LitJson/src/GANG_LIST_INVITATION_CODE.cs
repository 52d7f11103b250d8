/*
 * Results of listing gang invitations, where success is 1 and unknown is 3.
 */
using UnityEngine;

public enum GANG_LIST_INVITATION_CODE
{
	SUCCESS 					= 1,
	ALREADY_MEMBER_OF_GANG 		= 2,
	UNKNOWN = 3,
}
