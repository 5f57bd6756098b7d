// Lives, rubies, gold and stars, the shop, payments and ads, from the start.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Checks lives, rubies, gold, stars, the shop, payments and ads from the main menu of a TestGame.
/// Menu starts the game and waits for the play button. It then sets the life refill to 1800
/// seconds, turns store payments off and sets rubies to exactly 55, so every test starts from 5
/// lives and 55 rubies. xUnit makes a new instance for each test and calls Dispose after it.
/// Dispose puts back the refill interval read when the instance was built and turns payments off
/// again. Popup polls up to three seconds for a component and returns null if none appears; callers
/// assert on that.
/// </summary>
public class WealthTests : IDisposable
{
	/// <summary>
	/// Read when xUnit builds the instance, before the test changes the interval.
	/// </summary>
	readonly int lifeRestoreSeconds = RubySetup.LifeRestoreSeconds;

	/// <summary>The refill interval and the store's answer are static: later tests get them back as they were.</summary>
	public void Dispose()
	{
		RubySetup.LifeRestoreSeconds = lifeRestoreSeconds;
		AppStore.SetPaying(false);
	}

	static TestGame Menu()
	{
		TestGame game = new TestGame();
		Assert.True(game.RunUntil(() => TestGame.Find("MainMenuLogic/mainMenuButton/playButton") != null, 10f));
		// At 1800 seconds no life comes back during a test unless the test shortens the interval.
		RubySetup.LifeRestoreSeconds = 1800;
		AppStore.SetPaying(false);
		SetRubies(55);
		return game;
	}

	static string Counter(string type)
	{
		return TestGame.Find("MainMenuLogic/" + type + "Counter/Label").GetComponent<UILabel>().text;
	}

	static T Popup<T>(TestGame game) where T : Component
	{
		game.RunUntil(() => Object.FindObjectOfType<T>() != null, 3f);
		return Object.FindObjectOfType<T>();
	}

	static void Tap(Component c)
	{
		GameStart.Tap(c.gameObject);
	}

	static void SetRubies(int rubies)
	{
		// Spends the whole balance and then adds the target. Example: with 80 rubies,
		// SetRubies(55) consumes 80, leaving 0, then adds 55.
		Wealth.Consume(WealthType.RUBIES, Wealth.Get(WealthType.RUBIES), TransactionType.ConvertRubies);
		Wealth.Add(WealthType.RUBIES, rubies, TransactionType.BonusIncome);
	}

