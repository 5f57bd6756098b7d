/*
 * Fills one purchase tile in a buy screen from the data Payments returns for a PurchaseKind, and
 * hands clicks on the tile back to a caller as that kind. CheckObjects looks up any child widgets
 * left unassigned. Init then places the tile, sets the amount, bonus and price texts, the currency
 * icon, the ad-bonus badge and the blue or red highlight. SetPopup must be called before Init
 * whenever horizontalButtons is true, because Init reads wideScreen from the stored popup.
 * SetAction can be called at any time and sends the kind stored by the latest Init.
 */
using UnityEngine;

public class BuyScreenButton : MonoBehaviour 
{
	PurchaseKind currentItemType;
	
	public UILabel       additionalBonusLabel;
	public UILabel       BonusLabelName;
	public UISprite		 paymentIcon;
	public GameObject 	 dialogBlue;
	public GameObject	 dialogRed;
	public UILabel		 productLabel;
	public Transform	 bonusButton;
	public UILabel		 bonusLabel;
	public UILabel		 priceLabel;
	internal    bool 	 isPopular;
	internal    bool	 isLast;
	public      bool	 simplePrices;
	BuyScreenNew buyScreenPopup;
	
	public int horizontalWidth = 260;
	public int horizontalHeight = 290;
	
	
	/// <summary>
	/// Finds each widget by its fixed child path, but only where the inspector left the field null.
	/// The bonusButton lookup must come before the bonusLabel lookup, since bonusLabel is searched
	/// under bonusButton.
	/// </summary>
	void CheckObjects()
	{
		if(paymentIcon == null)
		{
			paymentIcon = transform.FindChild("PriceButton").FindChild("ButtonBack").FindChild("ButtonIcon").GetComponent<UISprite>();
		}
		
		if(dialogBlue == null)
		{
			dialogBlue = transform.FindChild("DialogTweenBlue").gameObject;
		}
		
		if(dialogRed == null)
		{
			dialogRed = transform.FindChild("DialogTweenRed").gameObject;
		}
		
		if(productLabel == null)
		{
			productLabel = transform.FindChild("Money").GetComponent<UILabel>();
		}
		
		if(bonusButton == null)
		{
			bonusButton = transform.FindChild("BonusButton");
		}
		
		if(bonusLabel == null)
		{
			bonusLabel = bonusButton.FindChild("ButtonBack").FindChild("ButtonBackGlow").FindChild("BonusLabel").GetComponent<UILabel>();
		}
		
		if(priceLabel == null)
		{
			priceLabel = transform.FindChild("PriceButton").FindChild("ButtonBack").FindChild("ButtonLabel").GetComponent<UILabel>();
		}
	}
	
