/*
 * Gang roles numbered from zero: founder 0, veteran 1, member 2.
 */
using UnityEngine;

public enum GANG_ROLE
{
	FOUNDER 	= 0,
	VETERAN 	= 1,
	MEMBER	 	= 2,
}
