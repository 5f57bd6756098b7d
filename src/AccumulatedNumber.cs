/*
 * Shows a running total through the attached TextAnimation, restarting its one-second life on each
 * Add.
 */
using UnityEngine;

public class AccumulatedNumber : MonoBehaviour
{
	public string format = "-{0:0.}";

	private float number;

	private TextAnimation textAnimation;

	private void Awake()
	{
		textAnimation = GetComponent<TextAnimation>();
		format = Localization.Get(format);
	}

	public bool IsExpired()
	{
		return textAnimation.destroyTimer.IsEnded();
	}

	public void Add(float add)
	{
		number += add;
		if (number > float.Epsilon)
		{
			// Size grows 5 per doubling of the total: a total of 5 gives 20, and 20 gives 30.
			textAnimation.SetFontSize(20f + 5f * Mathf.Log(number / 5f, 2f));
		}
		textAnimation.destroyTimer = new Timer(1f);
		textAnimation.SetText(string.Format(format, number), true);
	}

	public void UpdatePosition(Vector3 position)
	{
		textAnimation.UpdateInitialPosition(position);
	}
}
