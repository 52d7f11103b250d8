using UnityEngine;

public enum DEBUG_SET_ITEMS_CODE
{
	NO_CHANGE 	= 1,
	GIVE_ALL 	= 2,
	REMOVE_ALL 	= 3,
}
