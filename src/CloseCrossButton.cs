/*
 * Component with an ApplyGuiSettings method whose body is empty.
 */
using UnityEngine;

public class CloseCrossButton : MonoBehaviour
{
	public void ApplyGuiSettings(GuiSettings guiSettings)
	{
	}
}
