using UnityEngine;

/// <summary>
/// A tap on a blocker layer (jelly, creme) counts as a tap on the candy of its cell.
/// </summary>
public class CellContentTouch : MonoBehaviour
{
	void OnMouseDown()
	{
		var content = GetComponent<CellContent>();
		if (content == null || content.cell == null || content.cell.candy == null)
		{
			return;
		}
		var touch = content.cell.candy.GetComponent<CandyObjectTouch>();
		if (touch != null)
		{
			touch.OnMouseDown();
		}
	}
}
