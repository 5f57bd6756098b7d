/*
 * Carries no data: it only names the wealth/info path and serializes to a JSON object holding just
 * its _t tag.
 */
using System;
using Boomlagoon.JSON;
using UnityEngine;

public class GetWealthRequest : AbstractRequest
{
    public GetWealthRequest() { }

    public static GetWealthRequest Deserialize(String s)
	 {
	     return GetWealthRequest.DeserializeJson(JsonObject.Parse(s));
	 }
 
	 /// <summary>
	 /// Any non-null JSON object gives a fresh empty request, and null gives null.
	 /// </summary>
	 public static GetWealthRequest DeserializeJson(global::Boomlagoon.JSON.JsonObject source)
	 {
	     if (source == null) return null;
		 return new GetWealthRequest();
	 }
 
	 public override String Serialize()
	 {
	     return SerializeJson().ToString();
	 }
 
	 public JsonObject SerializeJson()
	 {
		 return new JsonObject {
			 { "_t", "GetWealthRequest" },
		 };
	 }
 
     public override string url { get { return "wealth/info"; } }
	 
	 /// <summary>
	 /// Send the returned value. Server.WrapRequest may return something other than request.
	 /// </summary>
	 public static AbstractRequest CreateWealthRequest()
     {
		 GetWealthRequest request = new GetWealthRequest();
		 return Server.WrapRequest(request);
     }
}
