/// <summary>
/// Severity of a message in Logger's list of recent messages.
/// </summary>
public enum ErrorKind
{
	Error,
	Warning,
	Debug
}
