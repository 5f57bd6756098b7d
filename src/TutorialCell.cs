using System;

/// <summary>
/// One cell of a tutorial step.
/// </summary>
[Serializable]
public class TutorialCell
{
	public bool isVisible = true;
	public bool canMove = true;

	public TutorialCell()
	{
	}
}
