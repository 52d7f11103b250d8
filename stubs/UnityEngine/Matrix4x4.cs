// Stand-in for UnityEngine.Matrix4x4: a 4x4 transform matrix acting on column vectors (mRowColumn fields).
namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		public static Matrix4x4 zero { get { return new Matrix4x4(); } }

		/// <summary>
		/// Row and column are not checked one by one here, only their combined index. For example,
		/// [0, 4] reads m10 here, where Unity throws.
		/// </summary>
		public float this[int row, int column]
		{
			get
			{
				switch (row * 4 + column)
				{
					case 0: return m00;
					case 1: return m01;
					case 2: return m02;
					case 3: return m03;
					case 4: return m10;
					case 5: return m11;
					case 6: return m12;
					case 7: return m13;
					case 8: return m20;
					case 9: return m21;
					case 10: return m22;
					case 11: return m23;
					case 12: return m30;
					case 13: return m31;
					case 14: return m32;
					case 15: return m33;
				}
				throw new System.IndexOutOfRangeException("Invalid matrix index!");
			}
			set
			{
				switch (row * 4 + column)
				{
					case 0: m00 = value; return;
					case 1: m01 = value; return;
					case 2: m02 = value; return;
					case 3: m03 = value; return;
					case 4: m10 = value; return;
					case 5: m11 = value; return;
					case 6: m12 = value; return;
					case 7: m13 = value; return;
					case 8: m20 = value; return;
					case 9: m21 = value; return;
					case 10: m22 = value; return;
					case 11: m23 = value; return;
					case 12: m30 = value; return;
					case 13: m31 = value; return;
					case 14: m32 = value; return;
					case 15: m33 = value; return;
				}
				throw new System.IndexOutOfRangeException("Invalid matrix index!");
			}
		}

		public void SetColumn(int index, Vector4 column)
		{
			this[0, index] = column.x;
			this[1, index] = column.y;
			this[2, index] = column.z;
			this[3, index] = column.w;
		}

		// Translation, rotation and scaling: a point is scaled first, then rotated, then moved by pos.
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 right = q * Vector3.right;
			Vector3 up = q * Vector3.up;
			Vector3 forward = q * Vector3.forward;
			Matrix4x4 m = new Matrix4x4();
			m.SetColumn(0, new Vector4(right.x * s.x, right.y * s.x, right.z * s.x, 0f));
			m.SetColumn(1, new Vector4(up.x * s.y, up.y * s.y, up.z * s.y, 0f));
			m.SetColumn(2, new Vector4(forward.x * s.z, forward.y * s.z, forward.z * s.z, 0f));
			m.SetColumn(3, new Vector4(pos.x, pos.y, pos.z, 1f));
			return m;
		}

		// The point (x, y, z, 1) transformed and divided by its w (so projections work too).
		public Vector3 MultiplyPoint(Vector3 v)
		{
			float x = m00 * v.x + m01 * v.y + m02 * v.z + m03;
			float y = m10 * v.x + m11 * v.y + m12 * v.z + m13;
			float z = m20 * v.x + m21 * v.y + m22 * v.z + m23;
			float w = m30 * v.x + m31 * v.y + m32 * v.z + m33;
			w = 1f / w;
			return new Vector3(x * w, y * w, z * w);
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture,
				"{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n{4:F5}\t{5:F5}\t{6:F5}\t{7:F5}\n{8:F5}\t{9:F5}\t{10:F5}\t{11:F5}\n{12:F5}\t{13:F5}\t{14:F5}\t{15:F5}\n",
				m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33);
		}
	}
}
