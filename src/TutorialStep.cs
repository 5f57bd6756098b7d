using System;
using System.Collections.Generic;

/// <summary>
/// One tutorial step: a grid marking which cells are shown and which may be moved, and the hint
/// screen shown while the step lasts (None: no screen).
/// </summary>
[Serializable]
public class TutorialStep
{
	public List<TutorialRow> rows = new List<TutorialRow>();
	public TutorialKind tutorialKind;

	public TutorialStep()
	{
	}
}
