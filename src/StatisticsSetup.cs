/// <summary>
/// Switches and endpoints of StatisticCollector. ReadSettings points them at the game server's
/// "stats" address (ServerSetup) when a server is set; with none, statistics stay off.
/// </summary>
public static class StatisticsSetup
{
	public static int levelOfStatistic = Statistic.Development;

	public static bool statisticEnabled;

	public static StatisticsKind statisticsKind = StatisticsKind.None;

	public static string PhpUrl = string.Empty;

	public static string splunkDomain = "localhost";
	public static int splunkPort;

	/// <summary>
	/// Players whose IP address starts with this are not counted. No address starts with "-", so
	/// nobody is left out.
	/// </summary>
	public static string ignoreIp = "-";

	public static void ReadSettings()
	{
		bool online = !ServerSetup.IsOffline();
		statisticEnabled = online;
		statisticsKind = online ? StatisticsKind.PHP : StatisticsKind.None;
		PhpUrl = online ? ServerSetup.LobbyServerAddress + "stats" : string.Empty;
	}
}
