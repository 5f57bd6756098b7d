/*
 * Offers to refill lives with rubies, buy a premium account, or ask friends for lives.
 * SetMissingLives computes the missing lives and ruby price and fills the labels. It runs before
 * the popup animates in, again when the lives listener's timer ends, and when a life is gained.
 * ManualStart wires the buttons and registers OnLiveGained in the shared IntegrationCallbacks
 * slot. BeforeClose replaces that slot with a no-op, so a closed popup is no longer called.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class LifeAndPremiumPopup : IngamePopup
{
    public UISprite ArtifactIcon;
    public UILabel PopupName;
    public UILabel PopupDescr;
    public UIButton LiveButton;
    public UIButton AskLifeButton;
    public UILabel liveButtonLabel;
    public UILabel livePanelLabel;

    public UIButton VipButton;
    public UILabel vipButtonLabel;
    public UILabel vipTextLabel;

    public ResourcesListenerSmall LivesListener;
    private int missingLives;
    private int neededRuby;

    public void AskLives()
    {
        AskMassGiftPopup.ShowPopup();
    }

    internal void SetMissingLives()
    {
        // The missing count is the maximum minus the current lives; for example, a maximum of 5
        // with 2 left gives 3.
        missingLives = RubySetup.MaxLives - Wealth.Get(WealthType.LIVES);
        // Registered again on every call so that each timer end recomputes the labels.
        LivesListener.onTimerEnd = SetMissingLives;
        // The price rounds up. For example, 3 missing lives at a ratio of 0.5 gives ceil(1.5) = 2
        // rubies.
        neededRuby = (int) Mathf.Ceil(missingLives*RubySetup.LifeToRubyRatio);
        // Both branches activate the lives listener; only the title and description texts differ.
        if (Wealth.Get(WealthType.LIVES) > 0)
        {
            PopupName.text = string.Format(Localization.Get("LivesLeft"), Wealth.Get(WealthType.LIVES));
            PopupDescr.text = Localization.Get("LivesLeftAddMore");
            NGUITools.SetActive(LivesListener.gameObject, true);
        }
        else
        {
            PopupName.text = Localization.Get("NoLives");
            PopupDescr.text = Localization.Get("NoLivesAddMore");
            NGUITools.SetActive(LivesListener.gameObject, true);
        }

        liveButtonLabel.text = string.Format(Localization.Get("BuyLifeForRuby"), missingLives,
            (neededRuby + " [ruby]"));
        livePanelLabel.text = "+" + missingLives + " [life]";

        if (vipButtonLabel != null)
        {
            vipButtonLabel.text = string.Format(Localization.Get("BuyVipForRuby"),
                Payments.GetItemPrice(PurchaseKind.premium_account));
        }
        else
        {
            Debug.LogWarning("Vip button label not found");
        }

        if (vipTextLabel != null)
        {
            // The VIP description text depends on whether ads are shown at this moment.
            if (!ZenmerexHelper.ShowAdsNow())
            {
                vipTextLabel.text = Localization.Get("BuyVipDescr");
            }
            else
            {
                vipTextLabel.text = Localization.Get("BuyVipDescrAds");
            }
        }
        else
        {
            Debug.LogWarning("No vipLabelText label found!");
        }
    }

    protected override void ManualStart()
    {
        UIEventListener.Get(LiveButton.gameObject).onClick = go =>
        {
            // On a successful conversion, the resource listeners are refreshed and the popup
            // closes. Otherwise the shop opens and this popup stays open.
            if (Wealth.ConvertRubiesToLives(neededRuby))
            {
                GuiBase.UpdateAllResourceListeners();
                Close();
            }
            else
            {
                BuyScreenNew.ShowPopup();
            }
        };


        if (VipButton != null)
        {
            UIEventListener.Get(VipButton.gameObject).onClick = go =>
            {
                // The popup closes right after the purchase is started, without waiting for its
                // outcome.
                Payments.Purchase(PurchaseKind.premium_account);
                Close();
            };
        }
        else
        {
            Debug.LogWarning("VIP button not found!");
        }

        IntegrationCallbacks.OnLiveGained = OnLiveGained;

        if (AskLifeButton != null)
        {
            // The ask button is hidden when friends are not supported.
            if (Friends.IsFriendsSupported())
            {
                NGUITools.SetActive(AskLifeButton.gameObject, true);
                EventDelegate.Set(AskLifeButton.onClick, AskLives);
            }
            else
            {
                NGUITools.SetActive(AskLifeButton.gameObject, false);
            }
        }
    }

    private void OnLiveGained()
    {
        Debug.Log("Close OnLiveGained");
        SetMissingLives();
        Close();
    }

    protected override void BeforeClose()
    {
        IntegrationCallbacks.OnLiveGained = () => { };
    }

    public static bool PopupExists()
    {
        if (PrefabLibrary.GetPopup(typeof(LifeAndPremiumPopup)) != null)
            return true;
        else
            return false;
    }

    /// <summary>
    /// The prefab is used without a null check, so it must exist; PopupExists lets callers check
    /// first. The labels are filled before the close callback is stored and the animation starts.
    /// </summary>
    public static new void ShowPopup(Action onClose = null)
    {
        var popup = PrefabLibrary.GetPopup(typeof(LifeAndPremiumPopup));

        var popupWindow = NGUITools.AddChild(GuiBase.GetPopupParent(), popup.gameObject).GetComponent<LifeAndPremiumPopup>();
        popupWindow.SetMissingLives();
        popupWindow.onClose = onClose;
        popupWindow.StartAnimation();
    }
}
