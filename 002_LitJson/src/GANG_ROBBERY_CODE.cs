/*
 * Gang robbery request results, with separate codes for invalid gang and train ids.
 */
using UnityEngine;

public enum GANG_ROBBERY_CODE
{
	SUCCESS 				= 1,
	INVALID_GANG_ID 		= 2,
	INVALID_TRAIN_ID 		= 3,
	UNKNOWN					= 4,
}
