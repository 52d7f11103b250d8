/*
 * Stands in for NGUI's UITweener, the base of the Tween* components. Each frame (Update, on game
 * time) after its delay it moves a factor from 0 to 1 over duration seconds (or back, after
 * Play(false)) and hands the eased factor to the subclass, which applies it between its from and
 * to values. Style Once stops at the end: the tween disables itself, then calls onFinished and
 * sends callWhenFinished to eventReceiver (with the tween as argument). PingPong runs back and
 * forth until disabled.
 */
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
	}

	public enum Style
	{
		Once,
		PingPong,
	}

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	bool mStarted = false;
	float mStartTime = 0f;
	float mFactor = 0f;
	float mDirection = 1f;

	void Update()
	{
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = Time.time + delay;
		}
		if (Time.time < mStartTime)
		{
			return;
		}
		// A zero duration ends within the first step.
		mFactor += (duration > 0f ? 1f / duration : 1000f) * mDirection * Time.deltaTime;

		if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mDirection = -mDirection;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mDirection = -mDirection;
			}
			Sample(mFactor, false);
		}
		else if (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f)
		{
			Finish();
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	void Finish()
	{
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, true);
		enabled = false;

		// Taken first: a callback may start this tween again with new ones.
		OnFinished finished = onFinished;
		GameObject receiver = eventReceiver;
		string call = callWhenFinished;

		if (finished != null)
		{
			finished(this);
		}
		if (receiver != null && !string.IsNullOrEmpty(call))
		{
			receiver.SendMessage(call, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected void Sample(float factor, bool isFinished)
	{
		float value = factor;

		if (method == Method.EaseIn)
		{
			value = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - factor));
		}
		else if (method == Method.EaseOut)
		{
			value = Mathf.Sin(0.5f * Mathf.PI * factor);
		}
		OnUpdate(value, isFinished);
	}

	/// <summary>
	/// Applies the eased factor (0 = from, 1 = to).
	/// </summary>
	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>
	/// Runs the tween forward (toward to) or backward (toward from) from where it is.
	/// </summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>
	/// Goes back to the start of the current direction, with the delay to wait again.
	/// </summary>
	public void Reset()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	/// <summary>
	/// Gets or adds the tween on go and starts it afresh: forward, once, over duration, with no
	/// receiver. A tween of zero duration is finished by its caller, without callbacks.
	/// </summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();

		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}

	protected void EndAtOnce()
	{
		Sample(1f, true);
		enabled = false;
	}
}
