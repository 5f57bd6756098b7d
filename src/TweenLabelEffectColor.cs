/*
 * Fades a label's effect colour by the tween factor: Begin starts from the colour the label shows,
 * and each update sets Color.Lerp(from, to, factor).
 */
using UnityEngine;

/// <summary>
/// Tweens a label's effect (shadow or outline) colour.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class TweenLabelEffectColor : UITweener
{
	public Color from = Color.white;

	public Color to = Color.white;

	private UILabel label;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (label == null)
		{
			label = GetComponent<UILabel>();
		}
		if (label != null)
		{
			label.effectColor = Color.Lerp(from, to, factor);
		}
	}

	public static TweenLabelEffectColor Begin(GameObject go, float duration, Color color)
	{
		TweenLabelEffectColor comp = UITweener.Begin<TweenLabelEffectColor>(go, duration);
		UILabel label = go.GetComponent<UILabel>();
		// With no label, from is the target colour too, so the tween leaves the colour unchanged.
		comp.from = label != null ? label.effectColor : color;
		comp.to = color;
		return comp;
	}
}
