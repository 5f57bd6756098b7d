// Stand-in for NGUI's UISpriteData: one atlas entry, its name and pixel size.
public class UISpriteData
{
	public string name = "Sprite";
	public int width;
	public int height;
}
