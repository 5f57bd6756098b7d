using System;
using System.Collections.Generic;

/// <summary>
/// One row of a tutorial step.
/// </summary>
[Serializable]
public class TutorialRow
{
	public List<TutorialCell> cells = new List<TutorialCell>();

	public TutorialRow()
	{
	}
}
