/// <summary>
/// Whether a cell spawns new candies. AutoDetect: a playable cell that nothing falls into.
/// </summary>
public enum GeneratorState
{
	AutoDetect,
	ForceEnabled,
	ForceDisabled,
}
