// Stand-in for NGUI's TweenWidth: changes a widget's width from one size to another.
using UnityEngine;

public class TweenWidth : UITweener
{
	public int from = 100;
	public int to = 100;

	private UIWidget mWidget;

	public int value
	{
		get { return Widget != null ? Widget.width : 0; }
		set
		{
			if (Widget != null)
			{
				Widget.width = value;
			}
		}
	}

	private UIWidget Widget
	{
		get
		{
			if (mWidget == null)
			{
				mWidget = GetComponent<UIWidget>();
			}
			return mWidget;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.RoundToInt(from + (to - from) * factor);
	}

	public static TweenWidth Begin(UIWidget widget, float duration, int width)
	{
		TweenWidth comp = Begin<TweenWidth>(widget.gameObject, duration);
		comp.mWidget = widget;
		comp.from = widget.width;
		comp.to = width;
		comp.FinishIfInstant(duration);
		return comp;
	}
}
