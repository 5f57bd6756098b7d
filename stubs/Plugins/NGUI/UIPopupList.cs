// Stand-in for NGUI's UIPopupList: a choice among items; a click picks the next item (there is no list to open here); onChange runs with UIPopupList.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : UIWidgetContainer
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private string mSelectedItem;

	public virtual string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value)
			{
				return;
			}
			mSelectedItem = value;
			UIPopupList previous = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = previous;
			}
		}
	}

	protected virtual void OnClick()
	{
		if (enabled && items != null && items.Count > 0)
		{
			int index = items.IndexOf(mSelectedItem);
			value = items[(index + 1) % items.Count];
		}
	}
}
