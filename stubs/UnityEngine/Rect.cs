// Stand-in for UnityEngine.Rect: a 2D rectangle given by its corner (x, y), width and height.
namespace UnityEngine
{
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		// The left and bottom edges are inside, the right and top edges are not (a negative width or height flips the rectangle).
		public bool Contains(Vector2 point)
		{
			float xMin = Mathf.Min(x, x + width), xMax = Mathf.Max(x, x + width);
			float yMin = Mathf.Min(y, y + height), yMax = Mathf.Max(y, y + height);
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}
}
