// Stand-in for NGUI's UIToggle: a checkbox or radio button that flips on a click and runs onChange with UIToggle.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	public static UIToggle current;

	private static readonly List<UIToggle> list = new List<UIToggle>();

	/// <summary>
	/// Toggles sharing a non-zero group are radio buttons: turning one on turns the others off.
	/// </summary>
	public int group;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	private bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set { Set(value); }
	}

	protected virtual void OnEnable()
	{
		list.Add(this);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	protected virtual void OnClick()
	{
		if (enabled)
		{
			value = !value;
		}
	}

	private void Set(bool state)
	{
		if (mIsActive == state)
		{
			return;
		}
		// A radio button cannot be switched off directly: another one must be switched on.
		if (!state && group != 0)
		{
			return;
		}
		mIsActive = state;
		if (state && group != 0)
		{
			foreach (UIToggle other in list.ToArray())
			{
				if (other != this && other.group == group && other.mIsActive)
				{
					other.mIsActive = false;
					other.Notify();
				}
			}
		}
		Notify();
	}

	private void Notify()
	{
		UIToggle previous = current;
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
