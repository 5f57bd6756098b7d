// Stand-in for NGUI's RealTime: time that ignores the time scale (the game never changes the scale, so the frame step).
using UnityEngine;

public class RealTime : MonoBehaviour
{
	public static float deltaTime
	{
		get { return Time.deltaTime; }
	}
}
