using UnityEngine;

public enum CharacterPhysicalCondition
{
	DEAD_BEAT = 0,	// 体力为0 Condition 0
	EXHAUSTED = 1,	// 体力为负 Condition 1
	SPIRITED = 2,	// 体力为正 Condition 2
	Healthy = SPIRITED,
	NORMAL = SPIRITED,
	Leisurely = SPIRITED,
	Injured = EXHAUSTED,
}
