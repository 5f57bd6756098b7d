/*
 * Keeps one small HUD counter in step with the resource chosen by ListenerResourceType, and opens
 * that resource's popup when Button is clicked. It registers with GuiBase in Awake and unregisters
 * in OnDestroy. Start, OnEnable and application pause call UpdateResources(true), which writes
 * text directly, while the parameterless UpdateResources animates. UpdateResources reads the game
 * state, shows or hides this object and its timer, and routes numbers and strings through the two
 * SetText overloads. Those apply Format and trigger AnimateListener when the shown text changes.
 */
using System;
using UnityEngine;

public class ResourcesListenerSmall : IResourcesListener
{
	public UILabel labelSmall;

	public Transform labelTimer;

	public CountDown labelCountdown;

	public ResourceType ListenerResourceType;

	public string Format;

	public Collider Button;

	/// <summary>
	/// Called from the lives countdown action in UpdateResources, after the counter and the timer
	/// have been refreshed.
	/// </summary>
	internal Action onTimerEnd;

	/// <summary>
	/// Copy of icon made on the first animation and reused afterwards, so repeated pulses don't
	/// keep adding children.
	/// </summary>
	private UISprite iconGhost;

	public UISprite icon;

	public UIButton errorButton;

	private void OnDestroy()
	{
		// Undoes the registration made in Awake, so GuiBase no longer calls into a destroyed
		// component.
		this.RemoveResourceListener();
	}

	private void Awake()
	{
		if (this.labelSmall == null)
		{
			this.labelSmall = base.GetComponent<UILabel>();
		}
		this.AddResourceListener();
		if (this.Button != null)
		{
			UIEventListener.Get(this.Button.gameObject).onClick = delegate(GameObject go)
			{
				// Refreshes the counter with animation before the popup opens.
				this.UpdateResources();
				switch (this.ListenerResourceType)
				{
				case ResourceType.Gold:
					BuyGoldBigScreenNew.ShowPopup(null, null);
					break;
				case ResourceType.Ruby:
					BuyScreenNew.ShowPopup(null);
					break;
				case ResourceType.Life:
					GuiBase.ShowLifeAndVipPopup(null);
					break;
				case ResourceType.PremiumAccount:
					GuiBase.ShowLifeAndVipPopup(null);
					break;
				case ResourceType.Gift:
					SendMassGiftPopup.ShowPopup(null, null);
					break;
				// Same priority that UpdateResources uses to pick the label for this type: login
				// first, then friend invites, then the leaderboard for the furthest unlocked
				// level. The click therefore matches what the label shows.
				case ResourceType.Friends:
					if (Auth.CanLogin())
					{
						LoginPopup.ShowPopup(null, null);
					}
					else if (Friends.IsFriendsSupported())
					{
						InviteFriendsSimplePopup.ShowPopup(null);
					}
					else if (Integration.EnabledLeaderboards())
					{
						CampaignLevelIndex maxUnlockedLevelAndCampaign = ProgressLogic.GetMaxUnlockedLevelAndCampaign();
						if (maxUnlockedLevelAndCampaign != null)
						{
							Integration.ShowLeaderboard(maxUnlockedLevelAndCampaign.campaign, maxUnlockedLevelAndCampaign.levelIndex);
						}
						else
						{
							global::UnityEngine.Debug.LogError("No max unlocked level found!");
						}
					}
					else
					{
						global::UnityEngine.Debug.LogError("Leaderboards disabled/Friends disabled/Login disabled");
					}
					break;
				case ResourceType.Star:
					ScenesLogic.LoadNextUnlockedLevel();
					break;
				}
			};
		}
		if (this.errorButton != null)
		{
			UIEventListener.Get(this.errorButton.gameObject).onClick = new UIEventListener.VoidDelegate(this.ErrorPopup);
		}
	}

	private void ErrorPopup(GameObject go)
	{
		ConfirmPopup.ShowPopup("Unstable internet connection", string.Empty, null, null);
	}

	private void Start()
	{
		this.UpdateResources(true);
	}

	private void OnEnable()
	{
		this.UpdateResources(true);
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// Refreshes instantly on both pausing and resuming, since pauseStatus is only logged.
		Debug.Log("Updating resources for pause status: " + pauseStatus);
		this.UpdateResources(true);
	}

	/// <summary>
	/// Writes a string, through Format when one is set, and animates when the formatted result
	/// differs from the current text unless instant. Any TweenLabelText is destroyed first so a
	/// running count tween can't overwrite the new text on later frames. Example: Format "x{0}" and
	/// newText "5" give "x5".
	/// </summary>
	private void SetText(string newText, bool instant)
	{
		if (this.labelSmall == null)
		{
			return;
		}
		if (!instant)
		{
			if (string.IsNullOrEmpty(this.Format))
			{
				if (this.labelSmall.text != newText)
				{
					this.AnimateListener();
				}
			}
			else if (this.labelSmall.text != string.Format(this.Format, newText))
			{
				this.AnimateListener();
			}
		}
		if (this.labelSmall.GetComponent<TweenLabelText>() != null)
		{
			UnityEngine.Object.Destroy(this.labelSmall.GetComponent<TweenLabelText>());
		}
		if (string.IsNullOrEmpty(this.Format))
		{
			this.labelSmall.text = newText;
		}
		else
		{
			this.labelSmall.text = string.Format(this.Format, newText);
		}
	}

