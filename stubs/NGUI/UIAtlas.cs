/*
 * Stands in for NGUI's UIAtlas: the list of sprites packed in one texture, by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
	}

	public List<Sprite> spriteList = new List<Sprite>();
}
