/*
 * Reading directions as integers: left-to-right 0, right-to-left 1, none 2.
 */
using UnityEngine;

public enum EReadDirection
{
	ELeftToRight	=	0,
	ERightToLeft	=	1,
	ENone			=	2,
}
