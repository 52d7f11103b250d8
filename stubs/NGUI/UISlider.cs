/*
 * Stands in for NGUI's UISlider: keeps its value, between 0 and 1.
 */
using UnityEngine;

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
