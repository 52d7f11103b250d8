// Stand-in for UnityEngine.ParticleSystem: an emitter's settings and its playing state over game time; no particles.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public bool loop = true, playOnAwake = true, enableEmission = true;
		public float duration = 5f, startLifetime = 5f, startDelay;
		[System.NonSerialized] float time;
		[System.NonSerialized] bool ticking;

		public bool isPlaying { get; private set; }

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			isPlaying = true;
			time = 0f;
			if (withChildren)
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
					if (p != this)
						p.Play(false);
		}

		public void Stop() { Stop(true); }

		public void Stop(bool withChildren)
		{
			isPlaying = false;
			if (withChildren)
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
					if (p != this)
						p.Stop(false);
		}

		public void Pause() { isPlaying = false; }

		public void Clear() { }

		/// <summary>
		/// This gives false as soon as Stop is called, but in Unity it stays true until the emitted
		/// particles die.
		/// </summary>
		public bool IsAlive() { return isPlaying; }

		internal override void Activate()
		{
			if (!ticking)
				EngineHost.ticking.Add(this);
			ticking = true;
			if (playOnAwake)
				Play(false);
		}

		internal override void Destroyed() { EngineHost.ticking.Remove(this); }

		internal override void Tick(float deltaTime)
		{
			time += deltaTime;
			if (isPlaying && !loop && time >= startDelay + duration + startLifetime)
				isPlaying = false;
		}
	}
}
