// The game server (sign-in, wealth sync, cloud saves, level results, statistics), from the start.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs whole game starts against a local game server and checks that sign-in, wealth changes,
/// cloud saves, level results and statistics reach it and come back. Each test starts the server
/// and calls Begin, which runs a start on its own data folder under the fixed device id until the
/// main menu shows. The test then polls with RunUntil while stepping the player, and finishes with
/// End, which disposes the start and resets the player. Static state is shared between tests, so
/// The.progress is cleared before each start, and the culture, the save-check flag and the
/// friends-file variable are restored in finally blocks. Server-side effects are read from the
/// server's received urls, its statistics and its per-device balances.
/// </summary>
public class ServerTests
{
	/// <summary>
	/// Every start made through Begin writes this id into the device-id file, so a second start on
	/// an empty folder signs in to the same account, and server balances are looked up under this
	/// id.
	/// </summary>
	const string Device = "device-server-test";

	/// <summary>A start on its own data folder, the device Device, against this server url (a stopped server: offline), run until the menu shows.</summary>
	static GameStart Begin(string url, string dataDir = null)
	{
		// Without a given folder each start gets a new, empty one, so any earlier state it finds
		// can only have come from the server.
		dataDir = dataDir ?? NewFolder();
		Directory.CreateDirectory(dataDir);
		File.WriteAllText(Path.Combine(dataDir, "device-id"), Device);
		// A fresh process has no progress loaded: forget what an earlier start left.
		The.progress = null;
		GameStart start = GameStart.Begin(dataDir, 1, url);
		// The play button must appear within 10 seconds of player time, even when the server is
		// stopped.
		Assert.True(RunUntil(() => GameStart.Find("MainMenuLogic/mainMenuButton/playButton") != null, 10f));
		return start;
	}

	static string NewFolder()
	{
		// The "N" format gives the Guid as bare hex digits, so each call gets its own folder under
		// the temp path.
		return Path.Combine(Path.GetTempPath(), "game-server-test-" + Guid.NewGuid().ToString("N"));
	}

	static bool RunUntil(Func<bool> condition, float seconds = 5f)
	{
		// Time is counted in frame times, not wall-clock time. The loop stops as soon as the
		// condition holds or the budget is spent.
		for (float t = 0; t < seconds && !condition(); t += Player.FrameTime)
		{
			Player.Step();
		}
		// Returns the condition's final value so the caller decides whether a timeout fails the
		// test. Some calls ignore it and only wait.
		return condition();
	}

	static void End(GameStart start)
	{
		start.Dispose();
		// Resetting after disposal lets the next start, in this test or the next one, begin from a
		// reset player.
		Player.Reset();
	}

	[Fact]
	public void TheDeviceSignsInAndTheMenuOpens()
	{
		using (var server = new LocalGameServer())
		{
			GameStart start = Begin(server.Start());
			Assert.True(Integration.IsOnline());
			// Device sign-in must be the very first request the server sees, before any sync or
			// statistic.
			Assert.Equal("account/deviceauth", server.Received[0]);
			Assert.Equal(1, server.AccountCount);
			// Statistics arrive asynchronously, so the count is polled. Exactly one game_start is
			// expected per start.
			Assert.True(RunUntil(() => server.CountStatistics("game_start") == 1));
			Assert.Equal(The.paymentService.GetClientId(), (string)server.Statistics.First(s => (string)s["evnt"] == "game_start")["clientid"]);
			Assert.Empty(Player.Exceptions);
			End(start);
		}
	}

	[Fact]
	public void EachSpendOrGainReachesTheServer()
	{
		using (var server = new LocalGameServer())
		{
			GameStart start = Begin(server.Start());
			// Waits for the server's first balance to match the local one, so the changes below
			// are measured from a synced baseline.
			Assert.True(RunUntil(() => server.Balance(Device, "RUBIES") == Wealth.Get(WealthType.RUBIES)));
			int rubies = Wealth.Get(WealthType.RUBIES);
			Assert.True(Wealth.Consume(WealthType.RUBIES, 5, TransactionType.Purchase));
			Wealth.Add(WealthType.GOLD, 30, TransactionType.BonusIncome);
			// The result is ignored here so that the two asserts below can report which balance
			// failed to arrive.
			RunUntil(() => server.Balance(Device, "RUBIES") == rubies - 5 && server.Balance(Device, "GOLD") == 30);
			Assert.Equal(rubies - 5, server.Balance(Device, "RUBIES"));
			// The account is expected to hold exactly the 30 gold added, so it starts with none.
			Assert.Equal(30, server.Balance(Device, "GOLD"));
			Assert.Empty(Player.Exceptions);
			End(start);
		}
	}

