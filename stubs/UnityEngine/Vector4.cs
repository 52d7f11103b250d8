// Stand-in for UnityEngine.Vector4: a 4D vector (clip ranges, shader parameters, matrix columns).
namespace UnityEngine
{
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		// 0 to 3 for x, y, z, w.
		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return x;
					case 1: return y;
					case 2: return z;
					case 3: return w;
				}
				throw new System.IndexOutOfRangeException("Invalid Vector4 index!");
			}
		}

		// Equal when closer than 1e-5, as in Unity.
		public static bool operator ==(Vector4 a, Vector4 b)
		{
			float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z, dw = a.w - b.w;
			return dx * dx + dy * dy + dz * dz + dw * dw < 1e-10f;
		}

		public static bool operator !=(Vector4 a, Vector4 b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (!(other is Vector4))
				return false;
			Vector4 o = (Vector4)other;
			return x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z) && w.Equals(o.w);
		}

		public override int GetHashCode() { return System.HashCode.Combine(x, y, z, w); }

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
