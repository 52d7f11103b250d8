using UnityEngine;

public enum CHANGE_USERNAME_CODE
{
	SUCCESS 		= 1,	// success
	NAME_EXISTED 	= 2,	// name is existed, please choose a new name
	NAME_INVALID 	= 3,	// name is invalid
	
	FAILED			= 4,	// failded, try again
	NAME_TAKEN		= NAME_EXISTED,
}
