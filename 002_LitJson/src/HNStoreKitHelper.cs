/*
 * Apple StoreKit purchases of the wampum packs. The game runs as an Android device, whose
 * purchases go through HNGoogleIABHelper, so this helper has nothing to do.
 */
using UnityEngine;

public class HNStoreKitHelper : MonoBehaviour
{
}
