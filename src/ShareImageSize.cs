/// <summary>
/// The size of the images in wall posts that a partner takes.
/// </summary>
public enum ShareImageSize
{
	Small,
	Big,
}
