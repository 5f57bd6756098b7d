/*
 * Anchors panelSprite as a strip of thickness size along one edge of its anchor target, with the
 * edge chosen by pos, then lets mainPanel resync against this panel. SetVisible toggles the object
 * and runs this layout. GetZeroScale gives a scale that flattens the panel across its thickness.
 * The component also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SidePanel : MonoBehaviour
{
	public enum PanelPosition
	{
		Left,
		Right,
		Bottom,
		Top
	}

	public SidePanel.PanelPosition pos;

	public UIWidget panelSprite;

	public MainPanel mainPanel;

	public int size = 360;

	/// <summary>
	/// Last value passed to SetVisible.
	/// </summary>
	internal bool shown;

	private void Sync()
	{
		if (this.panelSprite != null)
		{
			// Without anchors the layout can't be applied, so it logs and returns before mainPanel
			// is synced.
			if (!this.panelSprite.isAnchored)
			{
				Debug.LogError("Anchor not found for side panel!", base.gameObject);
				return;
			}
			switch (this.pos)
			{
			case SidePanel.PanelPosition.Left:
			{
				// The Rect only carries four offsets: x goes to left, y to right, height to top
				// and width to bottom. With size 360 the left side sits on the edge and the right
				// side 360 units in, over the full height.
				Rect offsets = new Rect(0f, this.size, 0f, 0f);
				this.panelSprite.leftAnchor.Set(0f, offsets.x);
				this.panelSprite.rightAnchor.Set(0f, offsets.y);
				this.panelSprite.topAnchor.Set(1f, offsets.height);
				this.panelSprite.bottomAnchor.Set(0f, offsets.width);
				this.panelSprite.pivot = UIWidget.Pivot.Left;
				break;
			}
			case SidePanel.PanelPosition.Right:
			{
				// Right: both sides anchor to the right edge and left is offset by -size, so the
				// strip is size wide inside that edge.
				Rect offsets = new Rect(-this.size, 0f, 0f, 0f);
				this.panelSprite.leftAnchor.Set(1f, offsets.x);
				this.panelSprite.rightAnchor.Set(1f, offsets.y);
				this.panelSprite.topAnchor.Set(1f, offsets.height);
				this.panelSprite.bottomAnchor.Set(0f, offsets.width);
				this.panelSprite.pivot = UIWidget.Pivot.Right;
				break;
			}
			case SidePanel.PanelPosition.Top:
			{
				// Top: the bottom anchor sits on the top edge, moved down by size.
				Rect offsets = new Rect(0f, 0f, -this.size, 0f);
				this.panelSprite.leftAnchor.Set(0f, offsets.x);
				this.panelSprite.rightAnchor.Set(1f, offsets.y);
				this.panelSprite.topAnchor.Set(1f, offsets.height);
				this.panelSprite.bottomAnchor.Set(1f, offsets.width);
				this.panelSprite.pivot = UIWidget.Pivot.Top;
				break;
			}
			case SidePanel.PanelPosition.Bottom:
			{
				// Bottom: the top anchor sits on the bottom edge, raised by size.
				Rect offsets = new Rect(0f, 0f, 0f, this.size);
				this.panelSprite.leftAnchor.Set(0f, offsets.x);
				this.panelSprite.rightAnchor.Set(1f, offsets.y);
				this.panelSprite.topAnchor.Set(0f, offsets.height);
				this.panelSprite.bottomAnchor.Set(0f, offsets.width);
				this.panelSprite.pivot = UIWidget.Pivot.Bottom;
				break;
			}
			}
			this.panelSprite.UpdateAnchors();
		}
		if (this.mainPanel != null)
		{
			this.mainPanel.Sync(this);
		}
	}

	public void SetVisible(bool showSidePanel)
	{
		this.shown = showSidePanel;
		// The layout and the mainPanel sync run after the active state changes, on show and on
		// hide alike.
		if (this.shown)
		{
			NGUITools.SetActive(base.gameObject, true);
			this.Sync();
		}
		else
		{
			NGUITools.SetActive(base.gameObject, false);
			this.Sync();
		}
	}

	/// <summary>
	/// Squashes only the axis across the panel's thickness, to 0.01: X for left and right panels, Y
	/// for top and bottom panels.
	/// </summary>
	public Vector3 GetZeroScale()
	{
		switch (this.pos)
		{
		case SidePanel.PanelPosition.Left:
		case SidePanel.PanelPosition.Right:
			return new Vector3(0.01f, 1f, 1f);
		case SidePanel.PanelPosition.Bottom:
		case SidePanel.PanelPosition.Top:
			return new Vector3(1f, 0.01f, 1f);
		default:
			return Vector3.zero;
		}
	}
}
