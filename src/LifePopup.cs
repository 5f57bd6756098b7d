/*
 * The lives-refill popup without the VIP parts. SetMissingLives computes the missing lives and
 * ruby price and fills the labels, and ManualStart wires the refill and ask buttons and registers
 * OnLiveGained in the shared IntegrationCallbacks slot. BeforeClose resets that slot to a no-op.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class LifePopup : IngamePopup
{
    public UISprite ArtifactIcon;
    public UILabel PopupName;
    public UILabel PopupDescr;
    public UIButton LiveButton;
    public UIButton AskLifeButton;
    public UILabel liveButtonLabel;
    public UILabel livePanelLabel;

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
        LivesListener.onTimerEnd = SetMissingLives;
        // Rounded up, so 3 missing lives at a ratio of 0.5 cost 2 rubies.
        neededRuby = (int) Mathf.Ceil(missingLives*RubySetup.LifeToRubyRatio);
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
    }

    protected override void ManualStart()
    {
        UIEventListener.Get(LiveButton.gameObject).onClick = go =>
        {
            // On success, the listeners refresh and the popup closes. On failure, the shop opens
            // on top.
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
        // The slot holds a single handler, so the last popup to start replaces any earlier one.
        IntegrationCallbacks.OnLiveGained = OnLiveGained;

        if (AskLifeButton != null)
        {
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
        // Recomputes the labels from the new lives count, then closes.
        SetMissingLives();
        Close();
    }

    protected override void BeforeClose()
    {
        IntegrationCallbacks.OnLiveGained = () => { };
    }

    public static bool PopupExists()
    {
        if (PrefabLibrary.GetPopup(typeof (LifePopup)) != null)
            return true;
        else
            return false;
    }

    /// <summary>
    /// The prefab is used without a null check, so PopupExists should be checked beforehand if it
    /// may be missing.
    /// </summary>
    public static new void ShowPopup(Action onClose = null)
    {
        var popup = PrefabLibrary.GetPopup(typeof (LifePopup));

        var popupWindow = NGUITools.AddChild(GuiBase.GetPopupParent(), popup.gameObject).GetComponent<LifePopup>();
        popupWindow.SetMissingLives();
        popupWindow.onClose = onClose;
        popupWindow.StartAnimation();
    }
}
