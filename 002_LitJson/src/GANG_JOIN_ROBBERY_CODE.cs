/*
 * Results of joining a gang robbery, success at 1 and unknown at 4.
 */
using UnityEngine;

public enum GANG_JOIN_ROBBERY_CODE
{
	SUCCESS 				= 1,
	NO_TRAIN_TICKET 		= 2,
	ROBBERY_ALREADY_START 	= 3,
	UNKNOWN 				= 4,
}
