using UnityEngine;

/// <summary>
/// Controller of the world map scene; GetInstance is null outside that scene.
/// </summary>
public class WorldMapLogic : MonoBehaviour
{
	static WorldMapLogic instance;

	public static WorldMapLogic GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}
}
