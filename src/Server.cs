using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Boomlagoon.JSON;
using UnityEngine;

/// <summary>
/// The game's client of its own server: posts a request's JSON with its headers to
/// ServerSetup.LobbyServerAddress + request.url and hands back the JSON reply.
/// </summary>
public static class Server
{
	/// <summary>
	/// Adds the session's login token, when there is one, to the request's headers.
	/// </summary>
	public static AbstractRequest WrapRequest(AbstractRequest request)
	{
		if (Auth.currentAuth != null)
		{
			Auth.currentAuth.WrapRequest(request);
		}
		return request;
	}

	/// <summary>
	/// onDone gets the reply object; offline, a failed request, an unreadable reply or a reply of type
	/// "Error" go to onError (when given) with the reason instead.
	/// </summary>
	public static void SendPostRequest(AbstractRequest request, Action<JsonObject> onDone, Action<string> onError = null)
	{
		string address = ServerSetup.LobbyServerAddress;
		if (string.IsNullOrEmpty(address))
		{
			Fail(onError, "offline: no game server set");
			return;
		}
		if (request == null || request.url == null)
		{
			Fail(onError, "request without url");
			return;
		}
		Integration.StartCoroutine(Post(address + request.url, request, onDone, onError));
	}

	private static IEnumerator Post(string url, AbstractRequest request, Action<JsonObject> onDone, Action<string> onError)
	{
		var headers = new Dictionary<string, string>(request.headers);
		headers["Content-Type"] = "application/json";
		WWW www = new WWW(url, Encoding.UTF8.GetBytes(request.Serialize()), headers);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			Fail(onError, url + ": " + www.error);
			yield break;
		}
		JsonObject reply = string.IsNullOrEmpty(www.text) ? null : JsonObject.Parse(www.text);
		if (reply == null)
		{
			Fail(onError, url + ": unreadable reply");
			yield break;
		}
		if (reply.ContainsKey("_t") && reply.GetString("_t") == "Error")
		{
			Fail(onError, url + ": " + reply.GetString("error"));
			yield break;
		}
		if (onDone != null)
		{
			onDone(reply);
		}
	}

	private static void Fail(Action<string> onError, string reason)
	{
		Debug.LogWarning("Server: " + reason);
		if (onError != null)
		{
			onError(reason);
		}
	}
}
