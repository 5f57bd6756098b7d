/// <summary>
/// Why a level was lost; the name is also a localization key.
/// </summary>
public enum LostCondition
{
	ManualLost,
	MovesOut,
	TimeOut,
}
