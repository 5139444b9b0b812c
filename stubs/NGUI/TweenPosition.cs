// Stand-in for NGUI's TweenPosition: runs the object's local position from "from" to "to".
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	void Awake()
	{
		// As NGUI's editor does for a new tween: both ends start at the current position.
		if (from == Vector3.zero && to == Vector3.zero)
		{
			from = to = transform.localPosition;
		}
	}

	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from + (to - from) * factor;
	}
}
