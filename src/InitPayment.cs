/*
 * Starts a payment on the payment path with a type, a source and the language in use at
 * construction, and converts these to and from a JSON object tagged InitPayment.
 */
using System;
using System.Text;
using Boomlagoon.JSON;
using UnityEngine;

public class InitPayment : AbstractRequest
{
	public String type;

	public InitPayment() {}

	/// <summary>
	/// Sets source and captures Localization.language at this moment; type stays null unless it is
	/// set afterwards.
	/// </summary>
	public InitPayment(String source)
	{
		this.source = source;
		lang = Localization.language;
	}

	public string source;
	public string lang;

	public static InitPayment Deserialize(String s)
	{
	    return InitPayment.DeserializeJson(JsonObject.Parse(s));
	}

	public static InitPayment DeserializeJson(global::Boomlagoon.JSON.JsonObject source)
	{
	    if (source == null) return null;
		InitPayment payment = new InitPayment();
		payment.type = source.GetString("type");
		payment.source = source.GetString("source");
		payment.lang = source.GetString("lang");
		return payment;
	}

	public override String Serialize()
	{
	    return SerializeJson().ToString();
	}

	public JsonObject SerializeJson()
	{
		return new JsonObject {
			{ "_t", "InitPayment" },
			{ "type", type },
			{ "source", source },
			{ "lang", lang },
		};
	}

	public override string url { get { return "payment"; } }
}
