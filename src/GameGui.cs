using UnityEngine;

/// <summary>
/// The level's board layout on screen: boardScale is the board's scale to the screen.
/// </summary>
public class GameGui : MonoBehaviour
{
	public static GameGui instance;

	public float boardScale = 1f;

	void Awake()
	{
		instance = this;
	}
}
