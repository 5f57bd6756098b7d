/*
 * Shown after a lost level; it animates a "-1" marker, or "-0" for premium, beside the lives count
 * and closes itself after a delay. The two-argument ShowPopup reads premium status and lives from
 * Wealth. When no close callback is given, it chains the lose-level popup with
 * ScenesLogic.QuitGame. The four-argument ShowPopup creates the instance, and SetLivesLeft
 * schedules the timeline.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class LiveLostPopup : IngamePopup
{
    public UILabel livesLabel;
    public UILabel minusLiveAnim;
    public UILabel loseTextLabel;

    public static void ShowPopup(LostCondition lostCondition, int lives, bool premium, Action onClose = null)
    {
        var popup = PrefabLibrary.GetPopup(typeof(LiveLostPopup));
        if (popup == null)
        {
            Debug.LogError("LiveLostPopup is null!");
            // onClose is still called when the prefab is missing, so whatever follows this popup
            // continues.
            if (onClose != null)
            {
                onClose();
            }
            return;
        }

        var popupWindow = NGUITools.AddChild(GuiBase.GetPopupParent(), popup.gameObject).GetComponent<LiveLostPopup>();
        popupWindow.SetLivesLeft(lostCondition, lives, premium);
        popupWindow.onClose = onClose;
        popupWindow.StartAnimation();
    }

    internal void SetLivesLeft(LostCondition lostCondition, int lives, bool premium)
    {
        // The marker starts invisible and fades in after minusDelay milliseconds, over a third of
        // minusDuration seconds, while moving for the full minusDuration. Bot mode shortens only
        // the end delay, to 800 ms.
        minusLiveAnim.alpha = 0;
        float minusDuration = 2f;
        int minusDelay = 700;
        int endDelay = 2000;
        if (GlobalSetup.bot)
        {
            endDelay = 800;
        }

        // A lose-text label pushes every timing 0.7 s later. In the non-bot case the values become
        // 1400 ms, 2.7 s and 2700 ms.
        if (loseTextLabel != null)
        {
            loseTextLabel.text = Localization.Get(lostCondition.ToString());
            minusDuration += 0.7f;
            minusDelay += 700;
            endDelay += 700;
        }

        if (!premium)
        {
            minusLiveAnim.text = "-1";
            // The label first shows lives + 1 and switches to lives when the marker animates in;
            // passing 2 shows 3, then 2.
            livesLabel.text = string.Format(Localization.Get("LivesLeftSimple"), lives+1);

            UIUtils.SetTimeout(() =>
            {
                livesLabel.text = string.Format(Localization.Get("LivesLeftSimple"), lives);
                TweenAlpha.Begin(minusLiveAnim.gameObject, minusDuration / 3, 1);
                TweenPosition.Begin(minusLiveAnim.gameObject, minusDuration, new Vector2(-48, 60));
            }, minusDelay);
        }
        else
        {
            minusLiveAnim.text = "-0";
            // For premium accounts the count shows an infinity sign and never changes.
            livesLabel.text = string.Format(Localization.Get("LivesLeftSimple"), '∞');

            UIUtils.SetTimeout(() =>
            {
                TweenAlpha.Begin(minusLiveAnim.gameObject, minusDuration / 3, 1);
                TweenPosition.Begin(minusLiveAnim.gameObject, minusDuration, new Vector2(-48, 60));
            }, minusDelay);
        }

        // The close is scheduled separately from the tweens. For example, bot mode with a
        // lose-text label closes after 1500 ms.
        UIUtils.SetTimeout(Close, endDelay);
    }

    /// <summary>
    /// Captures premium status and lives before showing, and uses a default callback that opens
    /// LoseLevelPopup with QuitGame when none is passed.
    /// </summary>
    public static new void ShowPopup(LostCondition lostCondition, Action onClose = null)
    {
        var premium = Wealth.IsPremiumAccount();
        var lives = Wealth.Get(WealthType.LIVES);

        if (onClose == null)
        {
            if (Wealth.IsLivesOk() && lostCondition != LostCondition.ManualLost)
            {
                ShowPopup(lostCondition, lives, premium,() =>
                {
                    LoseLevelPopup.ShowPopup(lostCondition, ScenesLogic.QuitGame);
                });   
            }
            else
            {
                ShowPopup(lostCondition, lives, premium, () => 
                { 
                    LoseLevelPopup.ShowPopup(lostCondition, ScenesLogic.QuitGame);
                });
            }
        }
        else
        {
            ShowPopup(lostCondition, lives, premium, onClose);
        }
    }
}
