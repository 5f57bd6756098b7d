/*
 * Explains what a locked campaign still needs and offers ways to meet it. ShowPopup opens the
 * popup only while the campaign's level requirements are unmet; otherwise it runs the given action
 * at once. SetCampaign fills the ruby, friends and ruby-card panels from those requirements, and
 * InitButtons wires whichever buttons the prefab assigns. The buttons invite friends, buy the
 * campaign unlocker with rubies, open the ruby shop or buy a premium account, and each one closes
 * the popup. Fits guards both the opening and the result of the purchase.
 */
using UnityEngine;
using System;

public class CampaignUnlockPopup : IngamePopup
{
	public UILabel PopupName;
	public UILabel PopupDescr;
	public UIButton RubyButton;
	public UIButton VipButton;
	public UIButton InviteFriendsButton;
	public UIButton BuyCampaignButton;
	public UILabel vipButtonLabel;

	public UILabel rubyPanelName;
	public UILabel rubyPanelDescr;
	public UILabel friendsPanelName;
	public UILabel friendsPanelDescr;
	public UILabel buyCampaignsDescr;

	private Campaign currentCampaign;
	private LevelRequirements levelRequirements;

	private void UpdateRubiesAndFriends()
	{
		// This is passed as the ruby shop's callback. It refreshes the panels while the campaign
		// stays locked and closes the popup once the campaign's state changes.
		if (ProgressLogic.GetCampaignUnlockState(currentCampaign) == UnlockState.RequirementsNotMet)
		{
			LevelRequirements levelRequirements =  CampaignConfig.GetCampaign(currentCampaign).levelRequirements;
			if (levelRequirements.IsRuby())
			{
				// Shows the player's current rubies against the required amount.
				rubyPanelName.text = string.Format(Localization.Get("rubyPanelName"), Wealth.Get(WealthType.RUBIES), levelRequirements.GetRuby());
				rubyPanelDescr.text = string.Format(Localization.Get("rubyPanelDescr"), levelRequirements.GetRuby());
			}
			if (levelRequirements.IsFriends())
			{
				friendsPanelName.text = string.Format(Localization.Get("friendsPanelName"), Friends.GetFriendsCount(), levelRequirements.GetFriends());
				friendsPanelDescr.text = string.Format(Localization.Get("friendsPanelDescr"), levelRequirements.GetFriends());
			}
		} else
		{
			Close();
		}
	}

	internal void SetCampaign(Campaign campaign)
	{
        currentCampaign = campaign;

		// Starting from LevelRequirementsNone gives the checks below an object to query even when
		// the campaign or config lookup fails.
		levelRequirements = new LevelRequirementsNone();
		if (!CampaignSetup.Campaigns.ContainsKey(currentCampaign))
		{
			Debug.LogError("CampaignSetup not contains:" + currentCampaign);
        }  else
		{
			CampaignConfig campaignConfig = CampaignConfig.GetCampaign(currentCampaign);
			if (campaignConfig == null)
			{
				Debug.LogError("campaignConfig is null");
			}
			else
			{
				levelRequirements = CampaignConfig.GetCampaign(currentCampaign).levelRequirements;
			}
		}

		// Each panel is filled only for the requirement kinds this campaign uses. The other panels
		// keep their prefab text.
		if (levelRequirements.IsRuby())
		{
			rubyPanelName.text = string.Format(Localization.Get("rubyPanelName"), Wealth.Get(WealthType.RUBIES), levelRequirements.GetRuby());
			rubyPanelDescr.text = string.Format(Localization.Get("rubyPanelDescr"), levelRequirements.GetRuby());
		}
		if (levelRequirements.IsFriends())
		{
			friendsPanelName.text = string.Format(Localization.Get("friendsPanelName"), Friends.GetFriendsCount(), levelRequirements.GetFriends());
			friendsPanelDescr.text = string.Format(Localization.Get("friendsPanelDescr"), levelRequirements.GetFriends());
		}

        // Buy campaign with ruby card
		if (levelRequirements.IsArtifact() && levelRequirements.GetArtifact() == ArtifactKind.UnlockerRuby)
		{
			// The price comes from RubySetup.CampaignUnlockerPrice, the same amount BuyCampaign
			// charges.
			buyCampaignsDescr.text = string.Format(Localization.Get("buyCampaignsDescr"), RubySetup.CampaignUnlockerPrice + " [ruby]");
		}

		if (levelRequirements.IsArtifact() && levelRequirements.GetArtifact() != ArtifactKind.UnlockerRuby)
		{
		}

	}

