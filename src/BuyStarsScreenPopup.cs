/*
 * Shows a grid of star packages, each paired by index with an entry in
 * RubySetup.StarsExchangeRates. ManualStart fills each item's price, star amount and bonus and
 * hides the items. InitButtons then fades and slides them in one after another. Click handlers are
 * bound by AddActions only when the last fade ends, and animButton replays the animation. A
 * purchase calls the integration layer, which either confirms and closes or opens BuyScreenNew.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BuyStarsScreenPopup : IngamePopup {

	public List<GameObject> buyGold;
	public GameObject animButton;
	public Action onConvert;

	float delay = .1f;
	float animTime = .3f;
	UITweener.Method moveMethod = UITweener.Method.EaseOut;

	public static void ShowPopup(Action onClose = null, Action onConvert = null){
		IngamePopup popup = PrefabLibrary.GetPopup(typeof(BuyStarsScreenPopup));
		if(popup != null){
			BuyStarsScreenPopup newPopup = NGUITools.AddChild(GuiBase.GetPopupParent(), popup.gameObject).GetComponent<BuyStarsScreenPopup>();
			// The panels are zeroed before the animation starts so the items do not flash at full
			// opacity before their fade begins.
			newPopup.Prepare();
			newPopup.StartAnimation();
			
			newPopup.onClose = onClose;
			newPopup.onConvert = onConvert;
		}else{
			Debug.Log ("BuyStarsScreenPopup not found!");
		}
	}

	void Prepare(){
		foreach(GameObject go in buyGold){
			UIPanel panel = go.GetComponent<UIPanel>();
			panel.alpha = 0;
		}
	}

	protected override void ManualStart(){
		// buyGold[i] is paired with StarsExchangeRates[i], so there must be at least as many rates
		// as items.
		for(int i=0;i < buyGold.Count; i++){
			GameObject go = buyGold[i];
			KeyValuePair<int, int> curStarRate = RubySetup.StarsExchangeRates[i];
			NGUITools.SetActive(go, false);
			
			// The bonus is the stars granted beyond what the rubies buy at the base ratio, using
			// integer division. With Key 100, Value 180 and a ratio of 2, the bonus is 100 - 90 =
			// 10 and money is 90.
			int bonus = curStarRate.Key - curStarRate.Value/RubySetup.StarToRubyRatio;
			int money = curStarRate.Key - (bonus > 0 ? bonus : 0);

			// With no real bonus, one star is moved from money into a shown +1 bonus. With Key 50,
			// Value 100 and a ratio of 2, this shows 49 plus a +1 bonus.
			if(bonus <= 0){
				money += bonus-1;
				bonus = 1;
			}

			Transform bonusContainer = go.transform.FindChild("BonusButton");
			if(bonusContainer != null){
				if(bonus > 0){
					bonusContainer.FindChild("BonusLabel").GetComponent<UILabel>().text = "+"+bonus+" [star]";
				} else {
					NGUITools.SetActive( bonusContainer.gameObject, false );
				}
			} else {
				// Without a bonus container the bonus is folded back into the money label, so the
				// label shows the full Key.
				money += bonus;
			}

			go.transform.FindChild("Money").GetComponent<UILabel>().text = money + " [star]";
			go.transform.FindChild("PriceButton").FindChild("ButtonLabel").GetComponent<UILabel>().text = curStarRate.Value+" [ruby]";

		}
		
		// The replay handler is wired only while playing or in a build, not in editor edit mode.
		if(Application.isPlaying || !Application.isEditor){
		UIEventListener.Get(animButton).onClick = delegate(GameObject go) {
				InitButtons();
		    };
		}
	}

	protected override void AfterStartAnimation(){		
		InitButtons();
	}

	protected override void BeforeClose(){
		foreach(GameObject go in buyGold){
			// Each item's UIPanel is added to the inherited panels list before the close runs.
			panels.Add( go.GetComponent<UIPanel>() );
		}
	}

	void InitButtons(){
		if(Application.isPlaying || !Application.isEditor){
			TweenAlpha lastTweenAlpha = null;
			int index = 0;
			foreach(GameObject go in buyGold){
				UIPanel panel = go.GetComponent<UIPanel>();
				panel.alpha = 0;
				NGUITools.SetActive(go, true);
				// Each item moves from z -10 to its layout position and fades in, with a delay of
				// 0.1 × index, so three items start at 0, 0.1 and 0.2 seconds.
				TweenPosition ps = TweenPosition.Begin(go, animTime, go.transform.localPosition);
				ps.from = new Vector3(0,0,-10);
				ps.method = moveMethod;
				ps.delay = delay * index;

				TweenAlpha ta = TweenAlpha.Begin(go, animTime, 1);
				ta.from = 0f;
				ta.delay = delay * index;
				lastTweenAlpha = ta;

				index++;
			}

			if(lastTweenAlpha != null){
				// The last fade ends after all the others, so clicks are bound only when the whole
				// row is visible, and the one-shot flag stops the handler from repeating.
				EventDelegate.Set( lastTweenAlpha.onFinished, delegate {
					AddActions();
				}, true);
			}

		}
	}

	void AddActions(){
		for(int i=0;i < buyGold.Count; i++){
			
			GameObject go = buyGold[i];
			// The key is copied into a local inside the loop so each click handler keeps its own
			// package instead of sharing the loop index.
			int starsKey = RubySetup.StarsExchangeRates[i].Key;
			UIEventListener.Get(go).onClick = delegate(GameObject st) {
				BuyStarsForRubies(starsKey);
			};
		}		
	}

	void BuyStarsForRubies(int starsKey){		
		if(Integration.ConvertRubiestoStarsWithBonus(starsKey)){
			if(onConvert == null){
				// Close is passed as the notice's callback, so this popup closes when the notice
				// is dismissed.
				SmallItemPopup.ShowPopup("star-icon", string.Format(Localization.Get("GotStars"), starsKey), Close );
			} else {
				onConvert();
				Close();
			}
		}else{
			BuyScreenNew.ShowPopup();
		}
	}
	
	
}
