/// <summary>
/// The size variant of a character's versus art.
/// </summary>
public enum VersusImageKind
{
	Small,
	Big,
}
