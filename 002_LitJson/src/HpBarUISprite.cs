/*
 * UISprite that ignores MakePixelPerfect requests, leaving its size unchanged.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/HpBarUISprite (HN2)")]
[ExecuteInEditMode]
public class HpBarUISprite : UISprite
{    
 	public override void MakePixelPerfect()
 	{}
}
