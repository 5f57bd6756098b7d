// Stand-in for NGUI's UIButton: on a click, if enabled, runs its onClick list with UIButton.current set; shows its state sprites.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	private string mNormalSprite;
	private bool mEnabled = true;

	/// <summary>
	/// Enabled when the component is, its own switch is on, and its collider (if any) is enabled.
	/// Setting it switches the collider and shows the normal or disabled sprite.
	/// </summary>
	public virtual bool isEnabled
	{
		get
		{
			if (!enabled || !mEnabled)
			{
				return false;
			}
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			mEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
			}
			ShowSprite(value ? mNormalSprite : disabledSprite);
		}
	}

	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			if (mEnabled)
			{
				ShowSprite(value);
			}
		}
	}

	private void ShowSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return;
		}
		UISprite sprite = tweenTarget.GetComponent<UISprite>();
		if (sprite != null)
		{
			sprite.spriteName = name;
		}
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onClick);
			}
			finally
			{
				current = null;
			}
		}
	}
}
