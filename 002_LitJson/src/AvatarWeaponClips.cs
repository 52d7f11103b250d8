/*
 * A Unity asset type that holds only a clip array and has no logic of its own.
 */
using UnityEngine;

/// <summary>
/// Animation extension, used along side with mecanim.
/// This extension controls the animation of secondary avatar such as a weapon.
/// </summary>
public class AvatarWeaponClips : ScriptableObject
{
	// The same index with stateNames in primary avatar clip
	public AnimationClip[] clips;
	
	public AvatarWeaponClips()
	{
	}
}
