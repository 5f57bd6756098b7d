/*
 * Pins an extra sprite to a corner, an edge midpoint or the centre of the nearest PanelBorder on
 * this object or above it. The absolute offsets come from one of two rects, chosen by the border's
 * size type. The method then raises the decoration's widget depths above the border's.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class PanelDecoration : MonoBehaviour
{
	/// PanelDecoration - parametrs(anchors) for some of extra GUI elements, like: light rays around icon or decor ornaments on panel edges

    public enum HorizontalAnchor
    {
        Left,
        Center,
        Right
    }

    public enum VerticalAnchor
    {
        Top,
        Center,
        Bottom
    }
    
	public HorizontalAnchor anchorHorizontal = HorizontalAnchor.Left;
	public VerticalAnchor anchorVertical = VerticalAnchor.Top;
	/// <summary>
	/// Each Rect is read as four offsets, not as a rectangle: x is left, y is right, width is
	/// bottom and height is top.
	/// </summary>
	public Rect anchorRect = new Rect(0, 0, 0, 0);
	public Rect anchorRectBig = new Rect(0, 0, 0, 0);
	
	public bool apply = false;
	
	public void ApplyGuiSettings()
	{
		UISprite decoration = GetComponent<UISprite>();
		// GetComponentInParent checks this object before its parents. If no border is found, the
		// method logs an error and changes nothing.
		PanelBorder border = decoration.gameObject.GetComponentInParent<PanelBorder>();
		if(border == null)
		{
			Debug.LogError("PanelBorder not found!", decoration.gameObject);
			return;
		}

		Rect offsets = anchorRect;
        if(border.PanelType == PanelBorder.Type.Big)
		    offsets = anchorRectBig;
		
		decoration.SetAnchor(border.gameObject);
		
		float left = 0;
		float right = 0;
		float top = 0;
		float bottom = 0;
        // Each pair gives opposite edges the same relative value, so all four edges point at one
        // spot on the border and the size comes only from the offsets. Right/Top, for example,
        // gives 1 for every edge, which is the border's top-right corner. Offsets x = −20, y = 20,
        // width = −20 and height = 20 would then make a 40×40 box centred on that corner.
        switch(anchorHorizontal)
        {
            case HorizontalAnchor.Left:
                switch(anchorVertical)
                {
                    case VerticalAnchor.Top:
                        left = 0;
                        right = 0;
                        top = 1;
                        bottom = 1;
                    break;
                    case VerticalAnchor.Center:
                        left = 0;
                        right = 0;
                        top = 0.5f;
                        bottom = 0.5f;
                    break;
                    case VerticalAnchor.Bottom:
                        left = 0;
                        right = 0;
                        top = 0;
                        bottom = 0;
                    break;
                }
            break;
            case HorizontalAnchor.Center:
                switch(anchorVertical)
                {
                    case VerticalAnchor.Top:
                        left = 0.5f;
                        right = 0.5f;
                        top = 1;
                        bottom = 1;
                    break;
                    case VerticalAnchor.Center:
                        left = 0.5f;
                        right = 0.5f;
                        top = 0.5f;
                        bottom = 0.5f;
                    break;
                    case VerticalAnchor.Bottom:
                        left = 0.5f;
                        right = 0.5f;
                        top = 0;
                        bottom = 0;
                    break;
                }
            break;
            case HorizontalAnchor.Right:
                switch(anchorVertical)
                {
                    case VerticalAnchor.Top:
                        left = 1;
                        right = 1;
                        top = 1;
                        bottom = 1;
                    break;
                    case VerticalAnchor.Center:
                        left = 1;
                        right = 1;
                        top = 0.5f;
                        bottom = 0.5f;
                    break;
                    case VerticalAnchor.Bottom:
                        left = 1;
                        right = 1;
                        top = 0;
                        bottom = 0;
                    break;
                }
            break;
        }
		decoration.leftAnchor.Set(left, offsets.x);
		decoration.bottomAnchor.Set(bottom, offsets.width);
		decoration.rightAnchor.Set(right, offsets.y);
		decoration.topAnchor.Set(top, offsets.height);

		// GetComponentsInChildren includes this widget as well. The border's depth is added to
		// each current depth, so every call raises the depths again by that amount.
		foreach (UIWidget sprite in gameObject.GetComponentsInChildren<UIWidget>())
		{
			sprite.depth = sprite.depth + border.GetComponent<UIWidget>().depth;
		}
    }
}
