// Stand-in for UnityEngine.AudioSource: plays a clip (silently here): its state, and its time running with game time
// until the clip ends unless it loops.
namespace UnityEngine
{
	/// <summary>
	/// isPlaying follows the frames EngineHost steps: Tick ends a non-looping clip once its length
	/// has passed in game time.
	/// </summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, playOnAwake = true;
		[System.NonSerialized] bool ticking;
		[System.NonSerialized] float time;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			time = 0f;
		}

		public void Stop()
		{
			isPlaying = false;
			time = 0f;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Destroy(go, clip.length);
		}

		internal override void Activate()
		{
			if (!ticking)
				EngineHost.ticking.Add(this);
			ticking = true;
			if (playOnAwake && enabled && !isPlaying)
				Play();
		}

		internal override void Deactivate() { Stop(); }

		internal override void Destroyed() { EngineHost.ticking.Remove(this); }

		internal override void Tick(float deltaTime)
		{
			if (!isPlaying)
				return;
			time += deltaTime;
			if (time >= clip.length)
			{
				if (loop && clip.length > 0f)
					time %= clip.length;
				else
					Stop();
			}
		}
	}
}
