using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

/// <summary>
/// The game's facade over its services: signs the device in with the game server and keeps the
/// wealth (reported as Transactions) and the save in step with it, raises IntegrationCallbacks,
/// and runs coroutines for code that is no MonoBehaviour.
/// </summary>
public static class Integration
{
	private const string TransactionsKey = "Transactions";
	private const string LastSaveHashKey = "lastSaveHash";
	private const int SaveFormat = 1;

	private static string signedInTo;
	private static bool reporting, uploading, uploadAgain, loadingSave;

	public static Coroutine StartCoroutine(IEnumerator routine)
	{
		return CoroutineHost.Instance.StartCoroutine(routine);
	}

	/// <summary>
	/// Makes sure of the project settings and the payment service, starts the statistics, then
	/// signs this device in with the game server and syncs it: the wealth from the server, pending
	/// transactions reported, the save compared, then loaded or sent. Success raises
	/// OnProgressReady; no server or a failed sign-in raises OnConnectionFailed (the game is then
	/// played offline). Signed in already (to this server), it only reports what is pending. After
	/// a network sign-in (auth_info), the device signs in to that network again and to the server
	/// as its user.
	/// </summary>
	public static void Init()
	{
		GlobalSetup.CheckProjectSettings();
		StatisticsSetup.ReadSettings();
		StatisticCollector.Init();
		Wealth.onTransaction -= OnWealthChanged;
		Wealth.onTransaction += OnWealthChanged;
		if (IsOnline())
		{
			ReportTransactions(null);
			RaiseProgressReady();
			return;
		}
		Auth.currentAuth = null;
		signedInTo = null;
		reporting = uploading = uploadAgain = false;
		if (Auth.HasLogedInWithPartner())
		{
			SwitchPaymentSystem(Auth.GetAuthorizationInfo().GetPartnerKind());
			return;
		}
		var request = new DeviceAuthRequest(SystemInfo.deviceUniqueIdentifier, PartnerSetup.partner.ToString());
		Server.SendPostRequest(request, OnDeviceAuthorized, OnConnectionFailed);
	}

	/// <summary>
	/// Signed in, as this device and from this data folder, to the server that is set now.
	/// </summary>
	public static bool IsOnline()
	{
		return Auth.IsAuthorized() && signedInTo == Session();
	}

	private static string Session()
	{
		return ServerSetup.LobbyServerAddress + " " + SystemInfo.deviceUniqueIdentifier + " " + Application.dataPath;
	}

	private static void OnDeviceAuthorized(JsonObject reply)
	{
		LoginToken token = Server.Decode<LoginToken>(reply);
		if (token == null || string.IsNullOrEmpty(token.loginToken))
		{
			OnConnectionFailed("no login token in the reply");
			return;
		}
		Auth.currentAuth = new AuthData(token.loginToken);
		Auth.loginData = new LoginData(token);
		signedInTo = Session();
		Server.SendPostRequest(GetWealthRequest.CreateWealthRequest(), wealthReply =>
		{
			TransactionContainer serverWealth = Server.Decode<TransactionContainer>(wealthReply);
			if (AddMissingBalances(serverWealth) > 0)
			{
				ReportTransactions(reported =>
				{
					ApplyServerWealth(reported);
					SyncSave(token.data);
				});
				return;
			}
			ApplyServerWealth(serverWealth);
			SyncSave(token.data);
		}, reason => SyncSave(token.data));
	}

	private static void RaiseProgressReady()
	{
		Auth.SetReady();
		if (IntegrationCallbacks.OnProgressReady != null)
		{
			IntegrationCallbacks.OnProgressReady();
		}
		DailyBonus.Check();
	}

	private static void OnConnectionFailed(string reason)
	{
		Auth.currentAuth = null;
		if (IntegrationCallbacks.OnConnectionFailed != null)
		{
			IntegrationCallbacks.OnConnectionFailed(reason);
		}
	}

	#region Wealth: the server holds the balances; each change goes to it as a Transaction

	/// <summary>
	/// Queues the change (kept in PlayerPrefs until the server has it) and reports it when online.
	/// </summary>
	private static void OnWealthChanged(WealthType type, int delta, TransactionType reason)
	{
		int balance = Wealth.Current.Get(type);
		TransactionReport.ReportConsume(type, delta, balance, reason);
		TransactionContainer queue = LoadTransactions();
		queue.transactionQueue.Add(new Transaction(type, delta, balance, reason));
		SaveTransactionQueue(queue);
		if (IsOnline())
		{
			ReportTransactions(null);
		}
	}

