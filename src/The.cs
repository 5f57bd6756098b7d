/// <summary>
/// Global access to the running game and its services.
/// </summary>
public static class The
{
	/// <summary>
	/// The board of the level being played; null outside a level.
	/// </summary>
	public static GameLogic gameLogic;

	public static LevelConfig level;

	public static Progress progress;

	public static PaymentService paymentService;

	public static GameKind gameKind;

	public static ProjectConfig config
	{
		get { return GlobalSetup.projectConfig; }
	}

	public static GlobalSetup setup
	{
		get { return GlobalSetup.current; }
	}
}
