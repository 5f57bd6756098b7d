/*
 * Maps races to display text and localization keys, restores a saved race choice from an integer
 * preference, and looks up each race's monster kind.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Races {
	public static List<Race> AllowedRaces = new List<Race>();
    public static string RaceString(Race race) {
        return Localization.Get(RaceKey(race));
    }

    public static string RaceKey(Race race) {
        if (race == Race.None) {
            return "Random";
        } else {
            return race.ToString();
        }
    }

	public static Race GetRaceFromPrefs(string key) {
        // Slot 0 is Race.None (shown as Random), so a stored index k picks AllowedRaces[k - 1];
        // with three allowed races, 4 is out of range and falls back to None.
        var races = new List<Race> { Race.None};

		races.AddRange(AllowedRaces);

		var index = new PrefsInt(key, 0);

		var race = Race.None;
		if (races.Count > index) {
			race = races[index];
		} else {
			Debug.Log("Current race not found:"+ index);
		}
		return race;
	}

    public static MonsterKind RaceMonster(Race currentRace)
    {
        if (currentRace == Race.None){
           return MonsterKind.None;
        }
        if (EnumHelper.RaceMonsterKinds.ContainsKey(currentRace)){
            return EnumHelper.RaceMonsterKinds[currentRace];
        } else {
            Debug.LogWarning("Not found kind for race:" + currentRace);
        }
        return MonsterKind.None;
	}
}
