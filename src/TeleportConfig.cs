using System;

/// <summary>
/// Where a teleport sends the candies of its cell (the exit cell), and whether it is on.
/// </summary>
[Serializable]
public class TeleportConfig
{
	public int column;
	public int row;
	public bool enabled;

	public TeleportConfig()
	{
	}

	public void Enable()
	{
		enabled = true;
	}

	public void Disable()
	{
		enabled = false;
	}

	public override string ToString()
	{
		return string.Format("teleport to {0}x{1}{2}", column, row, enabled ? "" : " (off)");
	}
}
