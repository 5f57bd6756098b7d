/*
 * Serializable pairing of a Race value with its Sprite icon.
 */
using UnityEngine;

[System.Serializable]
public class RaceIcon{

	public Race race;
	public  Sprite	icon;
}
