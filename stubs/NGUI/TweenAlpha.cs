// Stand-in for NGUI's TweenAlpha: runs the alpha of the object's widget (or panel) from "from" to "to".
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			UIWidget[] widgets = GetComponents<UIWidget>();
			if (widgets.Length > 0)
			{
				widgets[0].alpha = value;
				return;
			}
			UIPanel[] panels = GetComponents<UIPanel>();
			if (panels.Length > 0)
			{
				panels[0].alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}
