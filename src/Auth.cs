/*
 * Holds the signed-in state as static data shared across the game and answers login and gift
 * questions from it. A non-null currentAuth marks the player as authorized, and loginData carries
 * the gift flags and the bonus list that bonus processing appends to. Each login option comes from
 * the payment service and is false when no service exists. isReady starts false, and only SetReady
 * sets it.
 */
using UnityEngine;

internal static class Auth 
{
	public static AuthData currentAuth;
	public static LoginData loginData;
	
	internal static bool isReady;
	
	/// <summary>
	/// Makes GetClientUid log the missing-service warning once per run; later calls just return an
	/// empty string.
	/// </summary>
	private static bool wasWarning;
	
	public static string GetClientUid()
	{
		if (The.paymentService == null)
		{
			if (!wasWarning)
			{
				wasWarning = true;
				Debug.Log("Payment service = NULL while getting client Uid");
			}
			return string.Empty;
		}
		return The.paymentService.GetClientId();
	}

 	public static bool IsReady()
	{
		return isReady;
	}
	
	public static bool HasLogedInWithPartner()
	{
		return !string.IsNullOrEmpty(PlayerPrefs.GetString("auth_info"));
	}
	
	public static void SetReady()
	{
		isReady = true;
	}

	internal static AuthorizationInfo GetAuthorizationInfo()
	{
		return AuthorizationInfo.Deserialize(PlayerPrefs.GetString("auth_info"));
	}

	public static bool IsAuthorized()
	{
		return currentAuth != null;
	}
	
	public static bool CanLoginWithOk()
	{
		return !Payments.PaymentServiceExists() ? false : The.paymentService.CanLoginWithOk();
	}
	
	public static bool CanLoginWithGoogle()
	{
		return !Payments.PaymentServiceExists() ? false : The.paymentService.CanLoginWithGoogle();
	}
	
	public static bool CanLoginWithFacebook()
	{
		return !Payments.PaymentServiceExists() ? false : The.paymentService.CanLoginWithFacebook();
	}
	
	public static bool CanLogin()
	{
		// The fakeFriends setting turns off every login option, whatever the payment service
		// allows.
		if(GlobalSetup.fakeFriends) return false;
		return CanLoginWithFacebook () || CanLoginWithGoogle () || CanLoginWithOk ();
	}
	
	public static bool CanGiftsBeSentNow()
	{
		if(loginData == null) return false;
		return loginData.CanGiftsBeSentNow;
	}
	
	public static bool CanGiftsBeSentInGeneral()
	{
		if(loginData == null) return false;
		return loginData.CanGiftsBeSentInGeneral;
	}
	
	public static bool IsAuthEnabled()
	{
		if(PartnerSetup.currentPartnerConfig == null) return false;
		return !PartnerSetup.currentPartnerConfig.authDisabled;
	}
}
