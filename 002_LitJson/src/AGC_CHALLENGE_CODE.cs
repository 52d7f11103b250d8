/*
 * Integer reasons a challenge cannot go ahead, numbered from 1.
 */
using UnityEngine;

public enum AGC_CHALLENGE_CODE
{
	NEED_GOTO_WILD_CAT = 1,		// 需要先到达野猫帮
	CHALLENG_FAILED = 2,		// 挑战野猫帮失败
}