	[Fact]
	public void CountersShowTheWealthAndLivesComeBackAtTheirInterval()
	{
		using (TestGame game = Menu())
		{
			// The counters read in order lives, rubies, gold: 5, 55 and 0.
			Assert.Equal(new[] { "5", "55", "0" }, new[] { Counter("Life"), Counter("Ruby"), Counter("Gold") });
			Assert.NotNull(TestGame.Find("MainMenuLogic/StarCounter/Label"));
			RubySetup.LifeRestoreSeconds = 10;
			Wealth.LoseLife();
			Wealth.LoseLife();
			game.RunUntil(() => Counter("Life") == "3", 2f);
			Assert.NotNull(TestGame.Find("MainMenuLogic/LifeCounter/Timer"));
			Player.Run(9f);
			// Nine seconds into the ten-second interval, no life has come back yet.
			Assert.Equal(3, Wealth.Get(WealthType.LIVES));
			Assert.True(game.RunUntil(() => Counter("Life") == "4", 3f));
			Assert.True(game.RunUntil(() => Counter("Life") == "5", 12f));
			// At full lives the refill timer is removed.
			Assert.Null(TestGame.Find("MainMenuLogic/LifeCounter/Timer"));
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void LivesPopupBuysTheMissingLivesOrLeadsToTheShop()
	{
		using (TestGame game = Menu())
		{
			for (int i = 0; i < 3; i++)
			{
				Wealth.LoseLife();
			}
			GameStart.Tap(TestGame.Find("MainMenuLogic/LifeCounter"));
			Tap(Popup<LifeAndPremiumPopup>(game).LiveButton);
			Assert.Equal(5, Wealth.Get(WealthType.LIVES));
			// Refilling the three missing lives cost 5 rubies.
			Assert.Equal(55 - 5, Wealth.Get(WealthType.RUBIES));

			SetRubies(0);
			Wealth.LoseLife();
			LifeAndPremiumPopup.ShowPopup();
			game.RunUntil(() => Object.FindObjectsOfType<LifeAndPremiumPopup>().Length > 0, 2f);
			// Last is used because an earlier popup may still be in the scene.
			Tap(Object.FindObjectsOfType<LifeAndPremiumPopup>().Last().LiveButton);
			Assert.NotNull(Popup<BuyScreenNew>(game));
			// With no rubies, the button leads to the shop instead, and lives stay at 4.
			Assert.Equal(4, Wealth.Get(WealthType.LIVES));
		}
	}

	[Fact]
	public void ShopListsThePacksAndTheStoreRefusesThePaymentWithTheErrorPopup()
	{
		using (TestGame game = Menu())
		{
			// Cleared so that only this tap's request is recorded.
			AppStore.Purchases.Clear();
			GameStart.Tap(TestGame.Find("MainMenuLogic/RubyCounter"));
			BuyScreenNew shop = Popup<BuyScreenNew>(game);
			Assert.Equal(4, shop.buyRubyButtonList.Count);
			BuyScreenButton popular = shop.buyRubyButtonList[1];
			Assert.Equal("100 [ruby]", popular.productLabel.text);
			Assert.Equal(Payments.GetItemPrice(PurchaseKind.purchase_120_rubies), popular.priceLabel.text);
			Assert.True(popular.dialogBlue.activeSelf);
			game.RunUntil(() => popular.gameObject.activeInHierarchy, 3f);
			Tap(popular);
			Assert.Equal(new[] { "purchase_120_rubies" }, AppStore.Purchases);
			Assert.NotNull(Popup<PaymentErrorPopup>(game));
			// The refused payment shows the error popup and leaves the rubies unchanged.
			Assert.Equal(55, Wealth.Get(WealthType.RUBIES));
		}
	}

	[Fact]
	public void GoldCounterOpensTheGoldPacksAndAPackIsPaidInRubies()
	{
		using (TestGame game = Menu())
		{
			GameStart.Tap(TestGame.Find("MainMenuLogic/GoldCounter"));
			Assert.NotNull(Popup<BuyGoldBigScreenNew>(game));
			Assert.True(Integration.ConvertRubiesToGold(GoldPack.Medium));
			Assert.Equal(600, ProgressLogic.GetCurrentGold());
			// The medium pack gives 600 gold for 50 rubies, taking 55 down to 5.
			Assert.Equal(5, Wealth.Get(WealthType.RUBIES));
			Assert.True(game.RunUntil(() => Counter("Gold") == "600", 2f));
			Assert.False(Integration.ConvertRubiesToGold(GoldPack.Small));
			// With 5 rubies the small pack is refused and the gold is unchanged.
			Assert.Equal(600, ProgressLogic.GetCurrentGold());
		}
	}

	[Fact]
	public void MissingGoldIsExchangedForRubiesRoundedUp()
	{
		using (TestGame game = Menu())
		{
			BuyGoldScreenNew.ShowPopup(255, "descr");
			BuyGoldScreenNew popup = Popup<BuyGoldScreenNew>(game);
			// 255 missing gold at 10 per ruby is 25.5, which rounds up to 26.
			Assert.Equal("26 [ruby]", popup.rubyCount.text);
			GameStart.Tap(popup.exchangeButton);
			// The 26 rubies buy 260 gold, 5 more than was missing.
			Assert.Equal(260, ProgressLogic.GetCurrentGold());
			Assert.Equal(55 - 26, Wealth.Get(WealthType.RUBIES));
			Assert.NotNull(Popup<SmallItemPopup>(game));
		}
	}

	[Fact]
	public void StarsPackGivesItsStarsWithTheBonus()
	{
		using (TestGame game = Menu())
		{
			Assert.True(Integration.ConvertRubiestoStarsWithBonus(25));
			Assert.Equal(25, Wealth.Get(WealthType.STARS));
			// The 25-star pack costs 40 rubies, taking 55 down to 15.
			Assert.Equal(15, Wealth.Get(WealthType.RUBIES));
			// With 15 rubies left, the 60 pack is refused.
			Assert.False(Integration.ConvertRubiestoStarsWithBonus(60));
			Assert.True(Integration.ConvertRubiesToStars(10));
			Assert.Equal(30, Wealth.Get(WealthType.STARS));
		}
	}

	[Fact]
	public void PremiumAndNoAdsAreRefusedUnpaidAndGrantedOnlyWhenTheStorePays()
	{
		using (TestGame game = Menu())
		{
			VipPopup.ShowPopup();
			PremiumPopup offer = Popup<PremiumPopup>(game);
			Tap(offer.PremiumButton);
			Assert.NotNull(Popup<PaymentErrorPopup>(game));
			Assert.False(Wealth.IsPremiumAccount());
			// Unpaid, the account stays ordinary and ads remain due.
			Assert.True(ZenmerexHelper.ShowAdsNow());

			AppStore.SetPaying(true);
			Payments.Purchase(PurchaseKind.premium_account);
			// Payments are on only around the purchase, so later taps are refused again.
			AppStore.SetPaying(false);
			Assert.True(Wealth.IsPremiumAccount());
			Assert.False(ZenmerexHelper.ShowAdsNow());
			Wealth.LoseLife();
			// A premium account loses no life.
			Assert.Equal(5, Wealth.Get(WealthType.LIVES));
		}
	}

	[Fact]
	public void WaitingPopupClosesWhenPaidRubiesArrive()
	{
		using (TestGame game = Menu())
		{
			WaitingRubyPopup.ShowPopup();
			WaitingRubyPopup waiting = Popup<WaitingRubyPopup>(game);
			AppStore.SetPaying(true);
			Payments.Purchase(PurchaseKind.purchase_300_rubies);
			AppStore.SetPaying(false);
			// The paid rubies arrive synchronously, within Purchase itself.
			Assert.Equal(55 + 300, Wealth.Get(WealthType.RUBIES));
			// Called by hand so the waiting popup checks the new balance and hands over to the
			// item popup.
			waiting.UpdateResources();
			Assert.NotNull(Popup<SmallItemPopup>(game));
		}
	}

	[Fact]
	public void EverySecondLostLevelShowsAnAd()
	{
		using (TestGame game = Menu())
		{
			AdNetwork.Shown.Clear();
			AdNetwork.Events.Clear();
			// The ad counter is set to zero so this test's count starts fresh.
			PlayerPrefs.SetInt("nextad", 0);
			TestGame.OpenLevel(1);
			for (int loss = 1; loss <= 2; loss++)
			{
				if (loss == 2)
				{
					// The lose popup's Play plays the level again.
					GameStart.Tap(Object.FindObjectOfType<LoseLevelPopup>().PlayButton.gameObject);
					Assert.True(game.RunUntil(() => The.gameLogic != null && Application.loadedLevelName == "Game" && Object.FindObjectOfType<LoseLevelPopup>() == null, 10f));
				}
				// A condition that never holds turns RunUntil into a fixed five-second wait.
				game.RunUntil(() => false, 5f);
				The.gameLogic.Lose(LostCondition.MovesOut);
				Assert.True(game.RunUntil(() => Object.FindObjectOfType<LoseLevelPopup>() != null, 15f));
				game.RunUntil(() => false, 6f);
				// No ad after the first loss, and exactly one after the second.
				Assert.Equal(loss == 1 ? 0 : 1, AdNetwork.Shown.Count);
			}
			// One ad event ends in /Failed/0.
			Assert.Contains(AdNetwork.Events, e => e.EndsWith("/Failed/0"));
		}
	}

	[Fact]
	public void PricesFollowTheRubyRules()
	{
		using (TestGame game = Menu())
		{
			for (int i = 0; i < 3; i++)
			{
				Wealth.LoseLife();
			}
			LifePopup.ShowPopup();
			// Three missing lives are priced at 5 rubies.
			Assert.Contains("5 [ruby]", Popup<LifePopup>(game).liveButtonLabel.text);
			Assert.Equal(300, RubySetup.GoldExchangeRatesDict[GoldPack.Big].GetBonusGold());
			Assert.False(Wealth.ConvertRubiesToLives(Wealth.Get(WealthType.RUBIES) + 1));
			// Asking to spend more rubies than are held is refused, and lives stay at 2.
			Assert.Equal(2, Wealth.Get(WealthType.LIVES));
			Wealth.Add(WealthType.LIVES, 10, TransactionType.BonusIncome);
			// Added lives are capped at MaxLives.
			Assert.Equal(RubySetup.MaxLives, Wealth.Get(WealthType.LIVES));
			// Spending gold with none held fails.
			Assert.False(Wealth.Consume(WealthType.GOLD, 1, TransactionType.ConvertRubies));
		}
	}
}