	[Fact]
	public void TheWealthShownIsTheServers()
	{
		using (var server = new LocalGameServer())
		{
			string url = server.Start();
			GameStart start = Begin(url);
			Wealth.Add(WealthType.RUBIES, 20, TransactionType.BonusIncome);
			int rubies = Wealth.Get(WealthType.RUBIES);
			// The first start must not end before the server holds the new total, or the second
			// start could read an older balance.
			Assert.True(RunUntil(() => server.Balance(Device, "RUBIES") == rubies));
			End(start);

			// A fresh data folder with the same device id: the server's wealth, not a new player's.
			start = Begin(url);
			Assert.Equal(rubies, Wealth.Get(WealthType.RUBIES));
			Assert.Empty(Player.Exceptions);
			End(start);
		}
	}

	[Fact]
	public void ProgressSavesToTheServerAndAFreshFolderGetsItBack()
	{
		using (var server = new LocalGameServer())
		{
			string url = server.Start();
			GameStart start = Begin(url);
			LevelConfig level = LevelConfig.LoadAll().First(l => l.Index == 2);
			ProgressLogic.SaveLevelResult(level, 99999);
			// Two conditions together: at least one save request has reached the server, and the
			// local queue of save transactions is empty, so nothing is still waiting to be sent.
			Assert.True(RunUntil(() => server.Received.Count(u => u == "save") >= 1 && SaveTransactions.Create().transactions.Count == 0));
			End(start);

			start = Begin(url);
			// This folder never held a save, so the score can only have come from the server.
			Assert.Equal(99999, (int)The.progress.GetCampaignProgress(level.Campaign).LevelScores[level.Index]);
			// The menu's star counter shows the loaded stars.
			Assert.True(ProgressLogic.GetTotalStars() > 0);
			// The label text is compared with the star total written as a decimal string.
			Assert.True(RunUntil(() => GameStart.Find("MainMenuLogic/StarCounter/Label").GetComponent<UILabel>().text == ProgressLogic.GetTotalStars().ToString()));
			// Kept on this device as well, and loaded as well with save checking off.
			The.progress = null;
			// With progress cleared, loading reads the save that this folder now keeps locally.
			Saves.LoadSaveOrCreateNew();
			Assert.Equal(99999, (int)The.progress.GetCampaignProgress(level.Campaign).LevelScores[level.Index]);
			The.progress = null;
			PintHelper.CheckSave = false;
			try
			{
				Saves.LoadSaveOrCreateNew();
			}
			finally
			{
				// The flag is static, so it is restored even if loading throws; otherwise save
				// checking would stay off for later tests.
				PintHelper.CheckSave = true;
			}
			Assert.Equal(99999, (int)The.progress.GetCampaignProgress(level.Campaign).LevelScores[level.Index]);
			Assert.Empty(Player.Exceptions);
			End(start);
		}
	}

