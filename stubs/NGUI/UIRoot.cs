/*
 * Stands in for NGUI's UIRoot, the top of a UI hierarchy; it keeps the height in virtual pixels
 * that the UI is laid out for.
 */
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}
