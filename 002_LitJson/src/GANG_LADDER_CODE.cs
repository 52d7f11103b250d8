/*
 * Gang ladder request results: 1 for success, 2 for an unknown error.
 */
using UnityEngine;

public enum GANG_LADDER_CODE
{
	SUCCESS 		= 1,
	ERROR_UNKNOWN 	= 2,
}
