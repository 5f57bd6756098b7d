using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene object holding every board prefab that the scene sets: candies by kind and colour,
/// blockers, markers, effects, the hint screen and the floating score.
/// </summary>
public class GamePrefabs : MonoBehaviour
{
	public static GamePrefabs instance;

	public GameObject[] playingObjectBackPrefab;
	public GameObject[] chocolatePrefabs;
	public GameObject[] gravityPrefabs;

	public GameObject jellyPrefab;
	public GameObject doubleJellyPrefab;
	public GameObject Jelly3Prefab;
	public GameObject Jelly4Prefab;
	public GameObject CremePrefab;
	public GameObject movingJellyPrefab;
	public GameObject cagePrefab;
	public GameObject Collector;
	public GameObject teleportIn;
	public GameObject teleportOut;
	public GameObject universalPlayingObjectPrefab;
	public GameObject jokerCandy;
	public GameObject tutorialFade;
	public GameObject candySelection;
	public GameObject passable;
	public GameObject available;
	public GameObject generatorOn;
	public GameObject generatorOff;

	public GameObject starParticles;
	public GameObject jellyParticles;
	public GameObject chocolateParticles;
	public GameObject fantik1Explosion;
	public GameObject fantik2Explosion;
	public GameObject horWavePrefab;
	public GameObject horWideWavePrefab;
	public GameObject verWavePrefab;
	public GameObject verWideWavePrefab;
	public GameObject megaCandyCreation;
	public GameObject megaCandyExplosion;
	public GameObject electricFieldPrefab;

	public Shader ObjectsShader;

	public TutorialScreen tutorialScreen;
	public GameObject scoreTextPrefab;

	/// <summary>
	/// The candy prefabs, each named after its kind and colour ("Normal Red"; for BonusBooster the
	/// colour carries the SpellKind, for the cake and the dummy it is Random).
	/// </summary>
	public List<GameObject> candyPrefabs = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The candy prefab of a kind and colour; for BonusBooster the colour carries the SpellKind.
	/// </summary>
	public GameObject GetPrefab(ItemKind kind, ColorKind color, bool editor = false)
	{
		switch (kind)
		{
			case ItemKind.None:
				return null;
			case ItemKind.Mega:
				return universalPlayingObjectPrefab;
			case ItemKind.Joker:
				return jokerCandy;
			case ItemKind.Cake:
			case ItemKind.Dummy:
				color = ColorKind.Random;
				break;
		}
		string name = kind + " " + (kind == ItemKind.BonusBooster ? ((SpellKind)color).ToString() : color.ToString());
		return candyPrefabs.Find(p => p.name == name);
	}

	public GameObject GetPrefab(CellKind kind, bool editor)
	{
		switch (kind)
		{
			case CellKind.Jelly:
				return jellyPrefab;
			case CellKind.Jelly2:
				return doubleJellyPrefab;
			case CellKind.Jelly3:
				return Jelly3Prefab;
			case CellKind.Jelly4:
				return Jelly4Prefab;
			case CellKind.Creme:
				return CremePrefab;
			case CellKind.Chocolate:
				return chocolatePrefabs[0];
			case CellKind.MovingJelly:
				return movingJellyPrefab;
			default:
				return available;
		}
	}

	public GameObject GetGravity(GravityDirection direction, bool editor)
	{
		int index = (int)direction;
		return index < gravityPrefabs.Length ? gravityPrefabs[index] : null;
	}
}
