// Stand-in for NGUI's UIScrollBar: keeps its value and runs onChange when the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue)
			{
				return;
			}
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}
