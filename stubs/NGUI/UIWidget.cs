/*
 * Stands in for NGUI's UIWidget, the base of every drawn UI element. Nothing is drawn here: a
 * widget keeps its colour, alpha, pivot and depth. Its geometry spans relativeSize units from its
 * pivot, scaled by its transform, as in NGUI; NGUIMath measures widgets that way.
 */
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;
	[SerializeField] int mDepth = 0;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	/// <summary>
	/// Where the geometry starts, in relativeSize units from the pivot: x is 0, -0.5 or -1 for a
	/// left, centre or right pivot; y is 0, 0.5 or 1 for a top, middle or bottom pivot. The geometry
	/// runs from there one unit right and one unit down.
	/// </summary>
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			return new Vector2(-0.5f * (p % 3), 0.5f * (p / 3));
		}
	}

	/// <summary>
	/// Size of the geometry before the transform's scale; one unit square unless the widget knows better.
	/// </summary>
	public virtual Vector2 relativeSize
	{
		get { return Vector2.one; }
	}

	/// <summary>
	/// Flags the widget for a rebuild; with no geometry to rebuild, subclasses drop their caches here.
	/// </summary>
	public virtual void MarkAsChanged()
	{
	}

	/// <summary>
	/// Rounds the transform's position and scale to whole pixels.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		Transform t = cachedTransform;
		Vector3 s = t.localScale;
		t.localScale = new Vector3(Mathf.Round(s.x), Mathf.Round(s.y), 1f);
		Vector3 p = t.localPosition;
		t.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}

	/// <summary>
	/// Adds the widget's vertices, UVs and colours to the draw buffers; nothing is drawn here.
	/// </summary>
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
	}
}
