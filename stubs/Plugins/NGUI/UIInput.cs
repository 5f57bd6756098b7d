// Stand-in for NGUI's UIInput: a text field that keeps its value and runs onChange with UIInput.current set when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	private string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null)
			{
				value = "";
			}
			if (mValue == value)
			{
				return;
			}
			mValue = value;
			UIInput previous = current;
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
}
