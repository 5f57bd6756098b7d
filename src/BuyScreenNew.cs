/*
 * Builds the ruby purchase window. When the window wakes, PreparePayments creates one button per
 * sellable ruby pack, cloned from ButtonPrefab. After the open animation, InitButtons hides the
 * buttons and then brings them back in one by one with staggered fades and, in vertical layout,
 * slide-ins; animButton replays this. Choosing a pack starts the purchase through Payments.
 * ShowPopup stores the window in GuiBase.paymentWindow. When real-money purchases are disabled,
 * ShowPopup shows a message with the current ruby count instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * Pure payments window, can be used anywhere (from SpellMenu, Main menu, EndGameScore etc)
 */
public class BuyScreenNew : IngamePopup {
    /// <summary>
    /// Stagger between button animations, in seconds. The button at index i starts after Delay * i.
    /// </summary>
    private const float Delay = 0.1f;
    private const float AnimTime = 0.3f;
    private const UITweener.Method MoveMethod = UITweener.Method.EaseOut;
    public BuyScreenButton ButtonPrefab;
    public UISprite MainPanel;
    public List<BuyScreenButton> buyRubyButtonList;
    public GameObject animButton;

    public bool horizontalButtons;
    public int ButtonMaxCount = 20;
    public Action onConvert;

    /// <summary>
    /// When real-money purchases are off, no window is created and GuiBase.paymentWindow is left
    /// unchanged; onClose goes to the message popup.
    /// </summary>
    public static void ShowPopup(Action onClose = null) {
        if (PartnerSetup.currentPartnerConfig.realMoneyPurchaseDisabled) {
            ConfirmPopup.ShowPopup(string.Format(Localization.Get("CompleteMissionsForGold"), Wealth.Get(WealthType.RUBIES)) + " [ruby]", null, null, onClose);
        } else {
            var prefab = PrefabLibrary.GetPopup(typeof(BuyScreenNew));
            GuiBase.paymentWindow = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<BuyScreenNew>();
            GuiBase.paymentWindow.StartAnimation();
            GuiBase.paymentWindow.onClose = onClose;
        }
    }

    protected override void ManualAwake() {
        PreparePayments();
    }

    public void PreparePayments() {
        // Without a payment service, it shows an error and closes immediately.
        if (!Payments.PaymentServiceExists()) {
            Debug.LogError("Payment service is not initialized!");
            ConfirmPopup.ShowPopup("Payment service is not initialized!", string.Empty, null, null);
            Close();
            return;
        }

        // Buttons are built only once; a list that is already filled is kept as it is.
        if (buyRubyButtonList.Count == 0) {
            var itemList = The.paymentService.ListAvailableForSellRubiesPacks();

            int i = 0;
            float maxValue = float.MaxValue;
            foreach (PurchaseKind item in itemList) {
                // maxValue ends as the smallest value-to-price ratio among the packs. For example,
                // 100 for 1.0 and 550 for 5.0 give ratios 100 and 110, so maxValue is 100.
                maxValue = Math.Min(maxValue, Payments.GetItemValue(item) / Payments.GetItemPriceFloat(item));
            }

            // The per-row count is capped by ButtonMaxCount and by the number of packs. Horizontal
            // layout also caps it at 6.
            int maxItemForRow = Math.Min(ButtonMaxCount, itemList.Length);
            if (horizontalButtons) {
                maxItemForRow = Math.Min(6, maxItemForRow);
            }

            foreach (PurchaseKind pack in itemList) {
                // Only horizontal layout limits how many buttons are created; vertical layout gets
                // a button for every pack.
                if (!horizontalButtons || i < maxItemForRow) {
                    BuyScreenButton button = NGUITools.AddChild(ButtonPrefab.transform.parent.gameObject, ButtonPrefab.gameObject).GetComponent<BuyScreenButton>();

                    buyRubyButtonList.Add(button);
                    NGUITools.SetActive(button.gameObject, true);
                    button.SetPopup(this);
                    button.Init(pack, i, maxValue, maxItemForRow, horizontalButtons);
                    button.SetAction(BuyRuby);

                    // If several buttons are popular, the last one set becomes the auto-focus
                    // target.
                    if (button.isPopular) {
                        SetAutoFocusButton(button.gameObject);
                    }

                    i++;
                }
            }

            // The template button is hidden once its clones exist.
            NGUITools.SetActive(ButtonPrefab.gameObject, false);
            if (!horizontalButtons) {
                // In vertical layout, the panel grows 100 per button on a base of 200, so 4
                // buttons give a height of 600.
                MainPanel.height = 200 + i * 100;
            }
        }
    }

    protected override void ManualStart() {
        // All buttons are hidden here, so InitButtons can reveal them with animation.
        foreach (BuyScreenButton button in buyRubyButtonList) {
            NGUITools.SetActive(button.gameObject, false);
        }

        // This is true in play mode and in built players.
        if (Application.isPlaying || !Application.isEditor) {
            UIEventListener.Get(animButton).onClick = (GameObject a) => {
                InitButtons();
            };
        }
    }

    protected override void AfterStartAnimation() {
        InitButtons();
    }

    private void InitButtons() {
        // Calling ManualStart again hides every button and rebinds the replay click before the
        // reveal.
        ManualStart();
        if (Application.isPlaying || !Application.isEditor) {
            int i = 0;


            foreach (BuyScreenButton btn in buyRubyButtonList) {
                NGUITools.SetActive(btn.gameObject, true);
                if (!horizontalButtons) {
                    // In vertical layout, each button slides from (0,0,-10) to its current local
                    // position.
                    TweenPosition slideIn = TweenPosition.Begin(btn.gameObject, AnimTime, btn.transform.localPosition);
                    slideIn.from = new Vector3(0, 0, -10);
                    slideIn.method = UITweener.Method.EaseOut;

                    // For example, the button at index 3 starts at 0.3 s and finishes its 0.3 s
                    // tween at 0.6 s.
                    slideIn.delay = Delay * (i);
                }

                // Each button fades from alpha 0 to 0.95, whatever the layout.
                TweenAlpha fadeIn = TweenAlpha.Begin(btn.gameObject, AnimTime, 0.95f);
                fadeIn.from = 0;
                fadeIn.delay = Delay * (i);

                i++;
            }
        }
    }

    private void BuyRuby(PurchaseKind type) {
        // The window closes after the purchase starts only when real-money purchases are enabled.
        if (PartnerSetup.currentPartnerConfig.realMoneyPurchaseDisabled) {
            Payments.Purchase(type);
        } else {
            Payments.Purchase(type);
            Close();
        }
    }
}
