/// <summary>
/// Called by ScreenManager when the screen size or the fullscreen flag changes.
/// </summary>
public delegate void OnScreenSizeChange();
