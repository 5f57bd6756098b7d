/// <summary>
/// Constants of the ruby economy.
/// </summary>
public static class RubySetup
{
	static public int MaxLives = 5;
}
