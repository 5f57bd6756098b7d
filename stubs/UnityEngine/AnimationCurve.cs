// Stand-in for the Unity engine's AnimationCurve: the type of the tweens' curve field, which the game only clears.
namespace UnityEngine
{
	public class AnimationCurve
	{
	}
}
