/*
 * Receives the Facebook Android plug-in's callbacks. The plug-in is a stand-in that signs nobody in
 * and never calls back, so there is nothing to handle.
 */
using UnityEngine;

public class HNFacebookEventListener : MonoBehaviour
{
}
