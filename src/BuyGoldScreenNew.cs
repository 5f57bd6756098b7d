/*
 * Offers a single exchange of rubies for gold, sized to cover a shortfall. SetGold turns a gold
 * price into a ruby count, SetRubies derives the gold that count buys, and SetLabels shows both
 * amounts. The exchange button is wired in ManualStart and spends the rubies through Integration.
 * It then either runs onConvert or shows a gold confirmation before closing. If the conversion
 * fails, BuyScreenNew opens instead.
 */
using UnityEngine;
using System;

public class BuyGoldScreenNew : IngamePopup 
{
	public GameObject exchangeButton;
    public UILabel rubyCount;
    public UILabel goldCount;
    public UIWidget window;
    public UILabel descr;

    public UILabel ButtonLabel;
    public UISprite ButtonBack;

    public Action onConvert;

    int rubiesExchange = 0;
    int goldExchange = 0;

    public static void ShowPopup(int gold = 1, string descrKey = null, Action onClose = null, Action onConvert = null)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof (BuyGoldScreenNew));
		if (prefab != null)
		{
            BuyGoldScreenNew popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<BuyGoldScreenNew>();
            // onConvert must be set before SetGold, because SetLabels picks the button text from
            // it.
            popup.onConvert = onConvert;
            popup.SetGold(gold);
            popup.SetDescrKey(descrKey);
            popup.StartAnimation();
            popup.onClose = onClose;
          
		}
		else	
		{
			Debug.Log("BuyGoldScreenNew not found!");
		}
	}

	protected override void ManualStart()
	{
        InitButtons(null);
	}

    private void SetLabels()
    {
        rubyCount.text = rubiesExchange + " [ruby]";
        goldCount.text = goldExchange + " [gold]";

        if (onConvert == null)
        {
            UIUtils.Localize(ButtonLabel, "ExchangeRubies");
            LabelSizeListener.SetButtonSize(ButtonBack, ButtonLabel, 40, 16);
        } else
        {
            UIUtils.Localize(ButtonLabel, "ExchangeRubiesAndBuy");
            LabelSizeListener.SetButtonSize(ButtonBack, ButtonLabel, 40, 16);
        }
    }

    public void SetRubies(int rubies)
    {
        rubiesExchange = rubies;

        // The gold amount is always an exact multiple of the ratio, so it can exceed the amount
        // that was missing.
        goldExchange = rubiesExchange*RubySetup.RubiesToGoldRatio;

        SetLabels();
    }

    internal void SetDescrKey(string descrKey)
    {
        if (String.IsNullOrEmpty(descrKey))
        {
            NGUITools.SetActive(descr.gameObject, false);
            // Without a description the window shrinks to 280; otherwise it grows to 500 to fit
            // the text.
            window.height = 280;
        } else
        {
            NGUITools.SetActive(descr.gameObject, true);
            UIUtils.Localize(descr, "YouNeedMoreGoldDescr2");
            window.height = 500;
        }
    }

    public void SetGold(int goldPrice)
    {
        // This is the gold still missing, never below 1, so a player who already has enough is
        // still offered the smallest exchange.
        int rubies = Mathf.Max(1, (goldPrice - ProgressLogic.GetCurrentGold()));

        // The ruby count rounds up. With a ratio of 10, a shortfall of 151 gold needs 16 rubies,
        // which buy 160 gold.
        SetRubies((int) Mathf.Ceil(rubies*1.0f/RubySetup.RubiesToGoldRatio));
    }

	void InitButtons(Action action = null)
    {
        UIEventListener.Get(exchangeButton).onClick = delegate
        {
            if (Integration.ConvertRubies(rubiesExchange))
            {
                if (onConvert == null)
                {
                    // On this path the popup closes and action runs only after the confirmation is
                    // dismissed.
                    SmallItemPopup.ShowPopup("gold-icon", string.Format(Localization.Get("GotGold"), rubiesExchange * RubySetup.RubiesToGoldRatio), delegate
                    {
                        Close();
                        if (action != null)
                        action();
                    });
                } else
                {
                    // onConvert runs before Close, so the caller's follow-up happens while this
                    // popup still exists.
                    onConvert();
                    Close();
                    if (action != null)
                        action();
                }
                
            } else
            {
                BuyScreenNew.ShowPopup();
            }
        };
    }
}
