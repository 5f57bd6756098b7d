/*
 * Test scene that builds a button for each popup type and opens that popup with sample data on
 * click. Awake turns on cheats, fake friends and fake purchases, wires integration callbacks to
 * test helpers and picks a level. It then fills the actions map and a matching buttonList keyed by
 * the same Type. A second set of buttons, one per PrefabConfig, switches the prefab library to
 * that config, and SetPrefabConfig then enables only the buttons whose popup that config provides.
 * An extra button replays random gift responses one after another.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupsTest : MonoBehaviour {
	public GameObject right;
	public UIButton button;
	public LevelConfig devLevel;
	public UITable table;
	/// <summary>
	/// Each non-null entry gets a switch button. The first entry is loaded at the end of Awake, so
	/// the list must hold at least one item and that item must not be null.
	/// </summary>
	public List<PrefabConfig> prefabConfig = new List<PrefabConfig>();
	
	/// <summary>
	/// Maps a popup type to a lambda that opens it with sample arguments. Its keys also drive
	/// button creation and the enable pass in SetPrefabConfig.
	/// </summary>
	private Dictionary<Type, Action> actions;
	/// <summary>
	/// Holds the button created for each actions key, plus one under typeof(GuiBase) for the gift
	/// replay, which SetPrefabConfig never touches since it only walks actions.
	/// </summary>
	private Dictionary<Type, UIButton> buttonList;

	private void Awake() {
		// Sets the global test switches and a LoginData built from a new LoginToken before
		// Integration.Init runs further down.
		GuiBase.ResizeScreen();
		GlobalSetup.cheats = true;
		GlobalSetup.fakeFriends = true;
		GlobalSetup.fakePurchases = true;
		LoginToken loginToken = new LoginToken();
		Auth.loginData = new LoginData(loginToken);
		foreach (var config in prefabConfig) {
			if (config != null) {
				// Config buttons are cloned from the same template as the popup buttons but
				// parented to right, and each is labelled with its config's name.
				var uiButton = NGUITools.AddChild(right, button.gameObject).GetComponent<UIButton>();
				NGUITools.SetActive(uiButton.gameObject, true);
				uiButton.GetComponentInChildren<UILabel>().text = config.name.ToString();
				EventDelegate.Set(uiButton.onClick, () => SetPrefabConfig(config));
			}
		}
		// These callbacks are assigned before Integration.Init, so they are already in place when
		// it runs.
		IntegrationCallbacks.OnProgressReady = GuiTestUtils.OnProgressReady;
		IntegrationCallbacks.OnLoginFailed = GuiTestUtils.OnLoginFailed;
		IntegrationCallbacks.OnConnectionFailed = GuiTestUtils.OnConnectionFailed;
		IntegrationCallbacks.OnLoadFromBackup = GuiTestUtils.OnLoadFromBackup;
		IntegrationCallbacks.OnFriendsReceived = GuiTestUtils.OnFriendsReceived;
		IntegrationCallbacks.OnPaymentSystemInit = GuiTestUtils.OnPaymentSystemInit;
		IntegrationCallbacks.SyncAllLoginButtons = GuiTestUtils.SyncAllLoginButtons;
		IntegrationCallbacks.ShowGiftsAndBonusesPopup = GuiTestUtils.ShowGiftsAndBonusesPopup;		
		Integration.Init();
		// Game logic is random; the level comes from the inspector field when set, otherwise from
		// GuiTestUtils.GetDevLevel.
		The.gameLogic = GuiTestUtils.GenerateRandomGameLogic();
		if (devLevel == null) {
			The.level = GuiTestUtils.GetDevLevel();
		} else {
			The.level = devLevel;
		}
		PartnerSetup.currentPartnerConfig.realMoneyPurchaseDisabled = false;
		actions = new Dictionary<Type, Action>();
		buttonList = new Dictionary<Type, UIButton>();
		actions.Add(typeof(CampaignUnlockPopup), () => CampaignUnlockPopup.ShowPopup(The.level.Campaign));
		actions.Add(typeof(BuyGoldBigScreenNew), () => BuyGoldBigScreenNew.ShowPopup());
		actions.Add(typeof(BuyGoldScreenNew), () => BuyGoldScreenNew.ShowPopup(1));
		actions.Add(typeof(BuyStarsPopup), () => BuyStarsPopup.ShowPopup());
		actions.Add(typeof(BuyStarsScreenPopup), () => BuyStarsScreenPopup.ShowPopup());
		actions.Add(typeof(NotEnoughGoldPopup), () => NotEnoughGoldPopup.ShowPopup());
		actions.Add(typeof(InviteFriendsSimplePopup), () => InviteFriendsSimplePopup.ShowPopup());
		actions.Add(typeof(LoginPopup), () => LoginPopup.ShowPopup());
		actions.Add(typeof(TutorialPopup), () => TutorialPopup.ShowPopup());
		actions.Add(typeof(LifeAndPremiumPopup), () => LifeAndPremiumPopup.ShowPopup());
		actions.Add(typeof(LifePopup), () => LifePopup.ShowPopup());
		actions.Add(typeof(VipPopup), () => VipPopup.ShowPopup());
		actions.Add(typeof(DifficultySelectorPopup), () => DifficultySelectorPopup.ShowPopup(The.level));
		actions.Add(typeof(GiftNotSentInvitePopup), () => GiftNotSentInvitePopup.ShowPopup());
		actions.Add(typeof(GiftNotSentTimerPopup), () => GiftNotSentTimerPopup.ShowPopup());
		actions.Add(typeof(GiftSentPopup), () => GiftSentPopup.ShowPopup());
		actions.Add(typeof(MultipleGiftSentPopup), () => MultipleGiftSentPopup.ShowPopup());
		actions.Add(typeof(PickAFriendPopup), () => PickAFriendPopup.ShowPopup());
		actions.Add(typeof(AskMassGiftPopup), () => AskMassGiftPopup.ShowPopup());
		actions.Add(typeof(BuyScreenNew), () => BuyScreenNew.ShowPopup());
		actions.Add(typeof(BuySpellPopup), () => BuySpellPopup.ShowPopup(GuiTestUtils.GetRandomSpellKind()));
		actions.Add(typeof(CompletedGamePopup), () => CompletedGamePopup.ShowPopup());
		actions.Add(typeof(ConfirmPopup), () => ConfirmPopup.ShowPopup("Header", "Button", null, null));
		actions.Add(typeof(DailyBonusPopup), () => DailyBonusPopup.ShowPopup(GuiTestUtils.GetRandomBonus (BonusType.PER_DAY_CHAINED)));
		actions.Add(typeof(LanguagePickerPopup), () => LanguagePickerPopup.ShowPopup());
		actions.Add(typeof(LoseLevelPopup), () => LoseLevelPopup.ShowPopup(LostCondition.MovesOut, null));
		actions.Add(typeof(MissionPopup), () => MissionPopup.ShowPopup(The.level));
		actions.Add(typeof(QuitMissionPopup), () => QuitMissionPopup.ShowPopup());
		actions.Add(typeof(RateGamePopup), () => RateGamePopup.ShowPopup());
		// One random gift list is created here and shared by the received and requested gift
		// lambdas, each picking a random response from it at click time.
		List<GiftResponse> gifts = GuiTestUtils.GetRandomGifts();
		actions.Add(typeof(ReceivedGiftPopup), () => ReceivedGiftPopup.ShowPopup(GuiTestUtils.GetRandomGiftResonse(gifts), gifts));
		actions.Add(typeof(RequestGiftPopup), () => RequestGiftPopup.ShowPopup(GuiTestUtils.GetRandomGiftResonse(gifts), gifts));
		actions.Add(typeof(SendGiftPopup), () => SendGiftPopup.ShowPopup(FriendsTest.GetRandomFriendInfo()));
		actions.Add(typeof(SendMassGiftPopup), () => SendMassGiftPopup.ShowPopup());
		actions.Add(typeof(SpellPopup), () => SpellPopup.ShowPopup(GuiTestUtils.GetRandomSpellKind()));
		actions.Add(typeof(WinLevelPopup), () => WinLevelPopup.ShowPopup(null, null, null, null));
		actions.Add(typeof(BonusPopupArtifact), () => BonusPopupArtifact.ShowPopup(GuiTestUtils.GetRandomBonus(BonusType.PER_DAY)));
		actions.Add(typeof(BonusPopupGold), () => BonusPopupGold.ShowPopup(GuiTestUtils.GetRandomBonus(BonusType.PER_DAY)));
		actions.Add(typeof(BonusPopupLife), () => BonusPopupLife.ShowPopup(GuiTestUtils.GetRandomBonus(BonusType.PER_DAY)));
		actions.Add(typeof(BonusPopupRuby), () => BonusPopupRuby.ShowPopup(GuiTestUtils.GetRandomBonus(BonusType.PER_DAY)));
		actions.Add(typeof(BonusPopupStars), () => BonusPopupStars.ShowPopup(GuiTestUtils.GetRandomBonus(BonusType.PER_DAY)));
		actions.Add(typeof(PaymentErrorPopup), () => PaymentErrorPopup.ShowPopup());
		actions.Add(typeof(FriendProfilePopup), () => FriendProfilePopup.ShowFriendProfilePopup(FriendsTest.GetRandomFriendInfo()));
		actions.Add(typeof(LevelPausePopup), () => LevelPausePopup.ShowPopup(The.level));
		actions.Add(typeof(LiveLostPopup), () => LiveLostPopup.ShowPopup(LostCondition.TimeOut, 4, false, null));
		actions.Add(typeof(LevelEditorPopup), () => LevelEditorPopup.ShowPopup());
		actions.Add(typeof(PremiumPopup), () => PremiumPopup.ShowPopup());
		actions.Add(typeof(WorldMapPopup), () => WorldMapPopup.ShowPopup(Campaign.FirstCampaign, false));
		actions.Add(typeof(CampaignSelectionScreen), () => CampaignSelectionScreen.ShowPopup(false));
		actions.Add(typeof(GiftCardPopup), () => GiftCardPopup.ShowPopup());
		actions.Add(typeof(InviteFriendsPopup), () => InviteFriendsPopup.ShowPopup(FriendsTest.GetRandomFriendInfos(), InvitedFriendsTestReturn));
		actions.Add(typeof(PopupBlockedPopup), () => PopupBlockedPopup.ShowPopup("Chrome"));
		actions.Add(typeof(ReportBugPopup), () => ReportBugPopup.ShowPopup());
		actions.Add(typeof(SmallItemPopup), () => SmallItemPopup.ShowPopup("big-gold-coin", "You ve got mail!"));
		actions.Add(typeof(WaitingForSharePopup), () => WaitingForSharePopup.ShowPopup());
		actions.Add(typeof(WaitingRubyPopup), () => WaitingRubyPopup.ShowPopup());
		// The template itself is hidden and only its clones are activated, so just the copies
		// show.
		NGUITools.SetActive(button.gameObject, false);
		foreach (var popup in actions) {
			Type key = popup.Key;
			var uiButton = NGUITools.AddChild(gameObject, button.gameObject).GetComponent<UIButton>();
			NGUITools.SetActive(uiButton.gameObject, true);
			buttonList.Add(key, uiButton);
			uiButton.GetComponentInChildren<UILabel>().text = key.ToString();
			// Copying the value into a loop-local gives each click handler its own action.
			Action value = popup.Value;
			EventDelegate.Set(uiButton.onClick, () => value());
		}
		// This button replays gift responses. It uses GuiBase as its buttonList key because that
		// type is not among the popup keys, so Add does not hit a duplicate.
		UIButton giftResponsePopups = NGUITools.AddChild(gameObject, button.gameObject).GetComponent<UIButton>();
		NGUITools.SetActive(giftResponsePopups.gameObject, true);
		buttonList.Add(typeof(GuiBase), giftResponsePopups);
		giftResponsePopups.GetComponentInChildren<UILabel>().text = "GiftResponsePopups";
		EventDelegate.Set(giftResponsePopups.onClick, () => {
			// Each click resets the list of shown gift types and draws a fresh random gift list
			// before starting the chain.
			GuiBase.shownGiftPopupsList = new List<GiftType>();
			Friends.currentGifts = GuiTestUtils.GetRandomGifts();
			recheckGiftsAndBonuses();
		});
		LanguageUtils.ChangeLanguage("English");
		Saves.LoadSaveOrCreateNew();
		// Loads the first config, which also sets each popup button's enabled state; an empty
		// prefabConfig throws here.
		SetPrefabConfig(prefabConfig[0]);
	}

	/// <summary>
	/// Completion callback for InviteFriendsPopup that logs each returned friend.
	/// </summary>
	void InvitedFriendsTestReturn(List<FriendInfo> friends) {
		Debug.LogError("Returned:");
		friends.ForEach(Debug.Log);
	}

	/// <summary>
	/// Shows the first pending gift and passes itself as the continuation, so each time
	/// GiftResponsePopups calls back, the next head of Friends.currentGifts is shown. The head is
	/// removed only after the call returns, and an empty list ends the chain.
	/// </summary>
	void recheckGiftsAndBonuses() {
		if (Friends.currentGifts.Count > 0) {
			GiftResponse giftResponse = Friends.currentGifts[0];
			GuiBase.GiftResponsePopups(giftResponse, Friends.currentGifts, recheckGiftsAndBonuses);
			Friends.currentGifts.RemoveAt(0);
		}
	}
	
	private void Update() {
		// Runs every frame, so buttons added or re-enabled at any time are laid out by the table
		// without further calls.
		table.enabled = true;
		table.Reposition();
	}

	void SetPrefabConfig(PrefabConfig config) {
		// Purges the library first, so only the chosen config's prefabs remain.
		PrefabLibrary.Purge();
		Debug.Log("Adding prefab config: " + config.name);
		List<PrefabConfig> configs = new List<PrefabConfig>();
		configs.Add(config);
		PrefabLibrary.Add(configs);
		foreach (var popup in actions) {
			// A popup button is enabled only when the library, now holding this single config,
			// returns that popup type; otherwise it is disabled.
			bool isPresent = PrefabLibrary.GetPopup(popup.Key, true);
			Type type = popup.Key;
			UIButton uiButton = buttonList[type];
			if (isPresent == false) {
				UIUtils.SetEnabled(uiButton, false);
				continue;
			}
			UIUtils.SetEnabled(uiButton, true);
			continue;
		}
	}
}