	private static TransactionContainer LoadTransactions()
	{
		string saved = PlayerPrefs.GetString(TransactionsKey, string.Empty);
		return (string.IsNullOrEmpty(saved) ? null : TransactionContainer.Deserialize(saved)) ?? new TransactionContainer();
	}

	private static void SaveTransactionQueue(TransactionContainer queue)
	{
		PlayerPrefs.SetString(TransactionsKey, queue.Serialize());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Types the server holds no balance of yet start there from this device's: queued as changes
	/// of 0. Returns the number of changes waiting.
	/// </summary>
	private static int AddMissingBalances(TransactionContainer serverWealth)
	{
		TransactionContainer queue = LoadTransactions();
		foreach (WealthType type in Enum.GetValues(typeof(WealthType)))
		{
			if (serverWealth != null && !serverWealth.transactionQueue.Exists(t => t.type == type) && !queue.transactionQueue.Exists(t => t.type == type))
			{
				queue.transactionQueue.Add(new Transaction { type = type, balance = Wealth.Current.Get(type), txType = "Sync" });
			}
		}
		SaveTransactionQueue(queue);
		return queue.GetUnreportedTransactionsCount();
	}

	/// <summary>
	/// Posts the queued changes; the server's reply is its balances after them (null on failure or
	/// nothing to send). Reported changes leave the queue; more that came meanwhile go next.
	/// </summary>
	private static void ReportTransactions(Action<TransactionContainer> done)
	{
		TransactionContainer queue = LoadTransactions();
		if (reporting || queue.transactionQueue.Count == 0)
		{
			if (done != null)
			{
				done(null);
			}
			return;
		}
		reporting = true;
		int count = queue.transactionQueue.Count;
		var transactions = new List<AbstractRequest>(queue.transactionQueue.ToArray());
		Server.SendPostRequest(ReportTransactionsRequest.GetReportTransactionsRequest(transactions), reply =>
		{
			reporting = false;
			TransactionContainer left = LoadTransactions();
			left.transactionQueue.RemoveRange(0, Math.Min(count, left.transactionQueue.Count));
			SaveTransactionQueue(left);
			if (done != null)
			{
				done(Server.Decode<TransactionContainer>(reply));
			}
			else if (left.transactionQueue.Count > 0)
			{
				ReportTransactions(null);
			}
		}, reason =>
		{
			reporting = false;
			if (done != null)
			{
				done(null);
			}
		});
	}

	/// <summary>
	/// The server's balances become the player's (one Transaction a type, its balance; the
	/// enchants PREMIUM_ACCOUNT and NO_ADS owned when above 0), but for types changed here since.
	/// </summary>
	private static void ApplyServerWealth(TransactionContainer balances)
	{
		if (balances == null || balances.transactionQueue.Count == 0)
		{
			return;
		}
		ServerSynchronizedWealth wealth = Wealth.Current;
		TransactionContainer unreported = LoadTransactions();
		foreach (Transaction t in balances.transactionQueue)
		{
			if (unreported.transactionQueue.Exists(p => p.type == t.type))
			{
				// Changed here since: this device's balance is the newer one.
				continue;
			}
			if (t.type != WealthType.PREMIUM_ACCOUNT && t.type != WealthType.NO_ADS)
			{
				wealth.Set(t.type, t.balance);
			}
			else if (t.balance > 0)
			{
				wealth.GiveEnchant(t.type);
			}
			else
			{
				wealth.RemoveEnchant(t.type);
			}
		}
		Wealth.Replace(wealth);
		if (IntegrationCallbacks.OnRubiesChanged != null)
		{
			IntegrationCallbacks.OnRubiesChanged();
		}
	}

	#endregion

	#region Cloud save: the Progress JSON, named by its hash

	private static string SaveData()
	{
		PintHelper.ClearPath();
		return The.progress.Serialize();
	}

	private static string SaveHash(string data)
	{
		return string.IsNullOrEmpty(data) ? string.Empty : ((uint)Encryption.HashInt(data)).ToString("x8");
	}

	/// <summary>
	/// Compares the server's save (the login's data) with this device's: a better one (more levels
	/// done) from the server is loaded and kept here; else this device's is sent, unless equal.
	/// Then the game_start statistic and OnProgressReady.
	/// </summary>
	private static void SyncSave(string remoteData)
	{
		Saves.CheckProgress();
		SaveTransactions pending = SaveTransactions.Create();
		if (pending.transactions.Count > 0)
		{
			pending.LogTransactions();
		}
		string localHash = SaveHash(SaveData());
		string remoteHash = SaveHash(remoteData);
		var state = new SaveProgressState { localSaveHash = localHash, remoteSaveHash = remoteHash };
		Progress remote = null;
		if (remoteHash != string.Empty && remoteHash != localHash)
		{
			try
			{
				PintHelper.ClearPath();
				remote = Progress.Deserialize(remoteData);
			}
			catch (Exception ex)
			{
				Debug.LogError("SAVE: cannot read the server's save: " + ex);
			}
		}
		SaveInfo.CollectSaveInfo(localHash, PlayerPrefs.GetString(LastSaveHashKey, string.Empty), remoteHash, remote != null ? remote.GetPackedNiceDescription() : string.Empty, remote != null && remote.IsBetterThan(The.progress) ? "load" : "send");
		PlayerPrefs.SetString(LastSaveHashKey, remoteHash);
		if (remote != null && remote.IsBetterThan(The.progress))
		{
			remote.Check();
			The.progress = remote;
			loadingSave = true;
			Saves.SaveProgress();
			loadingSave = false;
			if (IntegrationCallbacks.OnLoadFromBackup != null)
			{
				IntegrationCallbacks.OnLoadFromBackup();
			}
			GuiBase.UpdateResourceListeners(ResourceType.Star, "Save loaded from the server");
		}
		else if (remoteHash != localHash)
		{
			UploadSave();
		}
		GameInit.PlayerAuthorized(Auth.currentAuth, state, Wealth.Get(WealthType.RUBIES), Utils.GetPlatform().ToString());
		RaiseProgressReady();
	}

	/// <summary>
	/// Sends The.progress to the server (Saves.SaveProgress calls this after each local save), as
	/// a change of the last server save this device knows. One upload at a time; a save made
	/// meanwhile goes after it. Offline, it waits for the next start's comparison.
	/// </summary>
	public static void UploadSave()
	{
		if (loadingSave || !IsOnline() || The.progress == null)
		{
			return;
		}
		if (uploading)
		{
			uploadAgain = true;
			return;
		}
		string data = SaveData();
		var request = new SaveProgressRequest
		{
			data = data,
			desc = The.progress.GetPackedNiceDescription(),
			currentSaveHash = SaveHash(data),
			lastSaveHash = PlayerPrefs.GetString(LastSaveHashKey, string.Empty),
			format = SaveFormat,
		};
		int number = SaveTransactions.Create().StartTransaction(new SaveTransaction { LocalSaveHash = request.currentSaveHash, LocalDescription = request.desc, RemoteSaveHash = request.lastSaveHash });
		uploading = true;
		Server.SendPostRequest(Server.WrapRequest(request), reply =>
		{
			SaveProgressState state = Server.Decode<SaveProgressState>(reply);
			SaveTransactions.Create().FinishTransaction(number);
			if (state != null && state.remoteSaveHash == request.currentSaveHash)
			{
				PlayerPrefs.SetString(LastSaveHashKey, request.currentSaveHash);
			}
			else
			{
				// Another device saved first: both stay, and the next start compares them.
				SaveInfo.CollectSaveInfo(request.currentSaveHash, request.lastSaveHash, state != null ? state.remoteSaveHash : null, request.desc, "conflict");
			}
			UploadDone();
		}, reason => UploadDone());
	}

	private static void UploadDone()
	{
		uploading = false;
		if (uploadAgain)
		{
			uploadAgain = false;
			UploadSave();
		}
	}

	#endregion

	/// <summary>
	/// A level's result goes to the server (game/lvlDone) and the statistics are sent.
	/// </summary>
	public static void ReportLevelDone(LevelConfig level, bool win, int score)
	{
		StatisticCollector.Flush();
		if (IsOnline() && level != null)
		{
			Server.SendPostRequest(LevelDoneRequest.GetLevelDoneRequest(level.Index, level.Campaign, win, score), null);
		}
	}

	/// <summary>
	/// Signs in with a social network; its answer comes a frame later, then its friends
	/// (Friends.OnSignedIn). The sign-in is kept (auth_info) and the game server signs the player
	/// in as that network's user: at the start as the device's sign-in does, when signed in
	/// already by taking the new login token.
	/// </summary>
	public static void SwitchPaymentSystem(PartnerKind partner)
	{
		StartCoroutine(SignIn(partner));
	}

	private static IEnumerator SignIn(PartnerKind partner)
	{
		yield return null;
		SocialNetwork.SignIn(partner.ToString());
		string uid = SocialNetwork.me.uid;
		string source = partner == PartnerKind.Facebook ? "FACEBOOK" : partner == PartnerKind.GooglePlus ? "GOOGLE" : "ODNOKLASSNIKI_RU";
		string info = new AuthorizationInfo(uid, source).Serialize();
		PlayerPrefs.SetString("auth_info", info);
		PlayerPrefs.Save();
		Friends.OnSignedIn();
		AuthRequest request = partner == PartnerKind.Facebook ? new FbAuthRequest(uid, "fbauth", info, GlobalSetup.gameId) : new AuthRequestWithData(uid, "socialauth", info);
		if (Auth.IsAuthorized())
		{
			Server.SendPostRequest(request, OnNetworkAuthorized);
		}
		else
		{
			Server.SendPostRequest(request, OnDeviceAuthorized, OnConnectionFailed);
		}
	}

	private static void OnNetworkAuthorized(JsonObject reply)
	{
		LoginToken token = Server.Decode<LoginToken>(reply);
		if (token != null && !string.IsNullOrEmpty(token.loginToken))
		{
			Auth.currentAuth = new AuthData(token.loginToken);
			Auth.loginData = new LoginData(token);
		}
	}

	/// <summary>
	/// The signed-in network keeps the leaderboards.
	/// </summary>
	public static bool EnabledLeaderboards()
	{
		return SocialNetwork.IsSignedIn;
	}

	public static void ShowLeaderboard(Campaign campaign, int levelIndex)
	{
		SocialNetwork.ShowLeaderboard(campaign + "-" + levelIndex);
	}

	/// <summary>
	/// The device's notice when the lives are full again is not the game's: the request is logged.
	/// </summary>
	public static void NotifyWhenLivesFull(bool on)
	{
		Debug.Log("Integration: notify when lives are full: " + on);
	}

	public static void ShowGiftsAndBonusesPopup()
	{
		if (IntegrationCallbacks.ShowGiftsAndBonusesPopup != null)
		{
			IntegrationCallbacks.ShowGiftsAndBonusesPopup();
		}
	}

	/// <summary>
	/// The partner's store checks the code; a refused code shows the payment error popup.
	/// </summary>
	public static void ActivateGiftCard(string code)
	{
		if (string.IsNullOrEmpty(code))
		{
			return;
		}
		if (!Payments.PaymentServiceExists() || !The.paymentService.ActivateGiftCard(code))
		{
			PaymentErrorPopup.ShowPopup();
		}
	}

	/// <summary>
	/// Rubies for gold at RubySetup.RubiesToGoldRatio.
	/// </summary>
	public static bool ConvertRubies(int rubies)
	{
		return Wealth.ConvertRubies(rubies, WealthType.GOLD, rubies * RubySetup.RubiesToGoldRatio);
	}

	public static bool ConvertRubiesToGold(GoldPack pack)
	{
		GoldPackConfig config = RubySetup.GoldExchangeRatesDict[pack];
		return Wealth.ConvertRubies(config.Ruby, WealthType.GOLD, config.Gold);
	}

	/// <summary>
	/// Rubies for stars at RubySetup.StarToRubyRatio rubies a star.
	/// </summary>
	public static bool ConvertRubiesToStars(int rubies)
	{
		return Wealth.ConvertRubies(rubies, WealthType.STARS, rubies / RubySetup.StarToRubyRatio);
	}

	/// <summary>
	/// A stars pack of RubySetup.StarsExchangeRates, bonus included.
	/// </summary>
	public static bool ConvertRubiestoStarsWithBonus(int stars)
	{
		int rubies = RubySetup.GetStarsPrice(stars);
		return rubies > 0 && Wealth.ConvertRubies(rubies, WealthType.STARS, stars);
	}
}
