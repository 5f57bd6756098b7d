/// <summary>
/// A save's description split into its parts: "date;device;levels completed".
/// </summary>
public class SaveNiceDescription
{
	public string DateTime;
	public string Device;
	public string LevelsCompleted;
}
