// Stand-in for UnityEngine.Color: an RGBA colour with float channels from 0 to 1.
namespace UnityEngine
{
	/// <summary>
	/// == compares through Vector4's ==, while Equals compares each channel exactly, so the two
	/// need not agree.
	/// </summary>
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1f)
		{
		}

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

		// t is clamped to [0, 1]; all four channels are blended.
		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static Color operator /(Color a, float f) { return new Color(a.r / f, a.g / f, a.b / f, a.a / f); }

		public static bool operator ==(Color a, Color b)
		{
			return new Vector4(a.r, a.g, a.b, a.a) == new Vector4(b.r, b.g, b.b, b.a);
		}

		public static bool operator !=(Color a, Color b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (!(other is Color))
				return false;
			Color o = (Color)other;
			return r.Equals(o.r) && g.Equals(o.g) && b.Equals(o.b) && a.Equals(o.a);
		}

		public override int GetHashCode() { return System.HashCode.Combine(r, g, b, a); }

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}
}
