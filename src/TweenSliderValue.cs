using UnityEngine;

/// <summary>
/// Moves a slider's (progress bar's) value from the one it shows to another.
/// </summary>
public class TweenSliderValue : UITweener
{
	public float from;

	public float to;

	private UIProgressBar slider;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (slider == null)
		{
			slider = GetComponent<UIProgressBar>();
		}
		if (slider != null)
		{
			slider.value = Mathf.Lerp(from, to, factor);
		}
	}

	public static TweenSliderValue Begin(GameObject go, float duration, float value)
	{
		TweenSliderValue comp = UITweener.Begin<TweenSliderValue>(go, duration);
		UIProgressBar slider = go.GetComponent<UIProgressBar>();
		comp.from = slider != null ? slider.value : 0f;
		comp.to = value;
		return comp;
	}
}