	[Fact]
	public void DataFromANewerVersionOnADeviceWithAnotherDateFormatLoads()
	{
		// The thread's culture is kept so the finally block can restore it for later tests.
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			using (var server = new LocalGameServer())
			{
				string url = server.Start();
				string folder = NewFolder();
				// en-US writes the month before the day, so any date stored with culture
				// formatting would read differently under en-GB later.
				CultureInfo.CurrentCulture = new CultureInfo("en-US");
				GameStart start = Begin(url, folder);
				LevelConfig level = LevelConfig.LoadAll().First(l => l.Index == 2);
				ProgressLogic.SaveLevelResult(level, 99999);
				Player.Run(30f);
				Wealth.LoseLife();
				// The refill timestamp is recorded right after the loss and compared below to the
				// second.
				DateTime lifeLost = Wealth.Current.LastHeartIncrease;
				int rubies = Wealth.Get(WealthType.RUBIES);
				// The server has taken the life and its answer is in.
				Assert.True(RunUntil(() => server.Balance(Device, "LIVES") == RubySetup.MaxLives - 1));
				Player.Run(1f);
				End(start);

				// The data moves to a device that writes the day before the month, as saved by a version with two
				// campaigns, two boosters and a resource that this one lacks.
				string copy = NewFolder();
				Directory.CreateDirectory(copy);
				// Each line of PlayerPrefs.txt is a key, a tab and a JSON value. Only the Progress
				// and Wealth lines are rewritten; all others are copied unchanged.
				string[] prefs = File.ReadAllLines(Path.Combine(folder, "PlayerPrefs.txt"));
				for (int i = 0; i < prefs.Length; i++)
				{
					string[] entry = prefs[i].Split('\t');
					if (entry[0] != "Progress" && entry[0] != "Wealth")
					{
						continue;
					}
					JsonNode saved = JsonNode.Parse(entry[1]);
					if (entry[0] == "Progress")
					{
						JsonNode campaign = saved["ProgressByCampaign"][level.Campaign.ToString()];
						// DeepClone is needed because a System.Text.Json node can belong to only
						// one parent; assigning the same node twice would throw.
						saved["ProgressByCampaign"]["SeventhCampaign"] = campaign.DeepClone();
						saved["ProgressByCampaign"]["EighthCampaign"] = campaign.DeepClone();
						JsonNode score = campaign["LevelScores"][level.Index.ToString()];
						// The two boosters this version lacks take copies of the level's score
						// node as their values.
						saved["Boosters"]["Magnet"] = score.DeepClone();
						saved["Boosters"]["Lightning"] = score.DeepClone();
					}
					else
					{
						// The resource this version lacks gets a copy of the rubies amount.
						saved["Resources"]["CRYSTALS"] = saved["Resources"]["RUBIES"].DeepClone();
					}
					// The same key is written back with the altered JSON, so the copied folder
					// differs only in these extra entries.
					prefs[i] = entry[0] + "\t" + saved.ToJsonString();
				}
				File.WriteAllLines(Path.Combine(copy, "PlayerPrefs.txt"), prefs);
				// en-GB writes the day before the month.
				CultureInfo.CurrentCulture = new CultureInfo("en-GB");
				start = Begin(url, copy);
				Assert.Equal(99999, (int)The.progress.GetCampaignProgress(level.Campaign).LevelScores[level.Index]);
				Assert.Equal(rubies, Wealth.Get(WealthType.RUBIES));
				// Lives and rubies must survive the unknown keys and the changed culture.
				Assert.Equal(RubySetup.MaxLives - 1, Wealth.Get(WealthType.LIVES));
				// The next life comes when it would have on the first device.
				Assert.Equal(lifeLost.ToString("s"), Wealth.Current.LastHeartIncrease.ToString("s"));
				Assert.Empty(Player.Exceptions);
				End(start);
			}
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	/// <summary>A level result as a newer version reports it: in a campaign that this version lacks.</summary>
	class NewerLevelDone : AbstractRequest
	{
		public string campaign;

		/// <summary>
		/// The JSON is built by hand so the request can name a campaign that the Campaign enum
		/// lacks. It always reports level 1, won, with 700.
		/// </summary>
		public override string Serialize()
		{
			return "{\"_t\":\"LevelDoneRequest\",\"level\":1,\"campaign\":\"" + campaign + "\",\"win\":true,\"scores\":700}";
		}

		public override string url
		{
			// This is the same endpoint as a normal level result.
			get { return "game/lvlDone"; }
		}
	}

	[Fact]
	public void AFriendsScoreShowsAlsoWhenTheFriendPlaysCampaignsThatThisVersionLacks()
	{
		string root = NewFolder();
		using (var server = new LocalGameServer())
		{
			try
			{
				string url = server.Start();
				// The friend's device, on a newer version, reports level 1 and two levels of campaigns that this one lacks.
				string friend = Path.Combine(root, "friend");
				Directory.CreateDirectory(friend);
				File.WriteAllText(Path.Combine(friend, "device-id"), "friend-device");
				The.progress = null;
				// Started directly rather than through Begin so that this device signs in as the
				// friend, not as Device.
				GameStart start = GameStart.Begin(friend, 1, url);
				// Also waits for sign-in, so the level results below belong to the friend's
				// account.
				Assert.True(RunUntil(() => GameStart.Find("MainMenuLogic/mainMenuButton/playButton") != null && server.Received.Contains("account/deviceauth"), 10f));
				Player.Run(0.5f);
				// Reports a real result for level 1 of the first campaign. Its score, 1234, is
				// what the popup must show later.
				Server.SendPostRequest(LevelDoneRequest.GetLevelDoneRequest(1, Campaign.FirstCampaign, true, 1234), null);
				Server.SendPostRequest(Server.WrapRequest(new NewerLevelDone { campaign = "SeventhCampaign" }), null);
				Server.SendPostRequest(Server.WrapRequest(new NewerLevelDone { campaign = "EighthCampaign" }), null);
				// All three results, including the two from unknown campaigns, must reach the
				// server.
				Assert.True(RunUntil(() => server.Received.Count(u => u == "game/lvlDone") == 3));
				End(start);

				string friends = Path.Combine(root, "friends.json");
				// The uid in the friends file is the friend's device id, which links the friend
				// entry to that device's account.
				File.WriteAllText(friends, "{\"name\":\"Ann\",\"friends\":[{\"uid\":\"friend-device\",\"name\":\"Bob\"}]}");
				// The variable points the social network at this file. The finally block clears it
				// so later tests do not log in with these friends.
				Environment.SetEnvironmentVariable(SocialNetwork.FriendsFileVariable, friends);
				start = Begin(url);
				GameStart.Tap(GameStart.Find("MainMenuLogic/loginPanel/fbLoginButton"));
				Assert.True(RunUntil(() => server.Received.Contains("integration/syncFriends")));
				TestGame.OpenStartPopup(1);
				// The show lines are passed as the failure message. The level 1 score must appear
				// even though the friend also has results in campaigns this version cannot parse.
				Assert.True(RunUntil(() => GameStart.Show().Any(s => s.Contains("/score") && s.Contains("\"1234\""))), string.Join("\n", GameStart.Show()));
				Assert.Empty(Player.Exceptions);
				End(start);
			}
			finally
			{
				Environment.SetEnvironmentVariable(SocialNetwork.FriendsFileVariable, null);
			}
		}
	}

	[Fact]
	public void ALevelResultReachesTheServer()
	{
		using (var server = new LocalGameServer())
		{
			GameStart start = Begin(server.Start());
			TestGame.OpenLevel(1);
			Player.Run(1f);
			The.gameLogic.Lose(LostCondition.ManualLost);
			// One lost level must produce both the level-done request and exactly one LevelStat
			// statistic.
			Assert.True(RunUntil(() => server.Received.Contains("game/lvlDone") && server.CountStatistics("LevelStat") == 1));
			Assert.Empty(Player.Exceptions);
			End(start);
		}
	}

	[Fact]
	public void WithTheServerStoppedTheGamePlaysOfflineAndReportsLater()
	{
		// Not inside a using block: this server is only started to get a free port and is stopped
		// at once, so the first start runs with nothing listening at its url.
		var server = new LocalGameServer();
		string url = server.Start();
		// The port is kept so the second server listens at the same url the folder's start uses.
		int port = new Uri(url).Port;
		server.Stop();
		string folder = NewFolder();
		GameStart start = Begin(url, folder);
		Assert.False(Integration.IsOnline());
		int rubies = Wealth.Get(WealthType.RUBIES);
		// The spend succeeds offline and is kept locally until a server can be reached.
		Assert.True(Wealth.Consume(WealthType.RUBIES, 3, TransactionType.Purchase));
		End(start);

		// The next start finds the server: the spend made offline reaches it.
		using (server = new LocalGameServer())
		{
			// Listening on the same port lets the replayed start reach this server with an
			// unchanged url.
			server.Start(port);
			start = Begin(url, folder);
			Assert.True(Integration.IsOnline());
			// The offline spend is replayed to the server on the next start, and the local balance
			// agrees with it.
			Assert.True(RunUntil(() => server.Balance(Device, "RUBIES") == rubies - 3));
			Assert.Equal(rubies - 3, Wealth.Get(WealthType.RUBIES));
			Assert.Empty(Player.Exceptions);
			End(start);
		}
	}

	[Fact]
	public void StatisticsAndLoggedErrorsReachTheIntake()
	{
		using (var server = new LocalGameServer())
		{
			GameStart start = Begin(server.Start());
			Logger.LogError("Test failure in the server tests");
			// A logged error is kept locally with the Error kind before anything is sent.
			Assert.Contains(Logger.errors, e => e.Message == "Test failure in the server tests" && e.ErrorKind == ErrorKind.Error);
			StatisticCollector.SupportEvent("Support message from the server tests");
			GameStolenStat.SendGameStolen("stolen.example");
			// The three events arrive separately and are polled together: the error's logString,
			// one GameStolenStat, and the support comment.
			Assert.True(RunUntil(() => server.Statistics.Any(s => (string)s["logString"] == "Test failure in the server tests")
				&& server.CountStatistics("GameStolenStat") == 1 && server.Statistics.Any(s => (string)s["comment"] == "Support message from the server tests")));
			End(start);
		}
	}

	[Fact]
	public void TheLocalLogKeepsTheLastElevenMessages()
	{
		for (int i = 0; i < 20; i++)
		{
			Logger.Log("message " + i);
		}
		// Twenty messages were logged but only eleven are kept; the newest is last, so the oldest
		// nine were dropped.
		Assert.Equal(11, Logger.errors.Count);
		Assert.Equal("message 19", Logger.errors.Last().Message);
		// No start runs in this test, so only the player is reset to clear the shared log.
		Player.Reset();
	}
}
