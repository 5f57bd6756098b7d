using UnityEngine;

public class SocialNetworkIcon : MonoBehaviour
{
	private UISprite uISprite;

	private void Awake()
	{
		this.uISprite = base.GetComponent<UISprite>();
		this.UpdateIcon();
	}

	private void UpdateIcon()
	{
		// An empty name hides this object. Its own OnEnable cannot bring it back, so it stays
		// hidden until something else re-enables it.
		string partnerShareIcon = Share.GetPartnerShareIcon();
		if (partnerShareIcon != string.Empty)
		{
			SdUtils.SetSpriteName(this.uISprite.transform, partnerShareIcon);
		}
		else
		{
			NGUITools.SetActive(this.uISprite.gameObject, false);
		}
	}

	private void OnEnable()
	{
		this.UpdateIcon();
	}
}
