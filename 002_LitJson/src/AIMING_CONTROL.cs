/*
 * Two aiming control modes, held as integers 0 and 1.
 */
using UnityEngine;

public enum AIMING_CONTROL
{
	GUN_MODE 	= 0,
	ACC_MODE 	= 1,
}
