/*
 * Connection states as integers; Connecting is 2, after Connected rather than between.
 */
using UnityEngine;

public enum ConnectionState
{
	Disconnected = 0,
	Connected = 1,
	Connecting = 2,
}
