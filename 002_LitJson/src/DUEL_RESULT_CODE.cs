using UnityEngine;

public enum DUEL_RESULT_CODE
{
	DUEL_FINISHED							= 1,
	ESCAPE_BEFORE_DUEL						= 2,
	ESCAPE_IN_DUEL							= 3,
	HOLSTER_FAULT							= 4,
	CHALLENGE_TIMEOUT						= 5,
	DUEL_TIMEOUT							= 6,
	CANNOT_CHALLENGE						= 7,
}
