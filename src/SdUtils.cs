/*
 * NGUI widget helpers: a random placeholder nickname, minute:second formatting, a pivot-to-offset
 * table, local-position setters that all funnel into the Transform overloads, and sprite renaming
 * kept in step with a UIButton. Every method is static and keeps no state.
 */
using UnityEngine;

internal class SdUtils {

    public static string GenerateMyName()
    {
        // Random.Range with int arguments excludes its upper bound, so the suffix runs from 0 to
        // 998.
        return Localization.Get("UnknownNick") + UnityEngine.Random.Range(0, 999);
    }

    public static string ToStringTime(float duration)
    {
        // Seconds are not zero-padded, so 125 gives "2:5", and the int casts truncate toward zero,
        // so -65 gives "-1:-5".
        return ((int)(duration / 60)).ToString() + ":" + ((int)(duration % 60));
    }

    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        // The offset is a fraction of the widget size, measured from its left and bottom edges;
        // TopRight gives (1, 1) and Center gives (0.5, 0.5).
        Vector2 result = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom)
            result.x = .5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight)
            result.x = 1;
        else
            result.x = 0;

        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right)
            result.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight)
            result.y = 1;
        else
            result.y = 0;
        return result;
    }

    public static void SetPosition(UISprite sprite, Vector2 newPos)
    {
        SetPosition(sprite.transform, newPos);
    }

    public static void SetPosition(UILabel sprite, Vector2 newPos)
    {
        SetPosition(sprite.transform, newPos);
    }

    public static void SetPosition(GameObject sprite, Vector2 newPos)
    {
        SetPosition(sprite.transform, newPos);
    }

    public static void SetPosition(Transform spriteTransform, Vector2 newPos)
    {
        Vector3 p = spriteTransform.localPosition;
        // The existing z is kept, so only x and y change.
        spriteTransform.localPosition = new Vector3(newPos.x, newPos.y, p.z);
    }

    public static void SetPosition(Transform spriteTransform, Vector3 newPos)
    {
        spriteTransform.localPosition = new Vector3(newPos.x, newPos.y, newPos.z);
    }

    /// <summary>
    /// Name and press state of sprite works together (now)
    /// </summary>
    /// <param name="findChild"></param>
    /// <param name="spriteName"></param>
    public static void SetSpriteName(GameObject findChild, string spriteName)
    {
		SetSpriteName(findChild.transform, spriteName);
    }

	public static void SetSpriteName(Transform findChild, string spriteName) {
		UISprite sprite = findChild.GetComponent<UISprite>();
        UIButton button = findChild.GetComponent<UIButton>();

        if (button == null)
        {
            // An ancestor button is adopted only when its tweenTarget is this object, and the
            // error is logged only when there is no ancestor button at all.
            UIButton targetButton = NGUITools.FindInParents<UIButton>(findChild.gameObject);

            if (targetButton == null)
                Debug.LogError("Button not found for:" + findChild.name, findChild.gameObject);
            if (targetButton != null && targetButton.tweenTarget == findChild.gameObject)
                button = targetButton;
        }
		
        if (sprite != null)
        {
            if (spriteName != string.Empty)
            {
				sprite.spriteName = spriteName;

                // The button swaps sprite names on hover, press and disable, so all four states
                // get the same name; otherwise the old image would come back on the next state
                // change.
                if (button != null && button.tweenTarget == sprite.gameObject)
                {
                    button.normalSprite   = spriteName;
                    button.hoverSprite    = spriteName;
                    button.pressedSprite  = spriteName;
                    button.disabledSprite = spriteName;
                }
            }
            else
            {
                // An empty name hides the sprite object instead of renaming it, and the button is
                // left as it was.
                NGUITools.SetActive(sprite.gameObject, false);
            }
        }
	}
}