	/// <summary>
	/// Numeric variant. With instant it writes the formatted value at once; otherwise it starts a
	/// 0.5 second TweenLabelText toward newValue and passes Format on, so each step is formatted
	/// the same way.
	/// </summary>
	private void SetText(int newValue, bool instant)
	{
		if (this.labelSmall == null)
		{
			return;
		}
		// Only instant writes remove an existing tween; a non-instant call leaves it and calls
		// TweenLabelText.Begin on the same object.
		if (instant && this.labelSmall.GetComponent<TweenLabelText>() != null)
		{
			UnityEngine.Object.Destroy(this.labelSmall.GetComponent<TweenLabelText>());
		}
		if (!instant)
		{
			if (string.IsNullOrEmpty(this.Format))
			{
				if (this.labelSmall.text != newValue.ToString())
				{
					this.AnimateListener();
				}
			}
			else if (this.labelSmall.text != string.Format(this.Format, newValue))
			{
				this.AnimateListener();
			}
		}
		if (instant)
		{
			if (string.IsNullOrEmpty(this.Format))
			{
				this.labelSmall.text = newValue.ToString();
			}
			else
			{
				this.labelSmall.text = string.Format(this.Format, newValue);
			}
		}
		else
		{
			TweenLabelText tweenLabelText = TweenLabelText.Begin(this.labelSmall.gameObject, 0.5f, newValue);
			if (!string.IsNullOrEmpty(this.Format))
			{
				tweenLabelText.format = this.Format;
			}
			int from;
			// The tween's from is set to the current number only when the label text parses as a
			// plain integer. Formatted text such as "x5" doesn't parse, so from is left as Begin
			// set it.
			if (int.TryParse(this.labelSmall.text, out from))
			{
				tweenLabelText.from = from;
			}
		}
	}

