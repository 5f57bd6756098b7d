/*
 * Clicking opens the add-time spell popup; Sync has an empty body.
 */
using UnityEngine;

public class TimePanel : MonoBehaviour 
{
	public void Sync()
	{
	}
	
	void OnClick()
	{       
		SpellPopup.ShowPopup(SpellKind.AddTime, null, true, false, true);
	}
}
