/*
 * Applies a separate position, scale and active state for wide and tall screens each time OnResize
 * runs.
 */
using UnityEngine;

public class TallWidePosition : ScreenSizeListener
{
	public bool ChangePosition;

	public Vector3 tallPosition;

	public Vector3 widePosition;

	public bool ChangeScale;

	public Vector3 tallScale = Vector3.one;

	public Vector3 wideScale = Vector3.one;

	public bool DisableOnWide;

	public bool DisableOnTall;

	public bool DisableAfterKoef;

	public float DisableKoef = 1f;

	protected override void OnResize()
	{
		bool isWide = ScreenSizeListener.IsWide();
		// Checked first, so DisableOnWide and DisableOnTall below can override it. Example: with
		// DisableKoef 1, a 16:9 screen gives about 1.78 and the object is deactivated. If
		// DisableOnTall is set, the object is then re-activated because the screen is wide.
		if (this.DisableAfterKoef)
		{
			if (ScreenSizeListener.GetScreenKoef() > this.DisableKoef)
			{
				NGUITools.SetActive(base.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(base.gameObject, true);
			}
		}
		if (isWide)
		{
			if (this.DisableOnWide)
			{
				NGUITools.SetActive(base.gameObject, false);
			}
			if (this.DisableOnTall)
			{
				NGUITools.SetActive(base.gameObject, true);
			}
			if (this.ChangePosition)
			{
				base.transform.localPosition = this.widePosition;
			}
			if (this.ChangeScale)
			{
				base.transform.localScale = this.wideScale;
			}
		}
		else
		{
			if (this.DisableOnWide)
			{
				NGUITools.SetActive(base.gameObject, true);
			}
			if (this.DisableOnTall)
			{
				NGUITools.SetActive(base.gameObject, false);
			}
			if (this.ChangePosition)
			{
				base.transform.localPosition = this.tallPosition;
			}
			if (this.ChangeScale)
			{
				base.transform.localScale = this.tallScale;
			}
		}
	}
}
