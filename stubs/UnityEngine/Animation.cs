// Stand-in for UnityEngine.Animation: plays animation clips by name, keeping the state of each and moving its time
// on with game time; nothing is posed.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		public List<AnimationClip> clips = new List<AnimationClip>();
		[System.NonSerialized] Dictionary<string, AnimationState> states;
		[System.NonSerialized] readonly Queue<string> queued = new Queue<string>();
		[System.NonSerialized] bool ticking;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new Dictionary<string, AnimationState>();
					foreach (AnimationClip c in clips.Concat(new[] { clip }).Where(c => c != null))
						states[c.name] = new AnimationState(c.name, c, wrapMode);
				}
				return states;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				// A blank part's animation (see GameObject.blank) holds the clip asked for, blank.
				if (!States.ContainsKey(name) && go != null && go.blank)
					AddClip(new AnimationClip { name = name }, name);
				return States.TryGetValue(name, out AnimationState state) ? state : null;
			}
		}

		public IEnumerator GetEnumerator() { return States.Values.ToList().GetEnumerator(); }

		public bool isPlaying { get { return States.Values.Any(s => s.enabled); } }

		public bool IsPlaying(string name) { return States.TryGetValue(name, out AnimationState s) && s.enabled; }

		public void AddClip(AnimationClip clip, string newName)
		{
			clips.Add(clip);
			States[newName] = new AnimationState(newName, clip, wrapMode);
		}

		public void RemoveClip(string clipName)
		{
			clips.RemoveAll(c => c.name == clipName);
			States.Remove(clipName);
		}

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in States.Values)
				if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer))
					Stop(s);
			if (!state.enabled)
				state.time = 0f;
			state.enabled = true;
			return true;
		}

		/// <summary>
		/// Nothing is blended here: the clip starts at once and the others on its layer stop at
		/// once, unlike Unity, which fades them over fadeLength.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }

		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		public void PlayQueued(string animation) { PlayQueued(animation, QueueMode.CompleteOthers); }

		/// <summary>
		/// The queue mode is ignored, so PlayNow also waits until nothing plays, unlike Unity,
		/// which starts it at once.
		/// </summary>
		public void PlayQueued(string animation, QueueMode queue)
		{
			if (!isPlaying)
				Play(animation);
			else
				queued.Enqueue(animation);
		}

		public void CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode) { PlayQueued(animation, queue); }

		public void Stop()
		{
			queued.Clear();
			foreach (AnimationState s in States.Values)
				Stop(s);
		}

		public void Stop(string name)
		{
			if (States.TryGetValue(name, out AnimationState s))
				Stop(s);
		}

		static void Stop(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		/// <summary>
		/// Nothing is posed here, unlike Unity, which poses the object at the current times of its
		/// states.
		/// </summary>
		public void Sample() { }

		internal override void Activate()
		{
			if (!ticking)
				EngineHost.ticking.Add(this);
			ticking = true;
			if (playAutomatically && clip != null && enabled && !isPlaying)
				Play();
		}

		internal override void Destroyed() { EngineHost.ticking.Remove(this); }

		internal override void Tick(float deltaTime)
		{
			if (!enabled || !gameObject.activeInHierarchy)
				return;
			foreach (AnimationState s in States.Values.ToArray())
				if (s.enabled && !s.Advance(deltaTime))
					s.enabled = false;
			if (queued.Count > 0 && !isPlaying)
				Play(queued.Dequeue());
		}
	}
}
