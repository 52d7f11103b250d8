/*
 * Plays a one-shot growing distortion. Explosion places and shows the object, then each Update
 * lerps scale from startSize to maxSize and the shader "strength" from minStrength to maxStrength
 * over duration seconds. A call while playing is ignored.
 */
using UnityEngine;

public class HeatDistort : MonoBehaviour {

	private bool isPlaying = false;
	private float elapsedTime = 0;
	private float normalizedTime;
	public float startSize = 0.2f;
	public float maxSize = 2.5f;
	public float duration = 0.3f;
	public float minStrength = 0.1f;
	public float maxStrength = 0.3f;
	
	private float zScale = 0.1f;

	public void Update () {
		if (isPlaying) {
			elapsedTime = elapsedTime + Time.deltaTime;
			normalizedTime = elapsedTime / duration;
			float sizeF = Mathf.Lerp(startSize, maxSize, normalizedTime);
			gameObject.transform.localScale = new Vector3(sizeF, sizeF, zScale);
			float strengthF = Mathf.Lerp(minStrength, maxStrength, normalizedTime);
			gameObject.renderer.material.SetFloat("strength", strengthF);
			// Lerp clamps its factor at 1, so the last frame shows maxSize before the renderer is
			// hidden and the timer reset.
			if (elapsedTime > duration) {
				gameObject.renderer.enabled = false;
				isPlaying = false;
				elapsedTime = 0;
			}
		}
	}

	public void Explosion (Vector3 pos) {
		if (isPlaying) {
			return;
		}
		this.transform.position = pos;
		gameObject.transform.localScale = new Vector3(startSize, startSize, startSize);
		gameObject.renderer.material.SetFloat("strength", maxStrength);
		gameObject.renderer.enabled = true;
		isPlaying = true;
	}
}
