// Stand-in for NGUI's UITweener: a tween that runs over (unscaled) game time while enabled, applies its end value and calls its finish callbacks.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float delay;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mAmountPerDelta = 1f;
	bool mStarted;
	float mDelayLeft;

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void Play(bool forward)
	{
		mAmountPerDelta = forward ? 1f : -1f;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mAmountPerDelta < 0f ? 1f : 0f;
		OnUpdate(mFactor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		SetOnFinished(new EventDelegate(del));
	}

	public void SetOnFinished(EventDelegate del)
	{
		onFinished.Clear();
		onFinished.Add(del);
	}

	public void AddOnFinished(EventDelegate.Callback del)
	{
		AddOnFinished(new EventDelegate(del));
	}

	public void AddOnFinished(EventDelegate del)
	{
		if (!onFinished.Contains(del))
		{
			onFinished.Add(del);
		}
	}

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f)
			{
				return;
			}
			delta = -mDelayLeft;
		}
		// The factor reaches OnUpdate unshaped and the tween always stops at an end; NGUI passes
		// it through its method and animationCurve and can also loop or ping-pong.
		mFactor += duration > 0f ? mAmountPerDelta * delta / duration : mAmountPerDelta;
		if (duration <= 0f || mFactor >= 1f || mFactor <= 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
		{
			OnUpdate(mFactor, false);
		}
	}
}
