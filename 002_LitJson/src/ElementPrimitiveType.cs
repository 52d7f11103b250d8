/*
 * Primitive element kinds, from title through tutorial-guy message, numbered 0 to 5.
 */
using UnityEngine;

public enum ElementPrimitiveType
{
	TITLE				= 0,
	MESSAGE				= 1,
	BUTTON				= 2,
	INPUT				= 3,
	IMAGE				= 4,
	TUTORIAL_GUY_MESSAGE= 5,
}
