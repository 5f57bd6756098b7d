/*
 * Shows a grid of gold packs bought with rubies, with one BuyGoldButton for each entry of
 * RubySetup.GoldExchangeRates. ShowPopup hides the buttons and ManualStart fills in their gold,
 * bonus and ruby labels. After the opening animation, InitButtons fades and slides the buttons in
 * one after another. AddActions hands each button its pack only when the last button's fade ends,
 * so clicks made before then do nothing. A clicked button converts rubies through Integration,
 * then either runs the popup's onConvert or shows a confirmation, and closes the popup in both
 * cases.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuyGoldButton : MonoBehaviour
{
    GoldPackConfig pack;
    BuyGoldBigScreenNew parentPopup;

	public void SetPack(BuyGoldBigScreenNew buyGoldBigScreenNew, GoldPackConfig newPack)
	{
        parentPopup = buyGoldBigScreenNew;
		pack = newPack;
	}

	/// <summary>
	/// NGUI reaches this through its OnClick message. pack stays null until AddActions runs, so
	/// clicks made during the entry animation are ignored.
	/// </summary>
	void OnClick()
	{
        if (pack != null) BuyGoldForRubies(pack.Pack);
	}

    void BuyGoldForRubies(GoldPack goldKey)
	{
		// A false result opens BuyScreenNew instead of converting.
		if (Integration.ConvertRubiesToGold(goldKey))
		{
            if (parentPopup.onConvert == null)
            {
    			// Close is passed as the confirmation's onClose, so this screen stays open until
    			// the player dismisses the confirmation.
    			SmallItemPopup.ShowPopup("gold-icon", string.Format(Localization.Get("GotGold"), RubySetup.GoldExchangeRatesDict[goldKey].Gold), parentPopup.Close);
            } else
            {
                parentPopup.onConvert();
                parentPopup.Close();
            }
		} else
		{
			BuyScreenNew.ShowPopup();
		}
	}
}

public class BuyGoldBigScreenNew : IngamePopup 
{
	public List<BuyGoldButton> buyGold;
	public GameObject animButton;
	public Action onConvert;

    private float delay = 0.1f;
	private float animTime = 0.3f;
	private UITweener.Method moveMethod = UITweener.Method.EaseOut;
	
	public static void ShowPopup(Action onClose = null, Action onConvert = null)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof (BuyGoldBigScreenNew));
		if (prefab != null)
		{
            BuyGoldBigScreenNew popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<BuyGoldBigScreenNew>();
			popup.Prepare();
			popup.StartAnimation();
			// onClose and onConvert are assigned after StartAnimation. They are read only on close
			// and on a button click.
			popup.onClose = onClose;
			popup.onConvert = onConvert;
		}
		else	
		{
			Debug.Log("BuyGoldBigScreenNew not found!");
		}
	}

	protected override void ManualStart() 
	{
		int i = 0;
        foreach (GoldPackConfig goldPack in RubySetup.GoldExchangeRates)
		{
			// Button i shows pack i, so buyGold needs at least as many entries as there are
			// exchange rates or this index throws.
			BuyGoldButton btn = buyGold[i];
			NGUITools.SetActive(btn.gameObject, false);
            btn.transform.FindChild("Money").GetComponent<UILabel>().text = goldPack.Gold + " [gold]";
            int bonus = goldPack.GetBonusGold();
            // With no bonus, the label keeps whatever text the prefab holds.
            if (bonus > 0) btn.transform.FindChild("BonusButton").FindChild("BonusLabel").GetComponent<UILabel>().text = ("+" + bonus + " [gold]");
            btn.transform.FindChild("PriceButton").FindChild("ButtonLabel").GetComponent<UILabel>().text = goldPack.Ruby + " [ruby]";

			i++;
		}
		
		// This is false only in the editor outside play mode, so the handler is not bound while
		// the scene is being edited.
		if (Application.isPlaying || !Application.isEditor)
		{
			// Pressing animButton replays the entry animation.
			UIEventListener.Get(animButton).onClick = delegate { InitButtons(); };
        }

	}

	protected override void AfterStartAnimation()
	{
		InitButtons();
	}
	
	protected override void BeforeClose()
	{
		foreach (BuyGoldButton btn in buyGold)
		{
			panels.Add(btn.GetComponent<UIPanel>());
		}
	}

	
	private void InitButtons()
	{
		if (Application.isPlaying || !Application.isEditor)
		{
			TweenAlpha twa = null;
			int i = 0;

            foreach (BuyGoldButton btn in buyGold)
			{
				btn.GetComponent<UIPanel>().alpha = 0;
				NGUITools.SetActive(btn.gameObject, true);
				// Each button starts 0.1 s after the one before it and moves from (0, 0, -10) to
				// its layout position. For example, the fourth button (i = 3) waits 0.3 s and
				// finishes at 0.6 s.
				TweenPosition tp = TweenPosition.Begin(btn.gameObject, animTime, btn.transform.localPosition);
				tp.from = new Vector3(0, 0, -10);
				tp.method = moveMethod;
				tp.delay = delay * i;
				TweenAlpha ta = TweenAlpha.Begin(btn.gameObject, animTime, 1);
				ta.from = 0;
				ta.delay = delay * i;
				// Keeps the last tween, which starts last and so ends last.
				twa = ta;
				i++;
			}
			
			if (twa != null)
			{
				// Set replaces any earlier handler, and true marks this one as one-shot.
				EventDelegate.Set(twa.onFinished, delegate
				                  {
					int j = 0;
					AddActions();
					
                    foreach (BuyGoldButton btn in buyGold)
					{
						foreach (UIButton but in btn.GetComponents<UIButton>())
						{
							if (but.tweenTarget.name != "ButtonLabel")
							{
							}
						}
						j++;
                    }
				}, true);
			}
        }
	}

    private void AddActions()
	{
		int i = 0;

		foreach (GoldPackConfig pack in RubySetup.GoldExchangeRates)
		{
#pragma warning disable 618
			buyGold[i].SetPack(this, pack);
#pragma warning restore 618
			
			i++;
		}
	}

	private void Prepare()
	{
		foreach (BuyGoldButton btn in buyGold)
		{
			btn.GetComponent<UIPanel>().alpha = 0;
		}
	}
}
