/*
 * Changes one coordinate of a transform's local position or scale, keeping the others.
 */
using UnityEngine;

/// <summary>
/// A transform's localPosition and localScale come back as Vector3 copies, since Vector3 is a
/// struct. So each setter reads the vector, changes one component and assigns it back.
/// IncrementLocalPositionX reuses SetLocalPositionX.
/// </summary>
public static class TransformUtils
{
	public static void SetLocalPositionX(Transform transform, float x)
	{
		Vector3 position = transform.localPosition;
		position.x = x;
		transform.localPosition = position;
	}

	public static void SetLocalPositionY(Transform transform, float y)
	{
		Vector3 position = transform.localPosition;
		position.y = y;
		transform.localPosition = position;
	}

	public static void IncrementLocalPositionX(Transform transform, float dx)
	{
		SetLocalPositionX(transform, transform.localPosition.x + dx);
	}

	public static void SetLocalScaleY(Transform transform, float y)
	{
		Vector3 scale = transform.localScale;
		scale.y = y;
		transform.localScale = scale;
	}
}
