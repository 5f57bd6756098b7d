// Stand-in for NGUI's UIRoot: the top of a UI with its scaling settings held as data.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		Flexible,
		Constrained,
		ConstrainedOnMobiles
	}

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualWidth = 1280;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	/// <summary>
	/// The UI's virtual height: the screen height within the limits when flexible, else the
	/// manual height. This player is a desktop one, so
	/// ConstrainedOnMobiles scales as Flexible.
	/// </summary>
	public int activeHeight
	{
		get
		{
			int screenHeight = Mathf.Max(2, Screen.height);
			if (scalingStyle != Scaling.Constrained)
			{
				return Mathf.Clamp(screenHeight, minimumHeight, maximumHeight);
			}
			return manualHeight;
		}
	}
}
