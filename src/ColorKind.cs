/// <summary>
/// Candy colour. Random (0) means colourless or "pick one at random"; the colours follow as 1..N.
/// </summary>
public enum ColorKind
{
	Random = 0,
	Red = 1,
	Orange = 2,
	Yellow = 3,
	Green = 4,
	Blue = 5,
	Purple = 6,
}
