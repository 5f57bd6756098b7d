using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Floating text that closes when destroyTimer ends.
/// </summary>
public class TextAnimation : MonoBehaviour
{
	internal float animDuration = 1f;

	public List<Color> colors;

	public UILabel textNgui;

	public UIWidget back;

	internal Vector3 initialPos;

	private bool followTarget;

	private bool alive;

	internal Timer destroyTimer;

	private int colorKind;

	public Action onFinished;

	private static int count = 0;

	private void Start()
	{
		destroyTimer = new Timer(animDuration);
		alive = true;
	}

	private void ResetAlpha()
	{
		if (GlobalSetup.alphaAnimations)
		{
			Color color = new Color(0f, 0f, 0f, 0.3f);
			Color to = new Color(0f, 0f, 0f, 0f);
			float num = 1f;
			float num2 = 0f;
			textNgui.alpha = num;
			float duration = 0.4f;
			TweenAlpha tweenAlpha = TweenAlpha.Begin(textNgui.gameObject, duration, num2);
			tweenAlpha.from = num;
			// Fades are delayed so they end with the animation. A 1 s animation with a 0.4 s fade
			// waits 0.6 s.
			tweenAlpha.delay = animDuration - duration;
			if (back != null)
			{
				TweenAlpha tweenAlpha2 = TweenAlpha.Begin(back.gameObject, duration, num2);
				tweenAlpha2.delay = animDuration - duration;
			}
			TweenLabelEffectColor tweenLabelEffectColor = TweenLabelEffectColor.Begin(textNgui.gameObject, duration, to);
			tweenLabelEffectColor.from = color;
			tweenLabelEffectColor.delay = animDuration - duration;
			// onFinished is cleared after calling, so the fade end and Close never both run it.
			EventDelegate.Set(tweenLabelEffectColor.onFinished, delegate
			{
				if (onFinished != null)
				{
					onFinished();
					onFinished = null;
				}
			}, true);
			textNgui.alpha = num;
			textNgui.effectColor = color;
		}
	}

	private void Update()
	{
		if (!alive)
		{
			return;
		}
		if (destroyTimer.IsEnded())
		{
			Close();
		}
	}

	internal void Close()
	{
		alive = false;
		if (onFinished != null)
		{
			onFinished();
			onFinished = null;
		}
	}

	public void SetText(string newText, bool resetAlpha = false)
	{
		if (resetAlpha)
		{
			ResetAlpha();
		}
		textNgui.text = newText;
	}

	public void SetFontSize(float f)
	{
		textNgui.fontSize = (int)f;
		TweenScale tweenScale = TweenScale.Begin(textNgui.gameObject, 1f, Vector3.one);
		tweenScale.from = Vector3.one * 1.3f;
		tweenScale.method = UITweener.Method.BounceIn;
	}

	public void SetPosition(Vector3 position)
	{
		Vector3 position2 = Camera.main.WorldToScreenPoint(position);
		Vector3 position3 = GuiBase.GuiCamera.ScreenToWorldPoint(position2);
		base.transform.position = position3;
		// Maps the world point through the screen into the GUI camera. It then zeroes local z to
		// keep the text on the UI plane.
		base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y);
	}

	public void StartAnimation(bool follow = true)
	{
		followTarget = follow;
		Vector3 positionOffset = GetPositionOffset();
		TweenPosition tweenPosition = TweenPosition.Begin(textNgui.gameObject, animDuration, new Vector3(0f, 70f, 0f) + positionOffset);
		tweenPosition.from = Vector3.zero + positionOffset;
		TweenScale tweenScale = TweenScale.Begin(textNgui.gameObject, 0.4f, Vector3.one);
		tweenScale.method = UITweener.Method.BounceIn;
		tweenScale.from = Vector3.zero;
	}

	private Vector3 GetPositionOffset()
	{
		count++;
		int num = 4;
		int num2 = 8;
		int num3 = 12;
		// Four slots 8 apart centred on zero: -12, -4, 4, 12. count is static, so texts across all
		// instances stagger, and each colour kind lifts the text 12 more.
		Vector3 a = new Vector3(0f, (float)(count % num * num2) - (float)((num - 1) * num2) / 2f, 0f);
		Vector3 b = new Vector3(0f, colorKind * num3, 0f);
		return a + b;
	}

	public void SetColor(int newColor)
	{
		colorKind = newColor;
		// The index wraps, so colors must not be empty.
		textNgui.gradientBottom = colors[colorKind % colors.Count];
	}

	public void UpdateInitialPosition(Vector3 vector3)
	{
		SetPosition(vector3);
	}

	/// <summary>
	/// Restarts the lifetime and revives Update. Unity also calls Reset in the editor when the
	/// component is reset.
	/// </summary>
	public void Reset()
	{
		Start();
	}
}
