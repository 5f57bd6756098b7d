// Stand-in for the game's own server (accounts, wealth, saves, level results, friends, gifts, statistics intake): a small HTTP service on 127.0.0.1 with its state in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// Answers the urls that the game's request classes name, with the reply types that the game's
	/// AutoJsonDecoder reads, computed from what the requests sent. Requests are POSTs of the
	/// request's JSON; all but the sign-ins carry the "loginToken" header. The statistics come as
	/// GET stats?s=&lt;GameUpdate JSON&gt;&amp;clientid=&amp;partner=.
	/// </summary>
	public sealed class LocalGameServer : IDisposable
	{
		private class Campaign
		{
			public int lastLevel;
			public readonly SortedDictionary<int, int> scores = new SortedDictionary<int, int>();
		}

		private class Account
		{
			public string uid, token, password;
			public string saveData, saveHash;
			public string name, photo;
			public int wins;
			public long giftAfter;
			public DateTime lastSeen;
			public readonly List<JsonObject> friends = new List<JsonObject>();
			public readonly Dictionary<string, Campaign> campaigns = new Dictionary<string, Campaign>();
			public readonly List<JsonObject> gifts = new List<JsonObject>();
			public readonly SortedDictionary<string, long> balances = new SortedDictionary<string, long>();
		}

		private readonly object sync = new object();
		private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		private readonly List<JsonObject> statistics = new List<JsonObject>();
		private readonly List<string> received = new List<string>();
		private HttpListener listener;
		private Thread loop;
		private int tokenCount;

		/// <summary>After a gift is sent, the sender may send the next one after this long.</summary>
		public TimeSpan GiftCooldown = TimeSpan.FromDays(1);

		public string BaseUrl { get; private set; }

		/// <summary>Listens on 127.0.0.1:port (0 = a free port) and returns the base URL, ending with '/'.</summary>
		public string Start(int port = 0)
		{
			for (int attempt = 0; ; attempt++)
			{
				int chosenPort = port != 0 ? port : FreePort();
				var candidate = new HttpListener();
				candidate.Prefixes.Add("http://127.0.0.1:" + chosenPort + "/");
				try
				{
					candidate.Start();
				}
				catch (HttpListenerException) when (port == 0 && attempt < 5)
				{
					continue;
				}
				listener = candidate;
				BaseUrl = "http://127.0.0.1:" + chosenPort + "/";
				break;
			}
			loop = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
			loop.Start();
			return BaseUrl;
		}

		public void Stop()
		{
			if (listener == null)
			{
				return;
			}
			listener.Close();
			listener = null;
			loop.Join(1000);
		}

		public void Dispose()
		{
			Stop();
		}

		/// <summary>Each statistic event taken in (one entry of a GameUpdate's stats), with "clientid" and "partner" added.</summary>
		public IReadOnlyList<JsonObject> Statistics
		{
			get { lock (sync) return statistics.ToList(); }
		}

		/// <summary>How many statistic events of this "_t" (GameStat, LevelStat, ErrorEvent…) or "evnt" came in; null counts all.</summary>
		public int CountStatistics(string kind = null)
		{
			lock (sync)
			{
				return statistics.Count(s => kind == null || (string)s["_t"] == kind || (string)s["evnt"] == kind);
			}
		}

		/// <summary>The urls asked so far, in order.</summary>
		public IReadOnlyList<string> Received
		{
			get { lock (sync) return received.ToList(); }
		}

		public int AccountCount
		{
			get { lock (sync) return accounts.Count; }
		}

		private static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		private void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Answer(context);
				}
				catch (Exception ex)
				{
					try
					{
						Reply(context, 500, Error(500, ex.Message));
					}
					catch (Exception)
					{
						// The caller is gone (it gave up, or the server stops): nothing to answer.
					}
				}
			}
		}

		private void Answer(HttpListenerContext context)
		{
			var request = context.Request;
			string path = request.Url.AbsolutePath.Trim('/');
			string body;
			using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			JsonObject reply;
			lock (sync)
			{
				received.Add(path);
				if (path == "stats")
				{
					reply = TakeStatistics(request.QueryString["s"] ?? body, request.QueryString["clientid"], request.QueryString["partner"]);
				}
				else
				{
					var sent = string.IsNullOrEmpty(body) ? new JsonObject() : JsonNode.Parse(body) as JsonObject;
					reply = sent == null ? Error(400, "body is no JSON object") : Route(path, sent, request.Headers["loginToken"]);
				}
			}
			Reply(context, reply == null ? 404 : 200, reply ?? Error(404, "unknown url " + path));
		}

		private static void Reply(HttpListenerContext context, int status, JsonObject reply)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(WithoutNulls(reply).ToJsonString());
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		/// <summary>Unset fields are left out of a reply rather than sent as null.</summary>
		private static JsonNode WithoutNulls(JsonNode node)
		{
			if (node is JsonObject o)
			{
				foreach (var key in o.Where(p => p.Value == null).Select(p => p.Key).ToList())
				{
					o.Remove(key);
				}
				foreach (var p in o.ToList())
				{
					WithoutNulls(p.Value);
				}
			}
			else if (node is JsonArray a)
			{
				foreach (var item in a)
				{
					WithoutNulls(item);
				}
			}
			return node;
		}

		private static JsonObject Error(int code, string error)
		{
			return new JsonObject { ["_t"] = "Error", ["code"] = code, ["error"] = error };
		}

		private static string Str(JsonObject o, string key)
		{
			return o[key] is JsonValue v && v.TryGetValue(out string s) ? s : null;
		}

		private static long Num(JsonObject o, string key)
		{
			return o[key] is JsonValue v && v.TryGetValue(out double d) ? (long)d : 0;
		}

		private static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		private JsonObject Route(string path, JsonObject sent, string token)
		{
			if (path == "account/deviceauth" || path == "account/fbauth" || path == "account/socialauth")
			{
				return SignIn(sent);
			}
			Account me = accounts.Values.FirstOrDefault(a => token != null && a.token == token);
			if (me == null)
			{
				return Error(401, "not signed in");
			}
			me.lastSeen = DateTime.UtcNow;
			switch (path)
			{
				case "wealth/info":
					return Balances(me);
				case "wealth":
					return Transactions(me, sent);
				case "save":
					return Save(me, sent);
				case "game/lvlDone":
					return LevelDone(me, sent);
				case "integration/syncMyInfo":
					me.name = Str(sent, "name");
					me.photo = Str(sent, "photo");
					return Poll(me);
				case "integration/syncFriends":
					me.friends.Clear();
					foreach (var f in sent["friends"] as JsonArray ?? new JsonArray())
					{
						me.friends.Add((JsonObject)f.DeepClone());
					}
					return Friends(me.friends.Select(f => Str(f, "uid")));
				case "integration/friendInfo":
					accounts.TryGetValue(Str(sent, "uid") ?? "", out Account friend);
					return friend == null ? Error(404, "no such player") : FriendInfo(friend);
				case "integration/gift":
					return Gift(me, sent);
			}
			return null;
		}

		/// <summary>
		/// Every sign-in (the device's, a network's) finds the account by its uid, or makes one, and gives
		/// its login token, its last save as "data", and when it may send gifts again.
		/// </summary>
		private JsonObject SignIn(JsonObject sent)
		{
			string uid = Str(sent, "uid");
			if (string.IsNullOrEmpty(uid))
			{
				return Error(400, "no uid");
			}
			if (!accounts.TryGetValue(uid, out Account account))
			{
				account = new Account { uid = uid, token = "token-" + (++tokenCount) + "-" + Guid.NewGuid().ToString("N"), password = Str(sent, "password") };
				accounts.Add(uid, account);
			}
			else if (!string.IsNullOrEmpty(account.password) && account.password != Str(sent, "password"))
			{
				return Error(403, "wrong password");
			}
			account.lastSeen = DateTime.UtcNow;
			return new JsonObject { ["_t"] = "LoginToken", ["loginToken"] = account.token, ["data"] = account.saveData, ["bonuses"] = new JsonArray(), ["giftAfter"] = account.giftAfter };
		}

		/// <summary>
		/// Takes a ReportTransactionsRequest: each Transaction's change (delta) is added to the account's
		/// balance of its type; a type the account has no balance of yet takes the game's balance after
		/// the change, and a "Sync" keeps the known one. The reply is the balances.
		/// </summary>
		private static JsonObject Transactions(Account me, JsonObject sent)
		{
			foreach (var node in sent["transactions"] as JsonArray ?? new JsonArray())
			{
				if (node is JsonObject t && Str(t, "type") is string type)
				{
					bool known = me.balances.TryGetValue(type, out long balance);
					me.balances[type] = known ? (Str(t, "txType") == "Sync" ? balance : balance + Num(t, "delta")) : Num(t, "balance");
				}
			}
			return Balances(me);
		}

		/// <summary>The account's wealth: a TransactionContainer with one Transaction a type, holding its balance (none for a new account).</summary>
		private static JsonObject Balances(Account me)
		{
			var queue = new JsonArray();
			foreach (var pair in me.balances)
			{
				queue.Add(new JsonObject { ["_t"] = "Transaction", ["type"] = pair.Key, ["delta"] = 0, ["balance"] = pair.Value, ["txType"] = "Balance" });
			}
			return new JsonObject { ["_t"] = "TransactionContainer", ["transactionQueue"] = queue };
		}

		/// <summary>The balance of this type (a WealthType name) that the server holds for the account with this uid; null when none.</summary>
		public long? Balance(string uid, string type)
		{
			lock (sync)
			{
				return accounts.TryGetValue(uid, out Account a) && a.balances.TryGetValue(type, out long value) ? value : (long?)null;
			}
		}

		/// <summary>
		/// Keeps the sent save unless the server holds a newer one than the save the game started from
		/// (lastSaveHash); the reply names both hashes so the game can tell.
		/// </summary>
		private static JsonObject Save(Account me, JsonObject sent)
		{
			string last = Str(sent, "lastSaveHash");
			if (me.saveHash == null || string.IsNullOrEmpty(last) || last == me.saveHash)
			{
				me.saveData = Str(sent, "data");
				me.saveHash = Str(sent, "currentSaveHash");
			}
			return new JsonObject { ["_t"] = "SaveProgressState", ["localSaveHash"] = Str(sent, "currentSaveHash"), ["remoteSaveHash"] = me.saveHash };
		}

		private JsonObject LevelDone(Account me, JsonObject sent)
		{
			string name = Str(sent, "campaign") ?? "None";
			int level = (int)Num(sent, "level");
			if (!me.campaigns.TryGetValue(name, out Campaign campaign))
			{
				me.campaigns[name] = campaign = new Campaign();
			}
			if (sent["win"] is JsonValue w && w.TryGetValue(out bool win) && win)
			{
				me.wins++;
				campaign.lastLevel = Math.Max(campaign.lastLevel, level);
				int scores = (int)Num(sent, "scores");
				campaign.scores[level] = Math.Max(scores, campaign.scores.TryGetValue(level, out int best) ? best : 0);
			}
			return new JsonObject { ["_t"] = "LevelsStatus", ["levels"] = Campaigns(me) };
		}

		/// <summary>
		/// Queues the gift for each receiver that has an account; after sending lives (not after asking
		/// for them) the sender may send again after GiftCooldown. The reply is the sender's poll.
		/// </summary>
		private JsonObject Gift(Account me, JsonObject sent)
		{
			foreach (var node in sent["uids"] as JsonArray ?? new JsonArray())
			{
				if (accounts.TryGetValue((string)node ?? "", out Account receiver))
				{
					receiver.gifts.Add(new JsonObject { ["_t"] = "GiftResponse", ["sender"] = me.name ?? me.uid, ["data"] = Str(sent, "data"), ["uid"] = me.uid, ["type"] = Str(sent, "giftType"), ["id"] = Str(sent, "id") });
				}
			}
			if (Str(sent, "giftType") != "GIFT")
			{
				me.giftAfter = Now() + (long)GiftCooldown.TotalMilliseconds;
			}
			return Poll(me);
		}

		/// <summary>The gifts waiting for the player (handed out once), and "sl": seconds until it may send gifts again.</summary>
		private static JsonObject Poll(Account me)
		{
			var gifts = new JsonArray(me.gifts.Select(g => (JsonNode)g.DeepClone()).ToArray());
			me.gifts.Clear();
			return new JsonObject { ["_t"] = "P", ["gifts"] = gifts, ["sl"] = SecondsTillGift(me), ["bonuses"] = new JsonArray() };
		}

		private static long SecondsTillGift(Account me)
		{
			return Math.Max(0, (me.giftAfter - Now() + 999) / 1000);
		}

		private static int Rating(Account a)
		{
			return 1200 + 10 * a.wins;
		}

		private static bool Online(Account a)
		{
			return DateTime.UtcNow - a.lastSeen < TimeSpan.FromMinutes(5);
		}

		/// <summary>The players among these uids that have an account.</summary>
		private JsonObject Friends(IEnumerable<string> uids)
		{
			var list = new JsonArray();
			foreach (string uid in uids)
			{
				if (uid != null && accounts.TryGetValue(uid, out Account a))
				{
					list.Add(new JsonObject { ["_t"] = "FriendInfo", ["uid"] = a.uid, ["name"] = a.name, ["photo"] = a.photo, ["online"] = Online(a) });
				}
			}
			return new JsonObject { ["_t"] = "GetFriendsResponse", ["friends"] = list };
		}

		private static JsonObject FriendInfo(Account a)
		{
			// The friend's lives: the balance that the friend's game reports.
			return new JsonObject { ["_t"] = "FriendInfoResponse", ["name"] = a.name, ["livesAmount"] = a.balances.TryGetValue("LIVES", out long lives) ? lives : 0, ["rating"] = Rating(a), ["online"] = Online(a), ["campaigns"] = new JsonObject { ["_t"] = "LevelsStatus", ["levels"] = Campaigns(a) } };
		}

		private static JsonObject Campaigns(Account a)
		{
			var levels = new JsonObject();
			foreach (var pair in a.campaigns)
			{
				var scores = new JsonObject();
				foreach (var s in pair.Value.scores)
				{
					scores[s.Key.ToString()] = s.Value;
				}
				levels[pair.Key] = new JsonObject { ["_t"] = "CampaignInfo", ["lastLevel"] = pair.Value.lastLevel, ["levelScores"] = scores };
			}
			return levels;
		}

		/// <summary>Takes a GameUpdate batch: each stat is kept with the client id and partner.</summary>
		private JsonObject TakeStatistics(string batch, string clientId, string partner)
		{
			var update = string.IsNullOrEmpty(batch) ? null : JsonNode.Parse(batch) as JsonObject;
			if (update == null)
			{
				return Error(400, "no statistics");
			}
			foreach (var stat in update["stats"] as JsonArray ?? new JsonArray())
			{
				if (stat is JsonObject entry)
				{
					var kept = (JsonObject)entry.DeepClone();
					kept["clientid"] = clientId ?? Str(update, "clientid");
					kept["partner"] = partner;
					statistics.Add(kept);
				}
			}
			return new JsonObject { ["_t"] = "GameUpdate", ["clientid"] = Str(update, "clientid") };
		}
	}
}
