/*
 * Shifts this panel by half the size of a shown side panel, away from that side's edge, and
 * recentres it when the side panel is hidden. Example: Left with size 200 gives x = 100.
 * ExecuteInEditMode applies this in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MainPanel : MonoBehaviour {

	public void Sync(SidePanel sidePanel) {
		var trans = this.transform;
		if (sidePanel.shown) {
			switch (sidePanel.pos) {
			case SidePanel.PanelPosition.Left:
				trans.localPosition = new Vector3 (sidePanel.size / 2f, 0, 0);
				break;
			case SidePanel.PanelPosition.Right:
				trans.localPosition = new Vector3 (-sidePanel.size / 2f, 0, 0);
				break;
			case SidePanel.PanelPosition.Bottom:
				trans.localPosition = new Vector3 (0, sidePanel.size / 2f, 0);
				break;
			case SidePanel.PanelPosition.Top:
				trans.localPosition = new Vector3 (0, -sidePanel.size / 2f, 0);
				break;
			default:
				break;
			}
		} else {
			trans.localPosition = Vector3.zero;
		}
	}
}
