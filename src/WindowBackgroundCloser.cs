/*
 * Full-size background behind a popup that takes its colour from GuiSettings. It covers three
 * times the UI root size and, when closeOnClick is set, closes its parent on click. Close acts on
 * the first of IngamePopup, TextAnimation or LanguageSelectorSmall found on the parent, and
 * otherwise destroys the whole parent object.
 */
using UnityEngine;

internal class WindowBackgroundCloser : ScreenSizeListener
{
	private IngamePopup ingamePopup;

	private TextAnimation textAnimation;

	private LanguageSelectorSmall languageSelectorSmall;

	public bool closeOnClick;

	private BoxCollider boxCollider;

	private void Awake()
	{
		base.Awake();
		ApplyGuiSettings(GuiSettings.GetInstance());
	}

	private void Start()
	{
		// Parent components are looked up only once, here in Start.
		if (base.transform.parent != null)
		{
			ingamePopup = base.transform.parent.GetComponent<IngamePopup>();
			textAnimation = base.transform.parent.GetComponent<TextAnimation>();
			languageSelectorSmall = base.transform.parent.GetComponent<LanguageSelectorSmall>();
		}
		boxCollider = base.gameObject.GetComponent<BoxCollider>();
		if (boxCollider == null)
		{
			boxCollider = base.gameObject.AddComponent<BoxCollider>();
		}
		if (closeOnClick)
		{
			UIEventListener.Get(base.gameObject).onClick = Close;
		}
		// Runs once here so that size and collider are set after the collider exists.
		OnResize();
	}

	protected override void OnResize()
	{
		base.transform.localScale = Vector3.one;
		base.transform.localPosition = Vector3.zero;
		UIWidget widget = base.transform.GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.autoResizeBoxCollider = true;
			// Three times the UI root width and height; autoResizeBoxCollider makes the collider
			// follow the widget size.
			widget.width = (int)(GuiBase.GetUIRootWidth() * 3f);
			widget.height = (int)(GuiBase.GetUIRootHeight() * 3f);
		}
		if (boxCollider != null)
		{
			NGUITools.UpdateWidgetCollider(boxCollider.gameObject);
		}
	}

	private void Close(GameObject go)
	{
		Close();
	}

	public void Close()
	{
		if (ingamePopup != null)
		{
			ingamePopup.Close();
		}
		else if (textAnimation != null)
		{
			textAnimation.Close();
		}
		else if (languageSelectorSmall != null)
		{
			languageSelectorSmall.ToggleOptions(null);
		}
		else
		{
			// Without any of those components, the parent object is destroyed at once.
			NGUITools.DestroyImmediate(base.transform.parent.gameObject);
		}
	}

	public void ApplyGuiSettings(GuiSettings guiSettings)
	{
		if (guiSettings != null)
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.color = guiSettings.GetBackgroundColor();
			}
		}
	}

	public void DestroyColliderClones()
	{
		// Each pass destroys the first collider GetComponentInChildren finds, which checks this
		// object before its children, until only one collider remains.
		while (base.gameObject.GetComponentsInChildren<BoxCollider>().Length > 1)
		{
			UnityEngine.Object.DestroyImmediate(base.gameObject.GetComponentInChildren<BoxCollider>());
		}
	}
}
