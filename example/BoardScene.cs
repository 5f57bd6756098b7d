// What the editor would have set for the board's prefabs (GamePrefabs) in the level and editor scenes (no game logic).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BoardScene
{
	/// <summary>
	/// The board prefabs on the scene's object: candies by kind and colour (a template with a sprite
	/// child; the cake has one child per life), blockers, markers, effects (with a particle system,
	/// which CandyEffect times), the hint screen (a picture a kind) and the floating score. Each is a
	/// prefab asset, out of the scene, so its copies come out active.
	/// </summary>
	public static GamePrefabs Compose(GameObject owner)
	{
		GamePrefabs prefabs = owner.AddComponent<GamePrefabs>();
		prefabs.playingObjectBackPrefab = Templates("Back", 2);
		prefabs.chocolatePrefabs = Templates("Chocolate", 1);
		prefabs.gravityPrefabs = Templates("Gravity", 4);

		prefabs.jellyPrefab = Template("Jelly");
		prefabs.doubleJellyPrefab = Template("Jelly2");
		prefabs.Jelly3Prefab = Template("Jelly3");
		prefabs.Jelly4Prefab = Template("Jelly4");
		prefabs.CremePrefab = Template("Creme");
		prefabs.movingJellyPrefab = Template("MovingJelly");
		prefabs.cagePrefab = Template("Cage");
		prefabs.Collector = Template("Collector");
		prefabs.teleportIn = Template("TeleportIn");
		prefabs.teleportOut = Template("TeleportOut");
		prefabs.universalPlayingObjectPrefab = Template("Mega");
		prefabs.jokerCandy = Template("Joker");
		prefabs.tutorialFade = Template("TutorialFade");
		prefabs.candySelection = Template("Selection");
		prefabs.candySelection.AddComponent<SelectionObject>();
		prefabs.passable = Template("Passable");
		prefabs.available = Template("Available");
		prefabs.generatorOn = Template("GeneratorOn");
		prefabs.generatorOff = Template("GeneratorOff");
		foreach (ItemKind kind in Enum.GetValues(typeof(ItemKind)))
		{
			if (kind == ItemKind.None || kind == ItemKind.Mega || kind == ItemKind.Joker)
			{
				continue;
			}
			string[] colors = kind == ItemKind.BonusBooster ? Enum.GetNames(typeof(SpellKind)) : kind == ItemKind.Cake || kind == ItemKind.Dummy ? new[] { ColorKind.Random.ToString() } : Enum.GetNames(typeof(ColorKind));
			foreach (string color in colors)
			{
				GameObject candy = Template(kind + " " + color, kind == ItemKind.Cake ? 8 : 1);
				if (kind == ItemKind.Fantik)
				{
					candy.AddComponent<FantikCandy>();
				}
				prefabs.candyPrefabs.Add(candy);
			}
		}

		prefabs.starParticles = Effect("StarParticles");
		prefabs.jellyParticles = Effect("JellyParticles");
		prefabs.chocolateParticles = Effect("ChocolateParticles");
		prefabs.fantik1Explosion = Effect("Fantik1Explosion");
		prefabs.fantik2Explosion = Effect("Fantik2Explosion");
		prefabs.horWavePrefab = Effect("HorWave");
		prefabs.horWideWavePrefab = Effect("HorWideWave");
		prefabs.verWavePrefab = Effect("VerWave");
		prefabs.verWideWavePrefab = Effect("VerWideWave");
		prefabs.megaCandyCreation = Effect("MegaCandyCreation");
		prefabs.megaCandyExplosion = Effect("MegaCandyExplosion");
		prefabs.electricFieldPrefab = Effect("ElectricField");
		prefabs.scoreTextPrefab = ScoreText();
		prefabs.tutorialScreen = (TutorialScreen)Player.MakeObject(typeof(TutorialScreenCod), true);
		prefabs.tutorialScreen.gameObject.SetActive(false);
		return prefabs;
	}

	static GameObject Asset(string name)
	{
		GameObject prefab = Player.MakeObject(typeof(Transform), true).gameObject;
		prefab.name = name;
		return prefab;
	}

	static GameObject[] Templates(string name, int count)
	{
		GameObject[] prefabs = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			string suffix = name == "Gravity" ? ((GravityDirection)i).ToString() : i.ToString();
			prefabs[i] = Template(name + " " + suffix);
		}
		return prefabs;
	}

	/// <summary>A template with sprite children (the first one shown).</summary>
	static GameObject Template(string name, int sprites = 1)
	{
		GameObject prefab = Asset(name);
		for (int i = 0; i < sprites; i++)
		{
			GameObject sprite = new GameObject("Sprite" + i);
			sprite.transform.SetParent(prefab.transform, false);
			sprite.AddComponent<SpriteRenderer>().enabled = i == 0;
		}
		return prefab;
	}

	/// <summary>The floating score: its label TextAnimation moves, tinted by the candy's colour (one colour a ColorKind); AccumulatedNumber adds up its numbers.</summary>
	static GameObject ScoreText()
	{
		GameObject prefab = Asset("ScoreText");
		TextAnimation text = prefab.AddComponent<TextAnimation>();
		text.textNgui = SceneList.NewChild<UILabel>(prefab, "Label");
		text.colors = new List<Color> { Color.white, Color.red, new Color(1f, 0.5f, 0f), Color.yellow, Color.green, Color.blue, Color.magenta };
		prefab.AddComponent<AccumulatedNumber>().format = "+{0:0.}";
		return prefab;
	}

	/// <summary>An effect: a particle system that lasts one second.</summary>
	static GameObject Effect(string name)
	{
		GameObject prefab = Asset(name);
		prefab.AddComponent<ParticleSystem>().duration = 1f;
		return prefab;
	}
}
