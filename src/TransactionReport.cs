/*
 * A "transaction" statistic event recording a change in one kind of wealth: the delta, the
 * resulting balance and a text description. It serializes these with the common GameStat fields
 * under "_t" = "TransactionReport".
 */
using Boomlagoon.JSON;

public class TransactionReport : GameStat
{
    public string wealthType;

    public int delta;

    public int balance;

    public string txDesc;


    public TransactionReport()
        : base()
    {
    }

    public TransactionReport(WealthType type, int delta, int balance, string txDesc): base("transaction")
    {
        // The wealth type is stored as its enum name, not its number, so the JSON carries text.
        this.wealthType = type.ToString();
        this.delta = delta;
        this.balance = balance;
        this.txDesc = txDesc;
    }

    public override string Serialize()
    {
        return SerializeJson().ToString();
    }
    public override JsonObject SerializeJson()
    {
        return new JsonObject
        {
            { "_t","TransactionReport" },
            { "wealthType",wealthType },
            { "delta",delta },
            { "balance",balance },
            { "txDesc",txDesc },
            { "evnt",evnt },
            { "levelName",levelName },
            { "time",time },
            { "date",date },
            { "sceneTime",sceneTime },
            { "platform",platform },
            { "rubies",rubies }
        };
    }
    public static void ReportConsume(WealthType resourceType, int delta, int balance, TransactionType txType)
    {
        // Reports need a statistic level of at least Common. txDesc receives the TransactionType's
        // enum name.
        if (StatisticsSetup.levelOfStatistic < (int)StatisticLevel.Common)
        {
            return;
        }
        if (StatisticsSetup.statisticEnabled)
        {
            StatisticCollector.Add(new TransactionReport(resourceType, delta, balance, txType.ToString()));
            StatisticCollector.Apply();
        }
    }
}
