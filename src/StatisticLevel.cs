/// <summary>
/// The lowest StatisticsSetup.levelOfStatistic at which a game event is sent, on the scale of
/// Statistic: Fatal events survive every level but None.
/// </summary>
public enum StatisticLevel
{
	Fatal = Statistic.Release,
	Begin = Statistic.Development,
	Common = Statistic.Tracking
}
