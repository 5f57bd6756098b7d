/// <summary>
/// The reason for a change in wealth; reported by name.
/// </summary>
public enum TransactionType
{
	ConvertRubies,
	BonusIncome,
	LevelLost,
	LifeRestored,
	Purchase,
}
