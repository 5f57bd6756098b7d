/// <summary>
/// Levels of StatisticsSetup.levelOfStatistic, lowest first: a Unity log message of a kind is sent
/// only from its level up (exceptions always, errors from Release, warnings from Development, logs at
/// Tracking).
/// </summary>
public static class Statistic
{
	public const int None = 0;
	public const int Release = 1;
	public const int Development = 2;
	public const int Tracking = 3;
}
