/*
 * Sets the sprite to the partner currency icon on Awake and on every OnEnable. It deactivates the
 * sprite's object when that name is empty.
 */
using UnityEngine;

public class PaymentsCurrencyIcon : MonoBehaviour {
  UISprite uISprite;

  // Use this for initialization
  void Awake () {
    uISprite = GetComponent<UISprite>();
    UpdateIcon();
  }

  void UpdateIcon() {
    var currencyIcon = Payments.GetPartnerCurrencyIcon();
    if (currencyIcon != "") {
      SdUtils.SetSpriteName(uISprite.transform, currencyIcon);
    } else {
      NGUITools.SetActive(uISprite.gameObject, false);
    }
  }

  void OnEnable() {
    UpdateIcon();
  }
}
