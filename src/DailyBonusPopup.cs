/*
 * Shows the daily bonus popup. It displays the reward with its icon and marks the days before the
 * current one as normal, the current day as active and later days as passive. When sharing is
 * possible, share buttons replace the close buttons, and auto-share fires as soon as the bonus is
 * set.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyBonusPopup : IngamePopup {
    public List<TextureStates> Days;
    public UILabel HeaderLabel;
    public UILabel RewardLabel;

    public GameObject GoldIcon;
    public GameObject RubyIcon;
    public GameObject ArtIcon;

    public GameObject ShareButtons;
    public GameObject CloseButtons;

    /// <summary>
    /// The response being shown. SetBonus wraps its day value in place.
    /// </summary>
    private BonusResponse bonus;

    public static void ShowPopup(BonusResponse bonusResponse, System.Action onCloseAction = null) {
        var prefab = PrefabLibrary.GetPopup(typeof(DailyBonusPopup));
        if (prefab == null) {
            Debug.LogWarning("Popup not found: DailyBonusPopup");

            return;
        }
        var popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<DailyBonusPopup>();
        popup.SetBonus(bonusResponse);

        popup.onClose = onCloseAction;
        popup.StartAnimation();
    }

    public void ShareAction() {
        // The popup closes first, then the bonus is shared manually.
        Close();
        ShareActionAutomatic(false);
    }

    private void ShareActionAutomatic(bool automatic) {
        Share.ShareBonus(bonus, automatic);
    }

    internal void SetBonus(BonusResponse newbonus) {
        bonus = newbonus;

        // Auto-share runs before the button set is chosen and before any labels are filled.
        if (Share.AutoShare()) {
            ShareActionAutomatic(true);
        }

        if (Share.CanShare()) {
            NGUITools.SetActive(ShareButtons, true);
            NGUITools.SetActive(CloseButtons, false);
        } else {
            NGUITools.SetActive(ShareButtons, false);
            NGUITools.SetActive(CloseButtons, true);
        }

        // Reward types other than these three leave the label and icons unchanged.
        switch (bonus.rewardType) {
        case RewardType.RUBIES:
            RewardLabel.text = bonus.amount + " [ruby]";
            NGUITools.SetActive(RubyIcon, true);
            break;
        case RewardType.GOLD:
            RewardLabel.text = bonus.amount + " [gold]";
            NGUITools.SetActive(GoldIcon, true);
            break;
        case RewardType.ITEM:
            RewardLabel.text = Localization.Get(bonus.name);
            NGUITools.SetActive(ArtIcon, true);
            break;
        }

        // The day wraps around the number of day widgets. With 7 days and day 9, the day becomes 2
        // and the header shows day 3. Days 0–1 become normal, day 2 active and days 3–6 passive.
        bonus.day = bonus.day % Days.Count;
        HeaderLabel.text = string.Format(Localization.Get("DailyCongratsDescrLong"), bonus.day + 1);
        for (int i = 0; i < bonus.day; i++) {
            if (Days.Count > i) {
                SetNormalDay(Days[i]);
            }
        }
        if (Days.Count > bonus.day) {
            SetActiveDay(Days[bonus.day]);
        }

        for (int i = bonus.day + 1; i <= Days.Count; i++) {
            // This guard stops the final pass, where i equals Days.Count, from indexing past the
            // end.
            if (Days.Count > i) {
                SetPassiveDay(Days[i]);
            }
        }
    }

    private void SetActiveDay(TextureStates day) {
        Transform transedit = day.transform;
        day.SetState(WidgetState.Active);
        // The label is optional; a day without a child named "Label" only changes widget state.
        if (transedit.FindChild("Label") != null) {
            UILabel label = transedit.FindChild("Label").GetComponent<UILabel>();

            label.color = NGUIText.ParseColor("FFFDC3");
            label.effectColor = new Color(1, 0.64f, 0, 0.28f);
        }
    }

    private void SetNormalDay(TextureStates day) {
        Transform transedit = day.transform;
        day.SetState(WidgetState.Normal);
        if (transedit.FindChild("Label") != null) {
            UILabel label = transedit.FindChild("Label").GetComponent<UILabel>();

            label.color = NGUIText.ParseColor("C3FFFC");
            label.effectColor = new Color(0, 0.79f, 1, 0.28f);
        }
    }

    /// <summary>
    /// Passive days share label colours with normal days and differ only in the widget state.
    /// </summary>
    private void SetPassiveDay(TextureStates day) {
        Transform transedit = day.transform;
        day.SetState(WidgetState.Passive);
        if (transedit.FindChild("Label") != null) {
            UILabel label = transedit.FindChild("Label").GetComponent<UILabel>();

            label.color = NGUIText.ParseColor("C3FFFC");
            label.effectColor = new Color(0, 0.79f, 1, 0.28f);
        }
    }
}
