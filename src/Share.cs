using UnityEngine;

/// <summary>
/// Wall posts on the social network the player signed in with: a win, a bonus. The post is built
/// by ShareFunctions/ShareObject.
/// </summary>
public static class Share
{
	public static bool CanShare()
	{
		return SocialNetwork.IsSignedIn && The.paymentService != null;
	}

	/// <summary>
	/// Automatic posts: no option of the game turns them on.
	/// </summary>
	public static bool AutoShare()
	{
		return false;
	}

	/// <summary>
	/// Shows the share button of the signed-in network (the plain one for a network without its
	/// own) and hides the others; none when sharing is not possible.
	/// </summary>
	public static void ChooseShareButton(EventDelegate.Callback onShare, UIButton share, UIButton fb, UIButton ok, UIButton google)
	{
		UIButton chosen = null;
		if (CanShare())
		{
			switch (SocialNetwork.network)
			{
				case "Facebook":
					chosen = fb;
					break;
				case "Ok":
				case "OkAndroid":
					chosen = ok;
					break;
				case "GooglePlus":
					chosen = google;
					break;
			}
			if (chosen == null)
			{
				chosen = share;
			}
		}
		foreach (UIButton button in new[] { share, fb, ok, google })
		{
			if (button != null)
			{
				NGUITools.SetActive(button.gameObject, button == chosen);
			}
		}
		if (chosen != null)
		{
			EventDelegate.Set(chosen.onClick, onShare);
		}
	}

	public static void ShareWin(int stars, DifficultyLevel difficulty, bool automatic)
	{
		int level = The.level != null ? The.level.Index + 1 : 1;
		Post(ShareFunctions.GetShareObjectLevelUp(level), automatic);
	}

	public static void ShareBonus(BonusResponse bonus, bool automatic)
	{
		Post(ShareFunctions.GetShareObjectBonus(bonus), automatic);
	}

	/// <summary>
	/// The sprite of the signed-in network's share icon; empty when none.
	/// </summary>
	public static string GetPartnerShareIcon()
	{
		if (!CanShare())
		{
			return string.Empty;
		}
		return "share-" + SocialNetwork.network.ToLowerInvariant();
	}

	private static void Post(ShareObject post, bool automatic)
	{
		if (post == null || !CanShare())
		{
			return;
		}
		Debug.Log("Share" + (automatic ? " (automatic): " : ": ") + post.type);
		SocialNetwork.Post(post.title, post.message, post.imageUrl, post.GetOgUrl());
	}
}
