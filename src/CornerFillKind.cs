/// <summary>
/// How Corners picks the variant of a board corner piece.
/// </summary>
public enum CornerFillKind
{
	Default,
	Random,
	Anternation,
}
