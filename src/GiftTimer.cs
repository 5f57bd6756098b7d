using System;
using UnityEngine;

/// <summary>
/// Shows the time left until lives can be sent again, and calls onTimerFinish once when it is up.
/// </summary>
public class GiftTimer : MonoBehaviour
{
	public UILabel label;
	public Action onTimerFinish;

	private void Update()
	{
		if (Auth.CanGiftsBeSentNow())
		{
			if (onTimerFinish != null)
			{
				Action finish = onTimerFinish;
				onTimerFinish = null;
				finish();
			}
			return;
		}
		if (label != null && Auth.loginData != null)
		{
			TimeSpan left = TimeSpan.FromMilliseconds(Math.Max(0, Auth.loginData.giftAfter - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
			label.text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
		}
	}
}
