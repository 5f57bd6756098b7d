/// <summary>
/// The score table for board events.
/// </summary>
public static class ScoresSetup
{
	/// <summary>
	/// Points for each kind of board event; these are plain public static fields, not constants, so
	/// any code can change the table at run time.
	/// </summary>
	public static int normalCandyKill = 20;
	public static int lineCandyActivate = 60;
	public static int universalCandyActivate = 100;
	public static int fantikCandyActivate = 80;
	public static int fantikCandyKill = 60;
	public static int bonusCandyKill = 100;
	public static int cakeCandyHurt = 100;
	public static int cakeCandyKill = 500;
	/// <summary>
	/// Worth fifty normal candy kills: 1000 against 20.
	/// </summary>
	public static int harvestCandyCollect = 1000;
	public static int jellyKill = 100;
	public static int movingJellyKill = 100;
	public static int chocolateKill = 50;
	public static int cageKill = 100;
}