    void BuyCampaign(Action onCompleted = null)
    {
        Debug.Log("BuyCampaign");
        // Spends the unlocker price on the requirement's artifact. A false result opens
        // BuyScreenNew.
        if (Wealth.BuyArtifactForRubies(RubySetup.CampaignUnlockerPrice, levelRequirements.GetArtifact()))
        {
            // onCompleted runs only if the purchase actually makes the campaign fit its
            // requirements.
            if (Fits(currentCampaign) && onCompleted != null)
                onCompleted();
        } else
        {
            BuyScreenNew.ShowPopup();
        }
    }

    void InitButtons()
    {
        // Buttons the prefab leaves unassigned are skipped, so one prefab can show any subset of
        // them.
        if (InviteFriendsButton != null)
        {
            UIEventListener.Get(InviteFriendsButton.gameObject).onClick = delegate { Friends.InviteFriends(); Close(); };
        }

        if (BuyCampaignButton != null)
        {
            UIEventListener.Get(BuyCampaignButton.gameObject).onClick = delegate { BuyCampaign(Close); };
        }

        if (RubyButton != null)
        {
            UIEventListener.Get(RubyButton.gameObject).onClick = delegate
            {
                // UpdateRubiesAndFriends is handed to the shop as its callback.
                BuyScreenNew.ShowPopup(UpdateRubiesAndFriends);
                Close();
            };
        }

        if (VipButton != null) UIEventListener.Get(VipButton.gameObject).onClick = delegate { Payments.Purchase(PurchaseKind.premium_account); Close(); };
    }

	/// <summary>
	/// Lets callers check whether the prefab exists, since ShowPopup does not check.
	/// </summary>
	public static bool PopupExists()
	{
        return PrefabLibrary.GetPopup(typeof(CampaignUnlockPopup)) != null;
	}

    public static void ShowPopup(Campaign campaign, Action action = null)
    {
        // A campaign that already fits never shows the popup. In that case the action runs right
        // away and onClose is never set.
        if (!Fits(campaign))
        {
            IngamePopup prefab = PrefabLibrary.GetPopup(typeof (CampaignUnlockPopup));
            CampaignUnlockPopup popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<CampaignUnlockPopup>();
            popup.SetCampaign(campaign);
            popup.onClose = action;
            popup.InitButtons();
            popup.StartAnimation();
        } else
        {
            Debug.Log("Campaign already fits level requirements!");
            if (action != null)
                action();
        }

    }

	/// <summary>
	/// Logs and returns false when the campaign is missing from CampaignSetup or has no config, so
	/// such a campaign counts as locked.
	/// </summary>
	private static bool Fits(Campaign currentCampaign)
	{
		if (!CampaignSetup.Campaigns.ContainsKey(currentCampaign))
		{
			Debug.LogError("CampaignSetup not contains:" + currentCampaign);
			return false;
		}

		CampaignConfig campaignConfig = CampaignConfig.GetCampaign(currentCampaign);
		if (campaignConfig == null)
		{
			Debug.LogError("campaignConfig is null");
			return false;

		}
		LevelRequirements levelRequirements = campaignConfig.levelRequirements;
		return levelRequirements.Fits(currentCampaign);
	}
}
