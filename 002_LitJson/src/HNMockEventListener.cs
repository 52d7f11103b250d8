/*
 * A MonoBehaviour with no members, so it reacts to nothing.
 */
using UnityEngine;

public class HNMockEventListener : MonoBehaviour
{
}
