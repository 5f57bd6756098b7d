/*
 * Fades the preload panel in from fully transparent and then signals that loading has started; on
 * end it fades the panel out, then reports loading finished. Progress updates are ignored.
 */
using UnityEngine;

public class ZoomaPreloadScreen : PreloadScreen{
    protected override void _StartAnimation() {
        GetComponent<UIPanel>().alpha = 0.0f;

        TweenAlpha tween = TweenAlpha.Begin(gameObject, .5f, 1);
        EventDelegate.Set(tween.onFinished, PreloadScreen.LoadStarted);
    }

    protected override void _EndAnimation() {
        TweenAlpha tween = TweenAlpha.Begin(gameObject, .5f, 0);
        EventDelegate.Set(tween.onFinished, this.LoadFinished);
    }

    protected override void _SetProgress(float progress) { }
}
