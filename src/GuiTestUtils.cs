using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Random test data for the popup test bench, built from the game's own types, and integration
/// callbacks that only log, so popups can be shown without a server.
/// </summary>
public static class GuiTestUtils
{
	public static void OnProgressReady()
	{
		Debug.Log("Test: progress ready");
	}

	public static void OnLoginFailed(string msg)
	{
		Debug.Log("Test: login failed: " + msg);
	}

	public static void OnConnectionFailed(string msg)
	{
		Debug.Log("Test: connection failed: " + msg);
	}

	public static void OnLoadFromBackup()
	{
		Debug.Log("Test: loaded from backup");
	}

	public static void OnFriendsReceived()
	{
		Debug.Log("Test: friends received");
	}

	public static void OnPaymentSystemInit()
	{
		Debug.Log("Test: payment system ready");
	}

	public static void SyncAllLoginButtons()
	{
		Debug.Log("Test: sync login buttons");
	}

	public static void ShowGiftsAndBonusesPopup()
	{
		Debug.Log("Test: gifts and bonuses");
	}

	/// <summary>
	/// A board that is never started (its object stays inactive): a shipped level's move limit and
	/// a random score and move count, up to half again its third star's score.
	/// </summary>
	public static GameLogic GenerateRandomGameLogic()
	{
		List<LevelConfig> levels = LevelConfig.LoadAll();
		LevelConfig level = levels[Random.Range(0, levels.Count)];
		GameObject holder = new GameObject("TestGameLogic");
		holder.SetActive(false);
		GameLogic logic = holder.AddComponent<GameLogic>();
		logic.MoveLimit = level.MoveLimit;
		logic.moves = Random.Range(0, level.MoveLimit + 1);
		logic.score = Random.Range(0, level.TargetScore3 * 3 / 2 + 1);
		return logic;
	}

	/// <summary>
	/// A level in the making: a copy of a random shipped level, placed in a random later campaign
	/// (one still to unlock on a new save) that asks for a star more than it has.
	/// </summary>
	public static LevelConfig GetDevLevel()
	{
		List<LevelConfig> levels = LevelConfig.LoadAll();
		LevelConfig level = Object.Instantiate(levels[Random.Range(0, levels.Count)]);
		List<Campaign> later = GlobalSetup.AllowedCampaigns.Where(c => c > Campaign.FirstCampaign).ToList();
		level.Campaign = later[Random.Range(0, later.Count)];
		CampaignConfig.GetCampaign(level.Campaign).levelRequirements = new LevelRequirementsStars(ProgressLogic.GetStarsInCampaign(level.Campaign) + 1);
		level.name = "DevLevel";
		return level;
	}

	public static SpellKind GetRandomSpellKind()
	{
		return RandomOf<SpellKind>(1);
	}

	/// <summary>
	/// A completed bonus of this type with a random reward; an item reward is named after an
	/// artifact kind.
	/// </summary>
	public static BonusResponse GetRandomBonus(BonusType type)
	{
		BonusResponse bonus = new BonusResponse();
		bonus.bonusType = type;
		bonus.rewardType = RandomOf<RewardType>(0);
		bonus.completed = true;
		bonus.amount = Random.Range(1, 100);
		bonus.name = RandomOf<ArtifactKind>(1).ToString();
		bonus.day = Random.Range(0, 7);
		return bonus;
	}

	/// <summary>
	/// One to five gifts of random kinds, each from a random friend.
	/// </summary>
	public static List<GiftResponse> GetRandomGifts()
	{
		List<GiftResponse> gifts = new List<GiftResponse>();
		foreach (FriendInfo friend in FriendsTest.GetRandomFriendInfos(Random.Range(1, 6)))
		{
			GiftResponse gift = new GiftResponse();
			gift.sender = friend.name;
			gift.uid = friend.uid;
			gift.type = RandomOf<GiftType>(0);
			gift.id = Guid.NewGuid().ToString("N");
			gift.data = string.Empty;
			gifts.Add(gift);
		}
		return gifts;
	}

	public static GiftResponse GetRandomGiftResonse(List<GiftResponse> gifts)
	{
		return gifts[Random.Range(0, gifts.Count)];
	}

	/// <summary>
	/// A random value of the enum from the given position on (1 skips a leading None).
	/// </summary>
	private static T RandomOf<T>(int first)
	{
		Array values = Enum.GetValues(typeof(T));
		return (T)values.GetValue(Random.Range(Mathf.Min(first, values.Length - 1), values.Length));
	}
}
