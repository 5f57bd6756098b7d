/// <summary>
/// String helpers used by the level editor.
/// </summary>
public static class StringExtensions
{
	/// <summary>
	/// The string cut to at most max characters.
	/// </summary>
	public static string LimitLength(this string s, int max)
	{
		return s != null && s.Length > max ? s.Substring(0, max) : s;
	}
}
