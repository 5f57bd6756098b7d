/*
 * A "signature_wrong" statistic event holding an outgoing signature, the request URL, the response
 * text, a hex string and a response header. These are serialized with the common GameStat fields
 * under "_t" = "SignatureWrong". SendSignatureWrong builds the event from its arguments and hands
 * it to StatisticCollector.
 */
using Boomlagoon.JSON;

public class SignatureWrong : GameStat
{
    public string outsig;

    public string requestUrl;

    public string text;

    public string byteArrayToHexString;

    public string responseHeader;

    public SignatureWrong()
        : base()
    {
    }

    public SignatureWrong(string outsig, string requestUrl, string text, string byteArrayToHexString, string responseHeader): base("signature_wrong")
    {
        // Each string is stored exactly as passed in.
        this.outsig = outsig;
        this.requestUrl = requestUrl;
        this.text = text;
        this.byteArrayToHexString = byteArrayToHexString;
        this.responseHeader = responseHeader;
    }


    public override string Serialize()
    {
        return SerializeJson().ToString();
    }
    public override JsonObject SerializeJson()
    {
        return new JsonObject
        {
            { "_t","SignatureWrong" },
            { "outsig",outsig },
            { "requestUrl",requestUrl },
            { "text",text },
            { "byteArrayToHexString",byteArrayToHexString },
            { "responseHeader",responseHeader },
            { "evnt",evnt },
            { "levelName",levelName },
            { "time",time },
            { "date",date },
            { "sceneTime",sceneTime },
            { "platform",platform },
            { "rubies",rubies }
        };
    }
    /// <summary>
    /// The url argument becomes requestUrl. The event is sent only at statistic level Fatal or
    /// above and only with statistics enabled.
    /// </summary>
    public static void SendSignatureWrong(string outsig, string url, string text, string byteArrayToHexString, string responseHeader)
    {
        if (StatisticsSetup.levelOfStatistic < (int)StatisticLevel.Fatal)
        {
            return;
        }
        if (StatisticsSetup.statisticEnabled)
        {
            SignatureWrong stat = new SignatureWrong(outsig, url, text, byteArrayToHexString, responseHeader);
            StatisticCollector.Add(stat);
            StatisticCollector.Apply();
        }
    }
}
