/*
 * Reports a uid to the integration/referral path as a JSON object tagged ReferralRequest.
 * ReportReferer wraps the request through Server.WrapRequest, and ReportRefererRequest posts that
 * wrapped request with a callback that does nothing.
 */
using System;
using Boomlagoon.JSON;

public class ReferralRequest : AbstractRequest
{
    public string uid; // uid самого реферала

    public ReferralRequest() {}

    public ReferralRequest(string uid)
    {
        this.uid = uid;
    }

    public static ReferralRequest Deserialize(String s)
	{
	    return ReferralRequest.DeserializeJson(JsonObject.Parse(s));
	}

	public static ReferralRequest DeserializeJson(global::Boomlagoon.JSON.JsonObject source)
	{
	    if (source == null) return null;
		ReferralRequest referral = new ReferralRequest();
		referral.uid = source.GetString("uid");
		return referral;
	}

	public override String Serialize()
	{
	    return SerializeJson().ToString();
	}

	public JsonObject SerializeJson()
	{
		return new JsonObject {
			{ "_t", "ReferralRequest" },
			{ "uid", uid },
		};
	}

    public override string url { get { return "integration/referral"; } }

    public static AbstractRequest ReportReferer(string uid)
    {
        ReferralRequest request = new ReferralRequest(uid);
        return Server.WrapRequest(request);
    }

    /// <summary>
    /// The value passed in as referer becomes the uid the request carries.
    /// </summary>
    public static void ReportRefererRequest(string referer)
    {
        Server.SendPostRequest(ReportReferer(referer),
            request =>
            {
                // ignore errors
            });
    }
}
