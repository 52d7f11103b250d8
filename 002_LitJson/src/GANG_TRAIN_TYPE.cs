/*
 * Gang train classes numbered from 1, from first class through normal.
 */
using UnityEngine;

public enum GANG_TRAIN_TYPE
{
	FIRST_CLASS = 1,
	SPECIAL = 2,
	NORMAL = 3,
}
