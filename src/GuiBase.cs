using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The UI hub: the UI root and its camera, the popup parent, the UI size, the popup queue, the
/// language-change event and the resource listeners.
/// </summary>
public static class GuiBase
{
	public delegate void OnLanguageChange();

	public static event OnLanguageChange onLanguageChange;

	public static ScreenManager screenManager;

	/// <summary>
	/// UI units per screen pixel, set by UpdateResizeKoef.
	/// </summary>
	public static float resizeKoef = 1f;

	private static UIRoot uiRoot;

	private static readonly List<IResourcesListener> resourceListeners = new List<IResourcesListener>();

	private static readonly Queue<Action> popupQueue = new Queue<Action>();

	static GuiBase()
	{
		LanguageUtils.UpdateLanguageCallback += UpdateLanguage;
	}

	/// <summary>
	/// The scene's UI root, or null when the scene has none.
	/// </summary>
	public static UIRoot GetUIRoot()
	{
		if (uiRoot == null)
		{
			uiRoot = Object.FindObjectOfType(typeof(UIRoot)) as UIRoot;
		}
		return uiRoot;
	}

	/// <summary>
	/// Makes a UI root with a UI camera and a panel when the scene has none.
	/// </summary>
	public static void CheckOrAddUIRoot()
	{
		if (GetUIRoot() != null)
		{
			return;
		}
		GameObject root = new GameObject("UI Root");
		uiRoot = root.AddComponent<UIRoot>();
		root.AddComponent<UIPanel>();
		GameObject cameraObject = new GameObject("Camera");
		cameraObject.transform.parent = root.transform;
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 1f;
		cameraObject.AddComponent<UICamera>();
		UpdateResizeKoef();
	}

	public static Camera GuiCamera
	{
		get
		{
			UIRoot root = GetUIRoot();
			Camera camera = root != null ? root.GetComponentInChildren<Camera>() : null;
			return camera != null ? camera : Camera.main;
		}
	}

	/// <summary>
	/// Popups go under the root's "Popups" child when it has one, else under the root itself.
	/// </summary>
	public static GameObject GetPopupParent()
	{
		CheckOrAddUIRoot();
		Transform popups = uiRoot.transform.Find("Popups");
		return popups != null ? popups.gameObject : uiRoot.gameObject;
	}

	/// <summary>
	/// The UI's virtual height; without a UI root, the screen's.
	/// </summary>
	public static float GetUIRootHeight()
	{
		UIRoot root = GetUIRoot();
		return root != null ? root.activeHeight : Screen.height;
	}

	/// <summary>
	/// The virtual width follows the screen's aspect: 720 high on a 1280x720 screen is 1280 wide.
	/// </summary>
	public static float GetUIRootWidth()
	{
		if (Screen.height <= 0)
		{
			return GetUIRootHeight();
		}
		return GetUIRootHeight() * Screen.width / Screen.height;
	}

	/// <summary>
	/// Recomputes the UI scale after a size change: the root scales the virtual height to two
	/// world units, the height an orthographic UI camera of size 1 sees.
	/// </summary>
	public static void UpdateResizeKoef()
	{
		float height = GetUIRootHeight();
		resizeKoef = Screen.height > 0 ? height / Screen.height : 1f;
		UIRoot root = GetUIRoot();
		if (root != null && height > 0f)
		{
			float scale = 2f / height;
			root.transform.localScale = new Vector3(scale, scale, scale);
		}
	}

	/// <summary>
	/// The gift types whose popup was shown in this round of gifts; a popup covers the other
	/// gifts of its type.
	/// </summary>
	public static List<GiftType> shownGiftPopupsList = new List<GiftType>();

	private static readonly HashSet<GiftResponse> creditedGifts = new HashSet<GiftResponse>();

	/// <summary>
	/// A received life is shown with the other lives received, and each of them adds a life (up
	/// to the most lives); a request for lives gets its accept/decline popup. A type already shown
	/// this round only calls onClose, a frame later. all: the gifts waiting, this one among them.
	/// </summary>
	public static void GiftResponsePopups(GiftResponse gift, List<GiftResponse> all, Action onClose)
	{
		var lives = gift.type == GiftType.LIFE ? new List<GiftResponse>(all) : new List<GiftResponse>();
		lives.Add(gift);
		if (shownGiftPopupsList.Contains(gift.type))
		{
			lives = new List<GiftResponse> { gift };
			UIUtils.SetTimeout(() => { if (onClose != null) onClose(); }, 0);
		}
		else
		{
			shownGiftPopupsList.Add(gift.type);
			if (gift.type == GiftType.LIFE)
			{
				ReceivedGiftPopup.ShowPopup(gift, all, onClose);
			}
			else
			{
				RequestGiftPopup.ShowPopup(gift, all, onClose);
			}
		}
		foreach (GiftResponse life in lives)
		{
			if (life.type == GiftType.LIFE && creditedGifts.Add(life) && Wealth.Get(WealthType.LIVES) < RubySetup.MaxLives)
			{
				Wealth.Add(WealthType.LIVES, 1, TransactionType.LifeRestored);
			}
		}
	}

