// Stand-in for the iTween tweening plug-in. Each tween is an iTween component on its target: after
// its delay it moves, scales, rotates or punches the target's transform, fades a colour of its
// material or runs a plain value, over game time with the easing asked for (easeOutExpo if none),
// loops or ping-pongs if asked, calls "onupdate" each frame and "oncomplete" at each end by
// SendMessage on the target or on the given "...target" object, and removes itself when done.
// A new tween of the same kind on the same object replaces the running one. Argument names are
// matched without regard to case.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeInSine,
		easeInOutSine,
		easeInQuint,
		easeOutQuint,
		easeOutExpo
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	enum Kind
	{
		MoveTo,
		MoveBy,
		ScaleTo,
		RotateAdd,
		PunchScale,
		ValueTo,
		ColorTo
	}

	static readonly List<iTween> running = new List<iTween>();

	Kind kind;
	Hashtable args;
	float time;
	float delay;
	float runTime;
	float lastEased;
	bool started;
	bool reverse;
	bool isLocal;
	EaseType easeType;
	LoopType loopType;
	Vector3 from;
	Vector3 to;
	Color fromColor;
	Color toColor;
	string colorName;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.MoveTo);
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Launch(target, Hash("position", position, "time", time), Kind.MoveTo);
	}

	public static void MoveBy(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Hash("amount", amount, "time", time), Kind.MoveBy);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.ScaleTo);
	}

	// Sets the given scale at once and tweens back to the scale the target had.
	public static void ScaleFrom(GameObject target, Vector3 scale, float time, EaseType easeType)
	{
		Vector3 goal = target.transform.localScale;
		target.transform.localScale = scale;
		Launch(target, Hash("scale", goal, "time", time, "easetype", easeType), Kind.ScaleTo);
	}

	public static void RotateAdd(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.RotateAdd);
	}

	public static void PunchScale(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.PunchScale);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.ValueTo);
	}

	public static void ColorTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.ColorTo);
	}

	// Stops every tween running on the target, leaving it where it is.
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in running.ToArray())
		{
			if (tween.gameObject == target)
			{
				tween.Finish();
			}
		}
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		foreach (iTween old in running.ToArray())
		{
			if (old.gameObject == target && old.kind == kind)
			{
				old.Finish();
			}
		}
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry entry in args)
		{
			clean[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = clean;
		tween.time = clean.Contains("time") ? Convert.ToSingle(clean["time"]) : 1f;
		tween.delay = clean.Contains("delay") ? Convert.ToSingle(clean["delay"]) : 0f;
		tween.isLocal = clean.Contains("islocal") && (bool)clean["islocal"];
		tween.easeType = Parse(clean["easetype"] ?? clean["transition"], EaseType.easeOutExpo);
		tween.loopType = Parse(clean["looptype"], LoopType.none);
		running.Add(tween);
	}

	static T Parse<T>(object value, T fallback) where T : struct
	{
		T parsed;
		if (value is T)
		{
			return (T)value;
		}
		return value != null && Enum.TryParse(value.ToString(), true, out parsed) ? parsed : fallback;
	}

	void Update()
	{
		if (delay > 0f)
		{
			delay -= Time.deltaTime;
			return;
		}
		if (!started)
		{
			started = true;
			Begin();
		}
		runTime += Time.deltaTime;
		float percentage = time > 0f ? Mathf.Clamp01(runTime / time) : 1f;
		float value = Apply(reverse ? 1f - percentage : percentage);
		Call("onupdate", kind == Kind.ValueTo ? value : args["onupdateparams"]);
		if (percentage < 1f)
		{
			return;
		}
		if (loopType == LoopType.none)
		{
			Finish();
		}
		else
		{
			runTime = 0f;
			if (loopType == LoopType.pingPong)
			{
				reverse = !reverse;
			}
			else
			{
				lastEased = 0f;
			}
		}
		Call("oncomplete", args["oncompleteparams"]);
	}

	// Takes the start and end values when the tween starts, after its delay.
	void Begin()
	{
		switch (kind)
		{
		case Kind.MoveTo:
			from = isLocal ? transform.localPosition : transform.position;
			to = Goal(from, "position");
			break;
		case Kind.ScaleTo:
			from = transform.localScale;
			to = Goal(from, "scale");
			break;
		case Kind.PunchScale:
			from = transform.localScale;
			to = (Vector3)args["amount"];
			break;
		case Kind.MoveBy:
		case Kind.RotateAdd:
			to = (Vector3)args["amount"];
			break;
		case Kind.ValueTo:
			from.x = Convert.ToSingle(args["from"]);
			to.x = Convert.ToSingle(args["to"]);
			break;
		case Kind.ColorTo:
			colorName = args.Contains("namedcolorvalue") ? args["namedcolorvalue"].ToString() : "_Color";
			if (renderer != null)
			{
				fromColor = renderer.material.GetColor(colorName);
			}
			toColor = args.Contains("color") ? (Color)args["color"] : fromColor;
			toColor.r = args.Contains("r") ? Convert.ToSingle(args["r"]) : toColor.r;
			toColor.g = args.Contains("g") ? Convert.ToSingle(args["g"]) : toColor.g;
			toColor.b = args.Contains("b") ? Convert.ToSingle(args["b"]) : toColor.b;
			toColor.a = args.Contains("a") ? Convert.ToSingle(args["a"]) : toColor.a;
			break;
		}
	}

	Vector3 Goal(Vector3 current, string key)
	{
		Vector3 goal = args.Contains(key) ? (Vector3)args[key] : current;
		goal.x = args.Contains("x") ? Convert.ToSingle(args["x"]) : goal.x;
		goal.y = args.Contains("y") ? Convert.ToSingle(args["y"]) : goal.y;
		goal.z = args.Contains("z") ? Convert.ToSingle(args["z"]) : goal.z;
		return goal;
	}

	// Puts the target at the given fraction of the tween; gives the eased value of ValueTo.
	float Apply(float percentage)
	{
		float eased = Ease(percentage);
		Vector3 step = to * (eased - lastEased);
		lastEased = eased;
		switch (kind)
		{
		case Kind.MoveTo:
			if (isLocal)
			{
				transform.localPosition = from + (to - from) * eased;
			}
			else
			{
				transform.position = from + (to - from) * eased;
			}
			break;
		case Kind.ScaleTo:
			transform.localScale = from + (to - from) * eased;
			break;
		case Kind.PunchScale:
			float punch = percentage <= 0f || percentage >= 1f ? 0f
				: Mathf.Pow(2f, -10f * percentage) * Mathf.Sin(percentage * 2f * Mathf.PI / 0.3f);
			transform.localScale = from + to * punch;
			break;
		case Kind.MoveBy:
			transform.Translate(step);
			break;
		case Kind.RotateAdd:
			transform.Rotate(step);
			break;
		case Kind.ColorTo:
			if (renderer != null)
			{
				renderer.material.SetColor(colorName, Color.Lerp(fromColor, toColor, eased));
			}
			break;
		}
		return from.x + (to.x - from.x) * eased;
	}

	float Ease(float t)
	{
		switch (easeType)
		{
		case EaseType.linear:
			return t;
		case EaseType.easeInQuad:
			return t * t;
		case EaseType.easeInSine:
			return 1f - Mathf.Cos(t * Mathf.PI / 2f);
		case EaseType.easeInOutSine:
			return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
		case EaseType.easeInQuint:
			return t * t * t * t * t;
		case EaseType.easeOutQuint:
			return 1f - Mathf.Pow(1f - t, 5f);
		default:
			return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		}
	}

	void Call(string key, object value)
	{
		string method = args[key] as string;
		if (method == null)
		{
			return;
		}
		GameObject receiver = args[key + "target"] as GameObject;
		(receiver != null ? receiver : gameObject).SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	void Finish()
	{
		running.Remove(this);
		enabled = false;
		Destroy(this);
	}

	void OnDestroy()
	{
		running.Remove(this);
	}
}
