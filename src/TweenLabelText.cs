using UnityEngine;

/// <summary>
/// Counts a label's number from one value to another, as plain text, through a format, or as
/// minutes and seconds.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class TweenLabelText : UITweener
{
	public int from;

	public int to;

	/// <summary>
	/// Takes the value as {0}; null shows the bare number.
	/// </summary>
	public string format;

	/// <summary>
	/// Shows the value as seconds in m:ss form, e.g. 75 as 1:15.
	/// </summary>
	public bool seconds;

	private UILabel label;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (label == null)
		{
			label = GetComponent<UILabel>();
		}
		if (label == null)
		{
			return;
		}
		int value = Mathf.RoundToInt(Mathf.Lerp(from, to, factor));
		string text = seconds ? string.Format("{0}:{1:00}", value / 60, value % 60) : value.ToString();
		label.text = format != null ? string.Format(format, text) : text;
	}

	/// <summary>
	/// Starts from the number the label shows, or 0.
	/// </summary>
	public static TweenLabelText Begin(GameObject go, float duration, int finalValue)
	{
		TweenLabelText comp = UITweener.Begin<TweenLabelText>(go, duration);
		UILabel label = go.GetComponent<UILabel>();
		int current = 0;
		if (label != null)
		{
			int.TryParse(label.text, out current);
		}
		comp.from = current;
		comp.to = finalValue;
		return comp;
	}
}
