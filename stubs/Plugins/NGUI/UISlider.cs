// Stand-in for NGUI's UISlider: a progress bar the player could drag (no dragging here).
public class UISlider : UIProgressBar
{
}
