using UnityEngine;

public enum CHALLENGE_CODE
{
	CHALLENGER_NOT_FREE				= 0,		// gone
	CHALLENGER_NO_ENERGY 			= 1,		// need buy energy
	OPPONENT_OFFLINE				= 2,		// offline cannot challenge
	OPPONENT_NOT_FREE				= 3,		// gone
	OPPONENT_NO_ENERGY				= 4,		// need buy energy
	OPPONENT_LOW_LEVEL				= 5,		// should upgrade your level first
	OPPONENT_HIGH_REWARD			= 6,		// too strong to be challenged
	OPPONENT_LOW_LEVEL_FROM_PLAYER	= 7,		// enemy level is too low, please challenge him from shit private or lucky draw
	
	CHALLENGER_WAIT					= 8,
	
	CHALLENGER_FORBID_CHALLENGE_SUPER_NPC   = 9,  // Challenger limit, if challenger is too low level, forbit challenge
}
