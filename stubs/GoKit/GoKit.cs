// Stand-in for GoKit: Go.to runs a tween of a Transform over game time (driven by a component on the target) and calls its completion handler.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GoShakeType
{
	Position
}

public static class Go
{
	public static GoTween to(Transform target, float duration, GoTweenConfig config)
	{
		GoTween tween = new GoTween(target, duration, config);
		// The tween runs only if the target already holds a GoTweenRunner; GoKit drives every
		// tween from its own Go object and needs no component.
		GoTweenRunner runner = target.GetComponent<GoTweenRunner>();
		runner.tweens.Add(tween);
		tween.runner = runner;
		return tween;
	}

	public static bool removeTween(GoTween tween)
	{
		if (tween == null || tween.runner == null)
		{
			return false;
		}
		bool removed = tween.runner.tweens.Remove(tween);
		tween.runner = null;
		return removed;
	}
}

public class GoTweenConfig
{
	internal Vector3 shakeMagnitude;
	internal int shakeFrameMod = 1;
	internal bool shaking;
	internal Vector3 localPositionEnd;
	internal bool localPositionRelative;
	internal bool moving;

	/// <summary>
	/// shakeType and useLocalProperties are ignored and localPosition is always shaken; in GoKit, a
	/// false useLocalProperties shakes the world position.
	/// </summary>
	public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType = GoShakeType.Position, int frameMod = 1, bool useLocalProperties = false)
	{
		this.shakeMagnitude = shakeMagnitude;
		shakeFrameMod = Math.Max(1, frameMod);
		shaking = true;
		return this;
	}

	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false)
	{
		localPositionEnd = endValue;
		localPositionRelative = isRelative;
		moving = true;
		return this;
	}
}

public class GoTween
{
	static readonly System.Random random = new System.Random();
	readonly Transform target;
	readonly float duration;
	readonly GoTweenConfig config;
	internal GoTweenRunner runner;
	Action<GoTween> onComplete;
	float elapsed;
	int frames;
	bool begun;
	Vector3 start;
	Vector3 end;

	internal GoTween(Transform target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
	}

	public void setOnCompleteHandler(Action<GoTween> onComplete)
	{
		this.onComplete = onComplete;
	}

	// Advances the tween; true when it has ended.
	internal bool Tick(float delta)
	{
		if (!begun)
		{
			begun = true;
			start = target.localPosition;
			end = config.localPositionRelative ? start + config.localPositionEnd : config.localPositionEnd;
		}
		elapsed += delta;
		float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		Vector3 position = config.moving ? start + (end - start) * t : start;
		if (config.shaking && t < 1f && frames++ % config.shakeFrameMod == 0)
		{
			float fade = 1f - t;
			position += new Vector3(Shake(config.shakeMagnitude.x), Shake(config.shakeMagnitude.y), Shake(config.shakeMagnitude.z)) * fade;
		}
		if (config.moving || config.shaking)
		{
			target.localPosition = position;
		}
		return t >= 1f;
	}

	static float Shake(float magnitude)
	{
		return ((float)random.NextDouble() * 2f - 1f) * magnitude;
	}

	internal void Finish()
	{
		if (onComplete != null)
		{
			onComplete(this);
		}
	}
}

// GoKit's driver: runs the tweens of the Transform it sits on, once a frame over game time.
public class GoTweenRunner : MonoBehaviour
{
	internal readonly List<GoTween> tweens = new List<GoTween>();

	void Update()
	{
		foreach (GoTween tween in tweens.ToArray())
		{
			if (tween.runner != this)
			{
				continue;
			}
			if (tween.Tick(Time.deltaTime))
			{
				tweens.Remove(tween);
				tween.runner = null;
				tween.Finish();
			}
		}
	}
}
