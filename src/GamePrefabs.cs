using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene object holding every board prefab. Prefabs the scene leaves blank are made here: candies
/// by kind and colour (a hidden template with a sprite child; the cake has one child per life),
/// blockers, markers, and effects (with a particle system, which CandyEffect times).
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

	private readonly Dictionary<int, GameObject> candies = new Dictionary<int, GameObject>();

	void Awake()
	{
		instance = this;
		playingObjectBackPrefab = Complete(playingObjectBackPrefab, "Back", 2);
		chocolatePrefabs = Complete(chocolatePrefabs, "Chocolate", 1);
		gravityPrefabs = Complete(gravityPrefabs, "Gravity", 4);

		jellyPrefab = Template(jellyPrefab, "Jelly");
		doubleJellyPrefab = Template(doubleJellyPrefab, "Jelly2");
		Jelly3Prefab = Template(Jelly3Prefab, "Jelly3");
		Jelly4Prefab = Template(Jelly4Prefab, "Jelly4");
		CremePrefab = Template(CremePrefab, "Creme");
		movingJellyPrefab = Template(movingJellyPrefab, "MovingJelly");
		cagePrefab = Template(cagePrefab, "Cage");
		Collector = Template(Collector, "Collector");
		teleportIn = Template(teleportIn, "TeleportIn");
		teleportOut = Template(teleportOut, "TeleportOut");
		universalPlayingObjectPrefab = Template(universalPlayingObjectPrefab, "Mega");
		jokerCandy = Template(jokerCandy, "Joker");
		tutorialFade = Template(tutorialFade, "TutorialFade");
		candySelection = Template(candySelection, "Selection");
		passable = Template(passable, "Passable");
		available = Template(available, "Available");
		generatorOn = Template(generatorOn, "GeneratorOn");
		generatorOff = Template(generatorOff, "GeneratorOff");
		if (candySelection.GetComponent<SelectionObject>() == null)
		{
			candySelection.AddComponent<SelectionObject>();
		}

		starParticles = Effect(starParticles, "StarParticles");
		jellyParticles = Effect(jellyParticles, "JellyParticles");
		chocolateParticles = Effect(chocolateParticles, "ChocolateParticles");
		fantik1Explosion = Effect(fantik1Explosion, "Fantik1Explosion");
		fantik2Explosion = Effect(fantik2Explosion, "Fantik2Explosion");
		horWavePrefab = Effect(horWavePrefab, "HorWave");
		horWideWavePrefab = Effect(horWideWavePrefab, "HorWideWave");
		verWavePrefab = Effect(verWavePrefab, "VerWave");
		verWideWavePrefab = Effect(verWideWavePrefab, "VerWideWave");
		megaCandyCreation = Effect(megaCandyCreation, "MegaCandyCreation");
		megaCandyExplosion = Effect(megaCandyExplosion, "MegaCandyExplosion");
		electricFieldPrefab = Effect(electricFieldPrefab, "ElectricField");
		scoreTextPrefab = ScoreText(scoreTextPrefab);

		if (tutorialScreen != null)
		{
			tutorialScreen.gameObject.SetActive(false);
		}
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
		int key = (int)kind * 100 + (int)color;
		GameObject prefab;
		if (!candies.TryGetValue(key, out prefab))
		{
			string colorName = kind == ItemKind.BonusBooster ? ((SpellKind)color).ToString() : color.ToString();
			prefab = Template(null, kind + " " + colorName, kind == ItemKind.Cake ? 8 : 1);
			if (kind == ItemKind.Fantik)
			{
				prefab.AddComponent<FantikCandy>();
			}
			candies[key] = prefab;
		}
		return prefab;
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

	private GameObject[] Complete(GameObject[] prefabs, string name, int count)
	{
		if (prefabs != null && prefabs.Length > 0)
		{
			return prefabs;
		}
		prefabs = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			string suffix = name == "Gravity" ? ((GravityDirection)i).ToString() : i.ToString();
			prefabs[i] = Template(null, name + " " + suffix);
		}
		return prefabs;
	}

	/// <summary>
	/// A hidden template under this object with sprite children; an existing prefab only gains a
	/// sprite if it has no renderer. GameLogic.AddChild shows the copies.
	/// </summary>
	private GameObject Template(GameObject prefab, string name, int sprites = 1)
	{
		if (prefab == null)
		{
			prefab = new GameObject(name);
			prefab.transform.parent = transform;
			prefab.SetActive(false);
		}
		if (prefab.GetComponentInChildren<Renderer>() == null)
		{
			for (int i = 0; i < sprites; i++)
			{
				var sprite = new GameObject("Sprite" + i);
				sprite.transform.parent = prefab.transform;
				sprite.AddComponent<SpriteRenderer>().enabled = i == 0;
			}
		}
		return prefab;
	}

	/// <summary>
	/// The floating score: a hidden template whose label TextAnimation moves, tinted by the candy's
	/// colour (one colour a ColorKind); AccumulatedNumber adds up its numbers.
	/// </summary>
	private GameObject ScoreText(GameObject prefab)
	{
		if (prefab == null)
		{
			prefab = new GameObject("ScoreText");
			prefab.transform.parent = transform;
			prefab.SetActive(false);
			TextAnimation text = prefab.AddComponent<TextAnimation>();
			text.textNgui = new GameObject("Label").AddComponent<UILabel>();
			text.textNgui.transform.parent = prefab.transform;
			text.colors = new List<Color> { Color.white, Color.red, new Color(1f, 0.5f, 0f), Color.yellow, Color.green, Color.blue, Color.magenta };
			prefab.AddComponent<AccumulatedNumber>().format = "+{0:0.}";
		}
		return prefab;
	}

	/// <summary>
	/// Effects are copied with Instantiate and run at once, so their template stays active; the
	/// particle system lasts one second.
	/// </summary>
	private GameObject Effect(GameObject prefab, string name)
	{
		if (prefab == null)
		{
			prefab = new GameObject(name);
			prefab.transform.parent = transform;
		}
		var particles = prefab.GetComponent<ParticleSystem>();
		if (particles == null)
		{
			particles = prefab.AddComponent<ParticleSystem>();
			particles.duration = 1f;
		}
		return prefab;
	}
}
