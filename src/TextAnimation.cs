/*
 * Floating NGUI label that rises 70 units when StartAnimation is called and fades out in its last
 * 0.4 seconds. It calls onFinished once when it closes. Start sets destroyTimer to animDuration,
 * and Update calls Close when that timer ends. Callers such as AccumulatedNumber may replace
 * destroyTimer to extend the label's life. onFinished is cleared after its first call, whichever
 * of the fade tween or Close reaches it first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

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
		// Does nothing unless GlobalSetup.alphaAnimations is set.
		if (GlobalSetup.alphaAnimations)
		{
			Color color = new Color(0f, 0f, 0f, 0.3f);
			Color to = new Color(0f, 0f, 0f, 0f);
			float startAlpha = 1f;
			float endAlpha = 0f;
			textNgui.alpha = startAlpha;
			float duration = 0.4f;
			TweenAlpha tweenAlpha = TweenAlpha.Begin(textNgui.gameObject, duration, endAlpha);
			tweenAlpha.from = startAlpha;
			// With the default animDuration of 1 s the delay is 0.6 s, so the fade fills the final
			// 0.4 s.
			tweenAlpha.delay = animDuration - duration;
			if (back != null)
			{
				TweenAlpha tweenAlpha2 = TweenAlpha.Begin(back.gameObject, duration, endAlpha);
				tweenAlpha2.delay = animDuration - duration;
			}
			TweenLabelEffectColor tweenLabelEffectColor = TweenLabelEffectColor.Begin(textNgui.gameObject, duration, to);
			tweenLabelEffectColor.from = color;
			tweenLabelEffectColor.delay = animDuration - duration;
			EventDelegate.Set(tweenLabelEffectColor.onFinished, delegate
			{
				if (onFinished != null)
				{
					onFinished();
					onFinished = null;
				}
			}, true);
			// These values are set again after the tweens begin, so the label starts at full alpha
			// with a 0.3-alpha black effect colour.
			textNgui.alpha = startAlpha;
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
		// The scale bounces down from 1.3 to 1 over one second each time the size changes.
		TweenScale tweenScale = TweenScale.Begin(textNgui.gameObject, 1f, Vector3.one);
		tweenScale.from = Vector3.one * 1.3f;
		tweenScale.method = UITweener.Method.BounceIn;
	}

	public void SetPosition(Vector3 position)
	{
		// Projects a world point through the main camera to the screen, then into GUI camera world
		// space. Local z is then zeroed so the label stays on the GUI plane.
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(position);
		Vector3 guiPoint = GuiBase.GuiCamera.ScreenToWorldPoint(screenPoint);
		base.transform.position = guiPoint;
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
		// count is static and shared by every instance. count % 4 gives slots -12, -4, 4 and 12,
		// and each colorKind adds 12. Example: count 1 with colorKind 2 gives -4 + 24 = 20.
		count++;
		int slotCount = 4;
		int slotSpacing = 8;
		int colorLift = 12;
		Vector3 slotOffset = new Vector3(0f, count % slotCount * slotSpacing - (slotCount - 1) * slotSpacing / 2f, 0f);
		Vector3 colorOffset = new Vector3(0f, colorKind * colorLift, 0f);
		return slotOffset + colorOffset;
	}

	public void SetColor(int newColor)
	{
		colorKind = newColor;
		// The index wraps around the colour list, so 5 with 3 colours picks index 2.
		textNgui.gradientBottom = colors[colorKind % colors.Count];
	}

	public void UpdateInitialPosition(Vector3 position)
	{
		SetPosition(position);
	}

	/// <summary>
	/// Restarts destroyTimer and marks the label alive again, so a closed label can run again.
	/// </summary>
	public void Reset()
	{
		Start();
	}
}
