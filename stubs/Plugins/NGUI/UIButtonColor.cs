// Stand-in for NGUI's UIButtonColor: names the object whose look a button changes (itself unless set).
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	private GameObject mTweenTarget;

	public GameObject tweenTarget
	{
		get
		{
			if (mTweenTarget == null)
			{
				mTweenTarget = gameObject;
			}
			return mTweenTarget;
		}
		set { mTweenTarget = value; }
	}
}