	/// <summary>
	/// A message to a friend goes through the social network.
	/// </summary>
	public static void MessagePopup(FriendInfo friend)
	{
		SocialNetwork.Invite("message to " + friend.uid);
		ConfirmPopup.ShowPopup(Localization.Get("MessageSent"));
	}

	/// <summary>
	/// Shows the popup at once when none is shown, else when the shown ones close.
	/// </summary>
	public static void QueuePopup(Action showPopup)
	{
		if (IngamePopup.PopupsShown())
		{
			popupQueue.Enqueue(showPopup);
		}
		else
		{
			showPopup();
		}
	}

	/// <summary>
	/// A big message over the level (a star reached) that fades out in a second.
	/// </summary>
	public static void SpawnBigText(string text)
	{
		GameObject go = new GameObject("BigText");
		go.transform.parent = GetPopupParent().transform;
		go.transform.localScale = Vector3.one;
		UILabel label = go.AddComponent<UILabel>();
		label.text = text;
		label.depth = 1000;
		TweenAlpha.Begin(go, 1f, 0f).from = 1f;
		UIUtils.SetTimeout(() => NGUITools.Destroy(go), 1000);
	}

	/// <summary>
	/// The level start popup, made once by DifficultySelectorPopup.ShowPopup.
	/// </summary>
	public static DifficultySelectorPopup DifficultySelectorPopup;

	/// <summary>
	/// True when an active UI collider lies under the screen point.
	/// </summary>
	public static bool IsOnGuiElement(Vector3 screenPos)
	{
		UIRoot root = GetUIRoot();
		if (root == null)
		{
			return false;
		}
		Vector3 p = GuiCamera.ScreenToWorldPoint(screenPos);
		foreach (Collider c in root.GetComponentsInChildren<Collider>())
		{
			Bounds b = c.bounds;
			if (c.enabled && p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// An open level gets its start popup (which starts it directly when there is no popup); a
	/// locked one nothing.
	/// </summary>
	public static void ShowDifficultySelectorOrLoadLevel(LevelConfig level)
	{
		if (!ProgressLogic.IsLevelUnlocked(level))
		{
			Debug.Log("Level locked: " + level.FullName);
			return;
		}
		global::DifficultySelectorPopup.ShowPopup(level);
	}

	/// <summary>
	/// The lives popup with the VIP offer when it exists, else the plain one.
	/// </summary>
	public static void ShowLifeAndVipPopup(Action onClose)
	{
		if (PrefabLibrary.GetPopup(typeof(LifeAndPremiumPopup), true) != null)
		{
			LifeAndPremiumPopup.ShowPopup(onClose);
		}
		else
		{
			LifePopup.ShowPopup(onClose);
		}
	}

	/// <summary>
	/// Called as a popup closes: shows the next queued popup.
	/// </summary>
	public static void RunPopupQueue()
	{
		if (popupQueue.Count > 0)
		{
			popupQueue.Dequeue()();
		}
	}

	/// <summary>
	/// Fits the UI to the screen: through the scene's ScreenManager when it has one.
	/// </summary>
	public static void ResizeScreen()
	{
		if (screenManager != null)
		{
			screenManager.ResizeScreen();
			return;
		}
		CheckOrAddUIRoot();
		UpdateResizeKoef();
	}

	public static void TakeScreenshot()
	{
		string file = string.Format("Screenshot_{0:yyyyMMdd_HHmmss}.png", DateTime.Now);
		Application.CaptureScreenshot(file, 1);
		Debug.Log("Screenshot saved: " + file);
	}

	private static void UpdateLanguage()
	{
		if (onLanguageChange != null)
		{
			onLanguageChange();
		}
	}

	public static void AddResourceListener(IResourcesListener listener)
	{
		if (!resourceListeners.Contains(listener))
		{
			resourceListeners.Add(listener);
		}
	}

	public static void RemoveResourceListener(IResourcesListener listener)
	{
		resourceListeners.Remove(listener);
	}

	/// <summary>
	/// Refreshes the listeners that show this resource; destroyed ones are dropped.
	/// </summary>
	public static void UpdateResourceListeners(ResourceType type, string reason)
	{
		resourceListeners.RemoveAll(listener => listener == null);
		foreach (IResourcesListener listener in resourceListeners.ToArray())
		{
			if (listener.GetResourceType() == type)
			{
				listener.UpdateResources();
			}
		}
	}

	/// <summary>
	/// The open ruby shop, if any.
	/// </summary>
	public static BuyScreenNew paymentWindow;

	public static void UpdateAllResourceListeners()
	{
		foreach (ResourceType type in Enum.GetValues(typeof(ResourceType)))
		{
			UpdateResourceListeners(type, "all");
		}
	}
}
