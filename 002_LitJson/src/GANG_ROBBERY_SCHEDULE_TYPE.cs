/*
 * Schedule categories for gang robberies, numbered from zero: upcoming, planned, past.
 */
using UnityEngine;

public enum GANG_ROBBERY_SCHEDULE_TYPE
{
	UPCOMMING 		= 0,
	PLANNED 		= 1,
	PAST 			= 2,
}