	/// <summary>
	/// The tile begins at alpha 0 on whichever of UIPanel and UIWidget it has. In the vertical
	/// layout, rows are 90 apart and centred on zero: with total = 5, index 0 sits at y = 180,
	/// index 2 at 0 and index 4 at -180.
	/// </summary>
	public void Init(        PurchaseKind itemType,
	                     	 int index,
	                 		 float lowestRatio,
	                 		 int total, bool horizontalButtons = false)
	{
		CheckObjects();
		
		currentItemType = itemType;
		
		// Disable alpha
		UIPanel alphaPanel = gameObject.GetComponent<UIPanel>();
		
		if ( alphaPanel != null)
			alphaPanel.alpha = 0;
		
		UIWidget alpha = gameObject.GetComponent<UIWidget>();
		
		if ( alpha != null)
			alpha.alpha = 0;
		
		if(horizontalButtons)
		{
			int cols = 3;
			if(buyScreenPopup.wideScreen)
			{
				cols = 3;
			}
			else
			{
				cols = 2;
			}
			// Items are laid out in a grid. With two columns, index = 3 is column 1, row 1, which is
			// (260, -290).
			transform.localPosition = new Vector3( 0      	   + (index % cols)*horizontalWidth,
			                                       0           - (index / cols)*horizontalHeight,
			                                       0
			                                     );
		}
		else
			transform.localPosition = new Vector3( 0,
			                                       -(index - (total-1)/2.0f)*90,
			                                       0
			                                     );
		
		int   platinum      = Payments.GetItemBaseValue(currentItemType);
		int   bonusPlatinum = Payments.GetItemBonusValue(currentItemType);
		float priceFloat    = Payments.GetItemPriceFloat(currentItemType);
		
		string price        = Payments.GetItemPrice(currentItemType);
		
		// When the store gives back an empty price string, the numeric price is shown as plain
		// text instead.
		if(price == "")
			price = "" + priceFloat;
		
		if(simplePrices)
		{
			productLabel.text   = (platinum + bonusPlatinum) + "";
			
			if(bonusPlatinum > 0)
			{
				NGUITools.SetActive(bonusButton.gameObject, true);

				// The percentage is the bonus over the base amount, truncated. For example, 30
				// bonus on 120 base gives (int)(0.25 * 100) = 25.
				bonusLabel.text     = string.Format(Localization.Get("BonusFree"), (int)((bonusPlatinum/(float)platinum)*100));
			}
			else
			{
				NGUITools.SetActive(bonusButton.gameObject, false);
			}
		}
		else
		{
			
			if(bonusPlatinum > 0)
			{
				NGUITools.SetActive(bonusButton.gameObject, true);
				
				productLabel.text = (platinum) + " [ruby]";
				
				if(horizontalButtons)
				{
					bonusLabel.text = "+" + bonusPlatinum + " [rubysmall]";
				}
				else
				{
					bonusLabel.text = "+" + bonusPlatinum + " [ruby]";
				}
			}
			else
			{
				NGUITools.SetActive(bonusButton.gameObject, false);
				productLabel.text = (platinum) + " [ruby]";
			}
		}
		
		print("godl ? " + platinum );
		
		priceLabel.text = price;
		
		string paymentIconString = Payments.GetPartnerCurrencyIcon();
		
		SdUtils.SetSpriteName(paymentIcon.gameObject, paymentIconString);
		
		if(simplePrices)
		{
			// The ad-bonus badge is hidden if ads are not being shown now, if the pack holds under
			// 100, or if the "noads" preference is 1. With simple prices, the badge's parent
			// object is toggled; otherwise the badge is swapped with BonusLabelName.
			if( !ZenmerexHelper.ShowAdsNow() || platinum < 100 || PlayerPrefs.GetInt("noads") == 1)
			{
				NGUITools.SetActive(additionalBonusLabel.transform.parent.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(additionalBonusLabel.transform.parent.gameObject, true);
			}
		}
		else
		{
			if(additionalBonusLabel != null && BonusLabelName != null)
			{
				if( !ZenmerexHelper.ShowAdsNow()|| platinum < 100 || PlayerPrefs.GetInt("noads") == 1)
				{
					NGUITools.SetActive(additionalBonusLabel.gameObject, false);
					NGUITools.SetActive(BonusLabelName.gameObject, true);
				}
				else
				{
					NGUITools.SetActive(additionalBonusLabel.gameObject, true);
					NGUITools.SetActive(BonusLabelName.gameObject, false);
				}
			}
		}
		
		
		if(currentItemType == PurchaseKind.purchase_120_rubies)
		{
			NGUITools.SetActive(dialogBlue, true);
			isPopular = true;
		}
		else
		{
			NGUITools.SetActive(dialogBlue, false);
		}
		
		// Runs after the popular check, so the last tile always shows red with blue hidden, even
		// for the popular pack. isPopular stays true in that case.
		if(total-1 == index)
		{
			isLast = true;
			NGUITools.SetActive(dialogBlue, false);
			NGUITools.SetActive(dialogRed, true);
		}
		else
		{
			NGUITools.SetActive(dialogRed, false);	
		}
	}
	
	/// <summary>
	/// Replaces any earlier click handler. The lambda reads currentItemType at click time, so a
	/// later Init changes the kind that gets sent.
	/// </summary>
	public void SetAction(System.Action<PurchaseKind> action)
	{
		UIEventListener.Get(gameObject).onClick = (go) => action(currentItemType);
	}

	public void SetPopup(BuyScreenNew buyScreenNew) 
	{
		buyScreenPopup = buyScreenNew;
	}
}
