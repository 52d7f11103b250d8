/*
 * Two integer tags, 1 and 2, named for a length stage and a content stage.
 */
using UnityEngine;

public enum ASYNC_SOCKET_TAG
{
	KLENGTH		= 1,
	KCONTENT	= 2,
}
