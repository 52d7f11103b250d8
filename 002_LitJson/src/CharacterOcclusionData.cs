/*
 * A Unity asset type whose only content is one Hashtable field named data.
 */
using UnityEngine;
using System.Collections;

public class CharacterOcclusionData : ScriptableObject
{
	public Hashtable data;
}
