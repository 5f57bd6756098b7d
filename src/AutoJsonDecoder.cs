/*
 * Turns a parsed JSON object into an instance of the type named by a string hint by passing the
 * object to that type's static DeserializeJson. The hint is normally the class name that
 * serializers such as Artifact.SerializeJson write under "_t". The one exception is "Error", which
 * maps to ErrorException. The result comes back as object, so callers cast it to the type they
 * expect. Null can come back from an unknown hint, and also from a decoder that itself returns
 * null, as Artifact's does for a null object.
 */
using Boomlagoon.JSON;
using UnityEngine;

public static class AutoJsonDecoder
{
	public static object DeserializeJson(JsonObject json, string typeHint)
	{
		// A C# string switch matches exactly and case-sensitively; a null hint matches no case and
		// falls through to default.
		switch(typeHint)
		{
			case "ServerSynchronizedWealth": return ServerSynchronizedWealth.DeserializeJson(json);
			case "BonusHistory": return BonusHistory.DeserializeJson(json);
			case "InitPayment": return InitPayment.DeserializeJson(json);
			case "AuthorizationInfo": return AuthorizationInfo.DeserializeJson(json);
			case "SaveLogInfo": return SaveLogInfo.DeserializeJson(json);
			case "GetWealthRequest": return GetWealthRequest.DeserializeJson(json);
			case "ReferralRequest": return ReferralRequest.DeserializeJson(json);
			case "SyncFriendsRequest": return SyncFriendsRequest.DeserializeJson(json);
			case "SyncMyInfoRequest": return SyncMyInfoRequest.DeserializeJson(json);
			case "IsFriendsRegisteredRequest": return IsFriendsRegisteredRequest.DeserializeJson(json);
			case "IsFriendsOnlineRequest": return IsFriendsOnlineRequest.DeserializeJson(json);
			case "LevelDoneRequest": return LevelDoneRequest.DeserializeJson(json);
			case "GetFriendInfoRequest": return GetFriendInfoRequest.DeserializeJson(json);
			case "GiftRequest": return GiftRequest.DeserializeJson(json);
			case "PlayerInfoRequest": return PlayerInfoRequest.DeserializeJson(json);
			case "SaveProgressRequest": return SaveProgressRequest.DeserializeJson(json);
			case "LoginToken": return LoginToken.DeserializeJson(json);
			case "PlayerInfoResponse": return PlayerInfoResponse.DeserializeJson(json);
			case "GiftResponse": return GiftResponse.DeserializeJson(json);
			case "FriendInfoResponse": return FriendInfoResponse.DeserializeJson(json);
			case "SaveProgressState": return SaveProgressState.DeserializeJson(json);
			case "TransactionContainer": return TransactionContainer.DeserializeJson(json);
			case "BonusResponse": return BonusResponse.DeserializeJson(json);
			case "SyncFriend": return SyncFriend.DeserializeJson(json);
			case "ReportTransactionsRequest": return ReportTransactionsRequest.DeserializeJson(json);
			case "Transaction": return Transaction.DeserializeJson(json);
			case "P": return P.DeserializeJson(json);
			case "SaveTransaction": return SaveTransaction.DeserializeJson(json);
			case "SaveTransactions": return SaveTransactions.DeserializeJson(json);
			case "W": return W.DeserializeJson(json);
			case "Payment": return Payment.DeserializeJson(json);
			case "AuthRequest": return AuthRequest.DeserializeJson(json);
			case "AuthRequestWithData": return AuthRequestWithData.DeserializeJson(json);
			case "ErrorRequest": return ErrorRequest.DeserializeJson(json);
			case "Error": return ErrorException.DeserializeJson(json);
			case "GetFriendsResponse": return GetFriendsResponse.DeserializeJson(json);
			case "FriendInfo": return FriendInfo.DeserializeJson(json);
			case "LevelsStatus": return LevelsStatus.DeserializeJson(json);
			case "CampaignInfo": return CampaignInfo.DeserializeJson(json);
			case "BonusHistoryHolder": return BonusHistoryHolder.DeserializeJson(json);
			case "Artifact": return Artifact.DeserializeJson(json);
			default:
				// Logs the unmatched hint and returns null rather than throwing.
				Debug.LogError("Unknown type hint " + typeHint);
				return null;
		}
	}
}
