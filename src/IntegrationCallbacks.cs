using System;

/// <summary>
/// Hooks that the scene in charge (MainMenuLogic) sets and that Integration raises: progress ready,
/// login failed, no connection, rubies changed, backup loaded, friends received, payments ready,
/// login buttons to sync, gifts and bonuses to show, a life gained.
/// </summary>
public static class IntegrationCallbacks
{
	public static Action OnProgressReady;
	public static Action<string> OnLoginFailed;
	public static Action<string> OnConnectionFailed;
	public static Action OnRubiesChanged;
	public static Action OnLoadFromBackup;
	public static Action OnFriendsReceived;
	public static Action OnPaymentSystemInit;
	public static Action SyncAllLoginButtons;
	public static Action ShowGiftsAndBonusesPopup;
	public static Action OnLiveGained;
}
