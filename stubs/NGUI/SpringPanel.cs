/*
 * Stands in for NGUI's SpringPanel: moves a panel's object to a target local position like a
 * spring of the given strength (each frame it closes the share 1 - e^(-strength * dt) of the
 * remaining way, on game time), shifting the panel's clip rectangle the other way so that the
 * visible area stays where it was. It stops once it is within 0.1 of the target.
 */
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		float share = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		Vector3 after = before + (target - before) * share;
		Vector3 left = target - after;

		if (left.x * left.x + left.y * left.y + left.z * left.z < 0.01f)
		{
			after = target;
			enabled = false;
		}
		t.localPosition = after;

		UIPanel panel = GetComponent<UIPanel>();

		if (panel != null)
		{
			Vector4 clip = panel.clipRange;
			clip.x -= after.x - before.x;
			clip.y -= after.y - before.y;
			panel.clipRange = clip;
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();

		if (sp == null)
		{
			sp = go.AddComponent<SpringPanel>();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
