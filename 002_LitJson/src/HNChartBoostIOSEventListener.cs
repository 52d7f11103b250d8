/*
 * Declares a MonoBehaviour with no members, adding no behavior when attached.
 */
using UnityEngine;

public class HNChartBoostIOSEventListener : MonoBehaviour {
}
