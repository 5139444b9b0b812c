// Stand-in for iTween: MoveTo and ValueTo run over game time on a component added to the target, sending onupdate/oncomplete by method name.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInCubic,
		easeOutCubic,
		easeOutQuint
	}

	public enum LoopType
	{
		none
	}

	[NonSerialized] Hashtable args;
	string kind;
	float time = 1f;
	float delay;
	float elapsed;
	bool running;
	bool finished;
	object from;
	object to;

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "move");
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "value");
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Dispose();
		}
	}

	static void Launch(GameObject target, Hashtable args, string kind)
	{
		Hashtable clean = new Hashtable(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry entry in args)
		{
			clean[entry.Key.ToString()] = entry.Value;
		}
		// As iTween's conflict check: a new tween replaces an older one of the same kind (and same onupdate) on the object.
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (!old.finished && old.kind == kind && Equals(old.args["onupdate"], clean["onupdate"]))
			{
				old.Dispose();
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.args = clean;
		tween.kind = kind;
		tween.delay = ToFloat(clean["delay"]);
		if (clean.ContainsKey("time"))
		{
			tween.time = ToFloat(clean["time"]);
		}
	}

	static float ToFloat(object value)
	{
		return value == null ? 0f : Convert.ToSingle(value);
	}

	void Dispose()
	{
		if (!finished)
		{
			finished = true;
			Destroy(this);
		}
	}

	void Update()
	{
		if (finished || args == null)
		{
			return;
		}
		if (!running)
		{
			delay -= Time.deltaTime;
			if (delay > 0f)
			{
				return;
			}
			Begin();
		}
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(Ease(t));
		if (t >= 1f)
		{
			finished = true;
			Send("oncomplete", "oncompletetarget", args["oncompleteparams"], args.ContainsKey("oncompleteparams"));
			Destroy(this);
		}
	}

	void Begin()
	{
		running = true;
		if (kind == "move")
		{
			from = IsLocal() ? transform.localPosition : transform.position;
			// position must be a Vector3 here, whereas iTween also takes a Transform or separate
			// x, y and z keys.
			to = (Vector3)args["position"];
			if (args.ContainsKey("speed"))
			{
				float speed = ToFloat(args["speed"]);
				time = speed > 0f ? Vector3.Distance((Vector3)from, (Vector3)to) / speed : 0f;
			}
		}
		else
		{
			from = args["from"];
			to = args["to"];
			// Anything but a Vector3 is converted to float, so a Vector2, Color or Rect, which
			// iTween interpolates, throws here.
			if (!(from is Vector3))
			{
				from = ToFloat(from);
				to = ToFloat(to);
			}
		}
	}

	bool IsLocal()
	{
		return args["islocal"] is bool && (bool)args["islocal"];
	}

	void Apply(float v)
	{
		object value;
		if (from is Vector3)
		{
			Vector3 a = (Vector3)from;
			Vector3 b = (Vector3)to;
			value = a + (b - a) * v;
		}
		else
		{
			value = (float)from + ((float)to - (float)from) * v;
		}
		if (kind == "move")
		{
			if (IsLocal())
			{
				transform.localPosition = (Vector3)value;
			}
			else
			{
				transform.position = (Vector3)value;
			}
		}
		Send("onupdate", "onupdatetarget", value, true);
	}

	// iTween's callbacks: the named method on the given target (or on this object), with the value if there is one.
	void Send(string key, string targetKey, object value, bool hasValue)
	{
		string method = args[key] as string;
		if (string.IsNullOrEmpty(method))
		{
			return;
		}
		GameObject target = args[targetKey] as GameObject;
		if (target == null)
		{
			target = gameObject;
		}
		if (hasValue)
		{
			target.SendMessage(method, value);
		}
		else
		{
			target.SendMessage(method);
		}
	}

	float Ease(float t)
	{
		object type = args["easetype"];
		if (type is string)
		{
			// Only the four names of EaseType parse, so another iTween ease name, such as
			// easeInOutQuad, makes Enum.Parse throw.
			type = Enum.Parse(typeof(EaseType), (string)type, true);
		}
		if (type is EaseType)
		{
			switch ((EaseType)type)
			{
				case EaseType.linear:
					return t;
				case EaseType.easeInCubic:
					return t * t * t;
				case EaseType.easeOutCubic:
					t -= 1f;
					return t * t * t + 1f;
				case EaseType.easeOutQuint:
					t -= 1f;
					return t * t * t * t * t + 1f;
			}
		}
		// iTween's default ease: easeOutExpo.
		return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
	}
}
