// Stand-in for NGUI's old UIButtonKeys: the neighbours that arrow keys move the focus to, held as data.
public class UIButtonKeys : UIKeyNavigation
{
	public UIButtonKeys selectOnLeft;
	public UIButtonKeys selectOnRight;
	public UIButtonKeys selectOnUp;
	public UIButtonKeys selectOnDown;
}
