/*
 * Stores, as a Unity asset, the bone names for a mesh's primary and secondary renderers and the
 * hides and hiddenBy name lists; ToString prints each list in brackets, and a null array prints as
 * empty brackets.
 */
using UnityEngine;

public class AvatarMeshInfo : ScriptableObject
{    
	public string[] boneNames;
	public string[] secondaryBoneNames;
	public string[] hides;
	public string[] hiddenBy;
	
	public override string ToString ()
	{
		return string.Concat("AvatarMeshInfo(",
			"[",
			(boneNames == null ? string.Empty : string.Join(", ", boneNames)),
			"], [",
			(secondaryBoneNames == null ? string.Empty : string.Join(", ", secondaryBoneNames)),
			"], [",
			(hides == null ? string.Empty : string.Join(", ", hides)),
			"], [",
			(hiddenBy == null ? string.Empty : string.Join(", ", hiddenBy)),
			"] )");
	}
}
