// Stand-in for NGUI's TweenColor: runs the colour of the object's widget from "from" to "to".
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color value
	{
		get
		{
			UIWidget[] widgets = GetComponents<UIWidget>();
			return widgets.Length > 0 ? widgets[0].color : to;
		}
		set
		{
			UIWidget[] widgets = GetComponents<UIWidget>();
			if (widgets.Length > 0)
			{
				widgets[0].color = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Color.Lerp(from, to, factor);
	}
}
