/*
 * Shows a popup that trades a computed number of rubies for gold. A caller opens it with ShowPopup
 * and then sets the amount with SetRubies or SetGold. SetRubies works out the gold and refreshes
 * the labels, and ManualStart wires the exchange button. On a click, a successful conversion
 * either shows a gold notice or runs onConvert, and a failed one opens BuyScreenNew.
 */
using UnityEngine;
using System;

public class BuyStarsPopup : IngamePopup {

	public GameObject exchangeButton;
	public UILabel rubyCount;
	public UILabel goldCount;
	public UIWidget window;
	public UILabel descr;
	public UILabel ButtonLabel;
	public UISprite ButtonBack;
	/// <summary>
	/// When set, this callback replaces the gold notice after a successful conversion and switches
	/// the button text to the exchange-and-buy wording.
	/// </summary>
	public Action onConvert;

	int rubiesExchange;
	int goldExchange;

	public static void ShowPopup(Action onClose = null, Action onConvert = null){
		IngamePopup popup = PrefabLibrary.GetPopup(typeof(BuyStarsPopup));
		if(popup != null){
			BuyStarsPopup newPopup = NGUITools.AddChild(GuiBase.GetPopupParent(), popup.gameObject).GetComponent<BuyStarsPopup>();
			newPopup.StartAnimation();

			// onClose and onConvert are assigned after StartAnimation, so both are in place only
			// once this method returns.
			newPopup.onClose = onClose;

			newPopup.onConvert = onConvert;				
		}else{
			Debug.Log ("BuyScreenNew not found!");
		}
	}

	protected override void ManualStart(){
		InitButtons();
	}

	/// <summary>
	/// The button text depends on onConvert at the moment this runs, so SetRubies or SetGold should
	/// be called after ShowPopup has set onConvert.
	/// </summary>
	void SetLabels(){
		rubyCount.text = rubiesExchange + " [ruby]";
		goldCount.text = goldExchange + " [gold]";

		if(onConvert == null){
			UIUtils.Localize(ButtonLabel, "ExchangeRubies");
			LabelSizeListener.SetButtonSize(ButtonBack, ButtonLabel, 40, 16);
		} else {
			UIUtils.Localize(ButtonLabel, "ExchangeRubiesAndBuy");
			LabelSizeListener.SetButtonSize(ButtonBack, ButtonLabel, 40, 16);
		}
	}

	public void SetRubies(int rubies){
		rubiesExchange = rubies;
		// Gold is always derived from rubies, so the two labels stay in step with the ratio.
		goldExchange = rubiesExchange * RubySetup.RubiesToGoldRatio;
		SetLabels();
	}

	internal void SetDescrKey(string descrKey){
		// The content of a non-empty key is not used; any non-empty key shows the description with
		// the "YouNeedMoreGoldDescr2" text and a 500-high window, while null or empty hides it and
		// uses 280.
		if(string.IsNullOrEmpty(descrKey)){
			NGUITools.SetActive(descr.gameObject, false);
			window.height = 280;
		} else {
			NGUITools.SetActive(descr.gameObject, true);
			UIUtils.Localize(this.descr, "YouNeedMoreGoldDescr2");
			window.height = 500;
		}
	}

	public void SetGold(int goldPrice){
		// The shortfall is clamped to at least 1, so a player who already has enough gold is still
		// offered one ruby's worth.
		int needGold = Math.Max(1, goldPrice - ProgressLogic.GetCurrentGold());
		// The float division rounds up so the gold bought covers the shortfall. If the ratio were
		// 100, a shortfall of 150 gives ceil(1.5) = 2 rubies, which is 200 gold.
		SetRubies( (int)Mathf.Ceil((needGold * 1f)/RubySetup.RubiesToGoldRatio) );
	}

	void InitButtons(Action action= null){
		UIEventListener.Get(exchangeButton).onClick = delegate(GameObject go) {

			// The ruby amount is read when the click happens, so the latest SetRubies value is the
			// one converted.
			if(Integration.ConvertRubiesToStars(rubiesExchange)){

				if(onConvert == null){
					// The popup closes only when the notice's own callback fires, after the player
					// dismisses the notice.
					SmallItemPopup.ShowPopup("gold-icon", string.Format( Localization.Get("GotGold"), rubiesExchange*RubySetup.RubiesToGoldRatio), ()=>{
						Close();
						if(action != null){
							action();
						}
					} );					
				} else {
					onConvert();
					Close();
					if(action != null){
						action();
					}
				}

			}else{				
				BuyScreenNew.ShowPopup();
			}
			
		};
		
	}


}
