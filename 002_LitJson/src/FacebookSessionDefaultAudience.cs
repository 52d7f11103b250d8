/*
 * Default audience choices for a Facebook session; NONE is fixed at 0 and the rest follow
 * implicitly as 1, 2 and 3.
 */
using UnityEngine;

//---------------------------------------------------------------------
//
// ENUM :: SESSION DEFAULT AUDIENCE
//
//---------------------------------------------------------------------
public enum FacebookSessionDefaultAudience
{	
	NONE = 0,
	ONLY_ME,
	FRIENDS,
	EVERYONE
	
}
			
//---------------------------------------------------------------------
// END :: SESSION DEFAULT AUDIENCE
//---------------------------------------------------------------------
