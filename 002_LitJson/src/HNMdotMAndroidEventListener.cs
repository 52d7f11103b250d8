/*
 * Receives the MdotM Android plug-in's ad callbacks. The plug-in is a stand-in that never calls
 * back, so there is nothing to handle.
 */
using UnityEngine;

public class HNMdotMAndroidEventListener : MonoBehaviour
{
}
