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
	/// "Error" (read as ErrorException: "Code: 401, Error: ...") go to onError (when given) instead.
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

		JsonObject reply = null;
		try
		{
			reply = string.IsNullOrEmpty(www.text) ? null : JsonObject.Parse(www.text);
		}
		catch (Exception)
		{
		}
		ErrorException serverError = reply != null && reply.GetString("_t") == "Error" ? Decode<ErrorException>(reply) : null;
		if (serverError != null || !string.IsNullOrEmpty(www.error) || reply == null)
		{
			Fail(onError, url + ": " + (serverError != null ? serverError.ToString() : www.error ?? "unreadable reply"));
			yield break;
		}
		if (onDone != null)
		{
			onDone(reply);
		}
	}

	/// <summary>
	/// The reply as the type that its "_t" names (AutoJsonDecoder); null when it is another type.
	/// </summary>
	public static T Decode<T>(JsonObject reply) where T : class
	{
		return reply == null ? null : AutoJsonDecoder.DeserializeJson(reply, reply.GetString("_t")) as T;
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
