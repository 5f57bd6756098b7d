/// <summary>
/// The player's friends from the social sign-in, and the gifts between them.
/// </summary>
public static class Friends
{
}
