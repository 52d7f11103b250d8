// Stand-in for UnityEngine.Mathf: float maths in degrees/radians as Unity defines it.
namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)System.Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Sin(float f) { return (float)System.Math.Sin(f); }
		public static float Cos(float f) { return (float)System.Math.Cos(f); }
		public static float Tan(float f) { return (float)System.Math.Tan(f); }
		public static float Sqrt(float f) { return (float)System.Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)System.Math.Pow(f, p); }

		public static float Abs(float f) { return System.Math.Abs(f); }
		public static int Abs(int value) { return System.Math.Abs(value); }

		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }

		// Rounding of halves goes to the even number, as System.Math.Round does.
		public static float Round(float f) { return (float)System.Math.Round(f); }
		public static int RoundToInt(float f) { return (int)System.Math.Round(f); }
		public static float Ceil(float f) { return (float)System.Math.Ceiling(f); }
		public static float Floor(float f) { return (float)System.Math.Floor(f); }

		// 1 for zero and above, -1 below zero.
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
				return min;
			return value > max ? max : value;
		}

		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

		// t is clamped to [0, 1].
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		// t wrapped into [0, length).
		private static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0f, length); }

		// Goes up from 0 to length and back down as t grows.
		public static float PingPong(float t, float length)
		{
			t = Repeat(t, length * 2f);
			return length - Abs(t - length);
		}

		// The shortest signed turn, in degrees (-180 to 180], from current to target.
		public static float DeltaAngle(float current, float target)
		{
			float delta = Repeat(target - current, 360f);
			return delta > 180f ? delta - 360f : delta;
		}

		// Moves current towards target like a critically damped spring reaching it in about smoothTime seconds, over this frame's Time.deltaTime.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			float deltaTime = Time.deltaTime;
			if (deltaTime <= 0f)
				return current;
			smoothTime = Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float x = omega * deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			// No overshoot past the target.
			if (target - current > 0f == output > target)
			{
				output = target;
				currentVelocity = 0f;
			}
			return output;
		}
	}
}
