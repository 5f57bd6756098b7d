/*
 * Shows the partner share icon on this object's UISprite, refreshed on Awake and on each enable.
 * An empty icon name deactivates this object, since the sprite lives on it.
 */
using UnityEngine;

public class SocialNetworkIcon : MonoBehaviour
{
	private UISprite sprite;

	private void Awake()
	{
		this.sprite = base.GetComponent<UISprite>();
		this.UpdateIcon();
	}

	private void UpdateIcon()
	{
		string partnerShareIcon = Share.GetPartnerShareIcon();
		if (partnerShareIcon != string.Empty)
		{
			SdUtils.SetSpriteName(this.sprite.transform, partnerShareIcon);
		}
		else
		{
			NGUITools.SetActive(this.sprite.gameObject, false);
		}
	}

	private void OnEnable()
	{
		this.UpdateIcon();
	}
}
