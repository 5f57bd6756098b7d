/// <summary>
/// Where StatisticCollector sends its batches: nowhere, a UDP collector, or an HTTP GET collector.
/// </summary>
public enum StatisticsKind
{
	None,
	Splunk,
	PHP
}
