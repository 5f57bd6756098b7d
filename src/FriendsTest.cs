/*
 * Builds test friend records with a random uid, first and last name and online flag, and an empty
 * photo. The list overloads call the single-friend builder once per requested count, so a count of
 * zero or less gives an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Random friends for the popup test bench: no photo, so each shows the fallback face.
/// </summary>
public static class FriendsTest
{
	private static readonly string[] names = { "Anna", "Boris", "Clara", "Dmitri", "Eva", "Felix", "Greta", "Hugo" };

	private static readonly string[] lastNames = { "Ivanova", "Petrov", "Smith", "Novak", "Berg" };

	public static FriendInfo GetRandomFriendInfo()
	{
		FriendInfo friend = new FriendInfo();
		// Integer Random.Range excludes its maximum, so uids run from test1000 to test99999, and
		// two friends can get the same uid.
		friend.uid = "test" + Random.Range(1000, 100000);
		friend.name = names[Random.Range(0, names.Length)];
		friend.lastName = lastNames[Random.Range(0, lastNames.Length)];
		friend.photo = string.Empty;
		// About half the friends come out online.
		friend.online = Random.value < 0.5f;
		return friend;
	}

	public static List<FriendInfo> GetRandomFriendInfos()
	{
		// Between 3 and 11 friends, because the upper bound 12 is exclusive.
		return GetRandomFriendInfos(Random.Range(3, 12));
	}

	public static List<FriendInfo> GetRandomFriendInfos(int count)
	{
		List<FriendInfo> friends = new List<FriendInfo>();
		for (int i = 0; i < count; i++)
		{
			friends.Add(GetRandomFriendInfo());
		}
		return friends;
	}
}