	public void UpdateResources(bool instant)
	{
		// Each guard stops the update when a referenced part sits on this object's own transform.
		// The code below toggles this object's active state and AnimateListener scales it, and
		// either would then act on that part as well.
		if (this.labelTimer == base.transform)
		{
			Debug.LogError("labelTimer same as transform!", base.gameObject);
			return;
		}
		if (this.labelSmall != null && this.labelSmall.transform == base.transform)
		{
			Debug.LogError("labelSmall same as transform!", base.gameObject);
			return;
		}
		if (this.labelCountdown != null && this.labelCountdown.transform == base.transform)
		{
			Debug.LogError("labelCountdown same as transform!", base.gameObject);
			return;
		}
		if (this.icon != null && this.icon.transform == base.transform)
		{
			Debug.LogError("icon same as transform!", base.gameObject);
			return;
		}
		if (this.errorButton != null && this.errorButton.transform == base.transform)
		{
			Debug.LogError("errorButton same as transform!", base.gameObject);
			return;
		}
		// In the editor outside play mode no game state is read and the label shows "?".
		if (!Application.isEditor || Application.isPlaying)
		{
			switch (this.ListenerResourceType)
			{
			case ResourceType.Gold:
				this.SetText(ProgressLogic.GetCurrentGold(), instant);
				break;
			case ResourceType.Ruby:
				this.SetText(Wealth.Get(WealthType.RUBIES), instant);
				break;
			case ResourceType.Life:
				// Premium: the timer is hidden and the label gets "8" turned a quarter turn, then
				// this whole object is deactivated.
				if (Wealth.IsPremiumAccount())
				{
					if (this.labelTimer != null)
					{
						NGUITools.SetActive(this.labelTimer.gameObject, false);
					}
					this.SetText("8", instant);
					if (this.labelSmall != null)
					{
						this.labelSmall.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
					}
					NGUITools.SetActive(base.gameObject, false);
				}
				else
				{
					if (this.labelSmall != null)
					{
						this.labelSmall.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
					}
					int lives = Wealth.Get(WealthType.LIVES);
					// Below RubySetup.MaxLives the regeneration timer shows; at or above it the
					// timer is hidden and only the count is written.
					if (lives < RubySetup.MaxLives)
					{
						if (this.labelTimer != null)
						{
							NGUITools.SetActive(this.labelTimer.gameObject, true);
						}
						this.SetText(lives, instant);
						if (this.labelTimer != null && this.labelCountdown != null)
						{
							// The action is assigned rather than added, so repeated updates keep a
							// single handler. When the countdown ends it refreshes with animation,
							// restarts the countdown for the next life and then calls onTimerEnd.
							this.labelCountdown.SetTimer(Wealth.GetNextWealthUpdateDelay(WealthType.LIVES), RubySetup.WealthUpdateTimeout, false, this.errorButton);
							this.labelCountdown.action = delegate
							{
								this.UpdateResources();
								this.labelCountdown.SetTimer(Wealth.GetNextWealthUpdateDelay(WealthType.LIVES), RubySetup.WealthUpdateTimeout, false, this.errorButton);
								if (this.onTimerEnd != null)
								{
									this.onTimerEnd();
								}
							};
						}
					}
					else
					{
						if (this.labelTimer != null)
						{
							NGUITools.SetActive(this.labelTimer.gameObject, false);
						}
						this.SetText(lives, instant);
					}
					NGUITools.SetActive(base.gameObject, true);
				}
				break;
			case ResourceType.PremiumAccount:
				if (Wealth.IsPremiumAccount())
				{
					NGUITools.SetActive(base.gameObject, true);
					this.SetText(Localization.Get("HasVipSmall"), instant);
				}
				else
				{
					NGUITools.SetActive(base.gameObject, false);
				}
				break;
			case ResourceType.Gift:
				if (Friends.IsFriendsSupported())
				{
					NGUITools.SetActive(base.gameObject, true);
				}
				else
				{
					NGUITools.SetActive(base.gameObject, false);
				}
				break;
			// Shown by priority: a login prompt while login is possible, else the friend count,
			// else "[cup]" plus the furthest unlocked level index, else hidden. For example, level
			// index 12 gives "[cup]12 ".
			case ResourceType.Friends:
				if (Auth.CanLogin())
				{
					NGUITools.SetActive(base.gameObject, true);
					this.SetText(Localization.Get("LoginSmall"), instant);
				}
				else if (Friends.IsFriendsSupported())
				{
					NGUITools.SetActive(base.gameObject, true);
					this.SetText(Friends.GetFriendsCount(), instant);
				}
				else if (Integration.EnabledLeaderboards())
				{
					CampaignLevelIndex maxUnlockedLevelAndCampaign = ProgressLogic.GetMaxUnlockedLevelAndCampaign();
					if (maxUnlockedLevelAndCampaign != null)
					{
						NGUITools.SetActive(base.gameObject, true);
						this.SetText("[cup]" + maxUnlockedLevelAndCampaign.levelIndex + " ", instant);
					}
					else
					{
						NGUITools.SetActive(base.gameObject, false);
					}
				}
				else
				{
					NGUITools.SetActive(base.gameObject, false);
				}
				break;
			case ResourceType.Star:
			{
				// Shows the total star count as a number.
				int totalStars = ProgressLogic.GetTotalStars();
				int newValue = totalStars;
				if (newValue == totalStars)
				{
					this.SetText(newValue, instant);
				}
				else
				{
					this.SetText(string.Concat(new object[]
					{
						newValue,
						"/",
						totalStars
					}), instant);
				}
				break;
			}
			// A resource type with no case here throws, whereas the click handler simply does
			// nothing for it.
			default:
				throw new ArgumentOutOfRangeException();
			}
		}
		else
		{
			this.SetText("?", instant);
		}
	}

	public override void RemoveResourceListener()
	{
		GuiBase.RemoveResourceListener(this);
	}

	public override void AddResourceListener()
	{
		GuiBase.AddResourceListener(this);
	}

	public override ResourceType GetResourceType()
	{
		return this.ListenerResourceType;
	}

	/// <summary>
	/// Animated refresh, used by the click handler; lifecycle events use the instant form.
	/// </summary>
	public override void UpdateResources()
	{
		this.UpdateResources(false);
	}

	/// <summary>
	/// Pulses only when this object has no UILabel of its own and icon is set. The object jumps to
	/// 1.2 scale and bounces back to 1 over one second. Meanwhile iconGhost, placed over icon,
	/// grows to twice icon's scale and fades from alpha 1 to 0.
	/// </summary>
	public override void AnimateListener()
	{
		if (base.gameObject.GetComponent<UILabel>() == null)
		{
			if (this.icon != null)
			{
				base.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
				TweenScale tweenScale = TweenScale.Begin(base.gameObject, 1f, Vector3.one);
				tweenScale.method = UITweener.Method.BounceIn;
				if (this.icon != null)
				{
					if (this.iconGhost == null)
					{
						// The ghost is a sibling copy of icon under icon's parent, created only
						// once.
						this.iconGhost = NGUITools.AddChild(this.icon.transform.parent.gameObject, this.icon.gameObject).GetComponent<UISprite>();
					}
					if (this.iconGhost != null)
					{
						this.iconGhost.transform.localPosition = this.icon.transform.localPosition;
						this.iconGhost.transform.localScale = this.icon.transform.localScale;
						TweenScale.Begin(this.iconGhost.gameObject, 1f, this.iconGhost.transform.localScale * 2f);
						TweenAlpha tweenAlpha = TweenAlpha.Begin(this.iconGhost.gameObject, 1f, 0f);
						tweenAlpha.from = 1f;
					}
				}
			}
		}
	}
}
