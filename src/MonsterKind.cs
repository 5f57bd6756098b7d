/// <summary>
/// Character portrait kind. NONE and None are different: NONE is an unknown face, None the
/// default monster.
/// </summary>
public enum MonsterKind
{
	None,
	NONE,
	Rubychomp,
}
