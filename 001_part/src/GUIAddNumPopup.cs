/*
 * A "+N" popping up over a UI figure: AddNumPop shows the number, which rises and fades out over
 * POP_TIME seconds.
 */
using System.Collections;
using UnityEngine;

public class GUIAddNumPopup : MonoBehaviour
{
	private const float POP_TIME = 1.0f;
	private const float RISE = 30f;

	public UILabel label;

	private Vector3 startPosition;

	void Awake()
	{
		startPosition = transform.localPosition;
	}

	public void AddNumPop(int num)
	{
		StopAllCoroutines();
		StartCoroutine(Pop(num));
	}

	private IEnumerator Pop(int num)
	{
		HNLocalizationUtils.SetUILabelText(label, "+" + num);
		for (float t = 0f; t < POP_TIME; t += Time.deltaTime)
		{
			transform.localPosition = startPosition + Vector3.up * (RISE * t / POP_TIME);
			label.alpha = 1f - t / POP_TIME;
			yield return null;
		}
		transform.localPosition = startPosition;
		label.alpha = 0f;
	}
}
