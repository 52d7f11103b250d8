// Stand-in for UnityEngine.AnimationState: the playing state of one clip in an Animation: time, speed, weight, layer.
namespace UnityEngine
{
	public sealed class AnimationState
	{
		internal AnimationState(string name, AnimationClip clip, WrapMode wrapMode)
		{
			this.name = name;
			this.clip = clip;
			this.wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : wrapMode;
		}

		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; } = 1f;
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public float length { get { return clip.length; } }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		public static implicit operator bool(AnimationState state) { return state != null; }

		public void AddMixingTransform(Transform mix) { }

		public void AddMixingTransform(Transform mix, bool recursive) { }

		// Moves the time on; returns false when a clip that does not repeat has run out.
		internal bool Advance(float deltaTime)
		{
			time += deltaTime * speed;
			if (time < length && time >= 0f)
				return true;
			switch (wrapMode)
			{
				case WrapMode.Loop:
					time = length > 0f ? ((time % length) + length) % length : 0f;
					return true;
				case WrapMode.ClampForever:
					time = Mathf.Clamp(time, 0f, length);
					return true;
				default:
					time = 0f;
					return false;
			}
		}
	}
}
