/*
 * Queues GameStat entries in a static list and sends them through one reporter, which Init chooses
 * from StatisticsSetup. The Splunk reporter sends a UDP datagram, the PHP reporter sends an HTTP
 * GET request in a coroutine, and the empty reporter does nothing. Each flush wraps the queue with
 * device and client details into a GameUpdate, writes it, and clears the queue. Init must succeed
 * first: while the reporter is null, flushes and error reports do nothing. A failed UDP send
 * switches statistics off globally.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

/// <summary>
/// Init runs once from StatisticCollector.Init, Write runs on each flush, and Shutdown runs when
/// Init throws.
/// </summary>
public abstract class AbstractStatisticReporter
{
    public abstract void Write(GameUpdate gameUpdate);
    public abstract void Init();
    public abstract void Shutdown();        
}

/// <summary>
/// Because this reporter is not null, flushes still clear the queue, so the queue does not grow.
/// </summary>
class EmptyStatisticCollector : AbstractStatisticReporter
{
    public override void Write(GameUpdate gameUpdate)
    {
                
    }

    public override void Init()
    {
                
    }

    public override void Shutdown()
    {
                
    }

}

class PhpReporter : AbstractStatisticReporter
{
    public override void Write(GameUpdate gameUpdate)
    {
        string serialized = gameUpdate.Serialize();

        // The whole serialized update travels in the escaped query string, together with the
        // client id and partner.
        string url =  string.Format("{0}?s={1}&clientid={2}&partner={3}",
            StatisticsSetup.PhpUrl,
            WWW.EscapeURL(serialized),
            WWW.EscapeURL(Auth.GetClientUid()),
            WWW.EscapeURL(PartnerSetup.partner.ToString()));

        // Write returns before the request finishes, and the response is never inspected.
        Integration.StartCoroutine(SendRequest(url));

    }

    private static IEnumerator SendRequest(string request)
    {
        WWW www = new WWW(request);
        yield return www;
    }


    public override void Init()
    {
        
    }

    public override void Shutdown()
    {
        
    }
}



class SplunkUdpReporter : AbstractStatisticReporter 
{
    private IPEndPoint remoteEndPoint;
    private UdpClient client;

    public override void Write(GameUpdate gameUpdate)
    {
        string serialized = gameUpdate.Serialize();
        // Each flush becomes a single datagram holding the UTF-8 bytes of the serialized update.
        byte[] bytes = Encoding.UTF8.GetBytes(serialized.ToCharArray());
        try
        {
            client.Send(bytes, bytes.Length, remoteEndPoint);
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.Log("Failed to flush stats:" + ex);
            // After any send failure, Flush, EarlyFlush and Error send nothing until statistics
            // are enabled again.
            StatisticsSetup.statisticEnabled = false;
        }
    }

    public override void Init()
    {
        // The DNS lookup blocks and uses the first address; its exceptions reach the catch in
        // StatisticCollector.Init.
        IPHostEntry host = Dns.GetHostEntry(StatisticsSetup.splunkDomain);
        IPAddress address = host.AddressList[0];
        remoteEndPoint = new IPEndPoint(address, StatisticsSetup.splunkPort);
        client = new UdpClient();
    }

    public override void Shutdown()
    {
        // The null check lets Shutdown run after a failed Init or more than once.
        if (client != null)
        {
            client.Close();
            client = null;    
        }        
    }
}

public class StatisticCollector
{
    private static AbstractStatisticReporter reporter;

    
    /// <summary>
    /// With a threshold of 0, Apply flushes as soon as one entry is queued, since a Count of 1 &gt;
    /// 0.
    /// </summary>
    private static int maxCount = 0;
    private static List<GameStat> requests = new List<GameStat>(maxCount);

    /// <summary>
    /// The keys join the log type and the message, so the same message at another log type is
    /// reported separately. Entries stay for the whole process.
    /// </summary>
    private static HashSet<string> reportedErrors = new HashSet<string>();

    public static void Init()
    {
        try
        {
            string ip = UnityEngine.Network.player.ipAddress;
            // A matching local address disables statistics before any reporter is created, so the
            // reporter stays null.
            if (ip.StartsWith(StatisticsSetup.ignoreIp))
            {
                StatisticsSetup.statisticEnabled = false;
                return;
            }


            switch (StatisticsSetup.statisticsKind)
            {
                case StatisticsKind.Splunk:
                    reporter = new SplunkUdpReporter();
                    reporter.Init();
                    Debug.Log("Statistic enabled");
                    break;
                case StatisticsKind.PHP:
                    reporter = new PhpReporter();
                    reporter.Init();
                    break;

                default:
                    reporter = new EmptyStatisticCollector();
                    Debug.Log("Statistic disabled for flash");
                    break;
            }
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.Log("Failed to init stat client:" + ex);
            // Any partly initialized reporter is shut down and dropped, and the null reporter then
            // blocks all sending.
            if (reporter != null)
            {
                reporter.Shutdown();
                reporter = null;    
            }
        }
    }



    public static void Apply()
    {
        if (requests.Count > maxCount)
        {
            Flush();
        }
    }

    public static void EarlyFlush()
    {
        // If the checks fail or the queue is empty, the queued entries stay for a later flush.
        if (StatisticsSetup.statisticEnabled && reporter != null && Application.internetReachability != NetworkReachability.NotReachable)
        {

            string deviceId = string.Format("{0}", GlobalSetup.deviceID);

            if (requests.Count == 0)
            {
                return;
            }
            // GameUpdate receives the live list, so Write must serialize before the Clear below;
            // both network reporters do this at the start of Write.
            GameUpdate sessionData = new GameUpdate(requests, deviceId, UnityEngine.SystemInfo.processorType, UnityEngine.SystemInfo.graphicsDeviceName, Auth.GetClientUid());
            reporter.Write(sessionData);
            requests.Clear();
        }
    }

    public static void Flush()
    {
        // Offline or disabled flushes keep the queue, so entries build up until a flush succeeds.
        if (!StatisticsSetup.statisticEnabled || Application.internetReachability == NetworkReachability.NotReachable || reporter == null)
        {
            return;
        }
        {

            string deviceId = string.Format("{0}", GlobalSetup.deviceID);

            if (requests.Count == 0)
            {
                return;
            }
            GameUpdate sessionData = new GameUpdate(requests, deviceId, UnityEngine.SystemInfo.processorType, UnityEngine.SystemInfo.graphicsDeviceName, Auth.GetClientUid());
            reporter.Write(sessionData);
            requests.Clear();
        }
    }

    /// <summary>
    /// Adding never sends anything; entries wait for Apply or Flush.
    /// </summary>
    public static void Add(GameStat stat)
    {
        requests.Add(stat);

    }

    public static void Error(LogType type, string logString, string stackTrace, bool flush)
    {
        // Each log type needs a minimum level: Log needs Tracking, Warning needs Development,
        // Error needs Release, and Exception needs None. The comparisons use the enum's numeric
        // order.
        if (StatisticsSetup.levelOfStatistic < Statistic.Tracking && type == LogType.Log)
        {
            return;
        }

        if (StatisticsSetup.levelOfStatistic < Statistic.Development && type == LogType.Warning)
        {
            return;
        }

        if (StatisticsSetup.levelOfStatistic < Statistic.Release && type == LogType.Error)
        {
            return;
        }

        if (StatisticsSetup.levelOfStatistic < Statistic.None && type == LogType.Exception)
        {
            return;
        }

        if (StatisticsSetup.statisticEnabled && reporter != null)
        {
            // Each distinct type and message pair is queued once per process, which keeps
            // repeating errors from flooding the reporter.
            if (reportedErrors.Contains(type + logString))
            {
                return;
            }
            reportedErrors.Add(type + logString);
            
            requests.Add(new ErrorEvent(type.ToString(), logString, stackTrace));
                        
            // The non-flush path still sends at once through Apply, because the threshold is 0.
            if (flush)
            {
                Flush();
            }
            else
            {
                Apply();
            }
        }
    }

    public static void SupportEvent(string message, bool flush = true)
    {
        // The raw text formats the message with the bundle ID as {0}, or with "Unknown" when there
        // is no config. Unlike Error, this method queues the entry even when statistics are
        // disabled.
        LevelStat levelStat = new LevelStat
                              {
                                    comment = message,
                                    raw = string.Format(message, The.config != null ? The.config.bundleID : "Unknown"),
                              };
        Add(levelStat);
                
        if (flush)
        {
            Flush();
        }
    }


}
