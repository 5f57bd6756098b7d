/*
 * Drives an NGUI race picker in which the popup list, the previous and next buttons and the scroll
 * wheel all lead to SetRace. SetRace updates the icon, the list selection, the race label, the
 * unit sprite and a stored integer preference, then invokes OnChange. Awake wires the handlers and
 * indexes the icons by race. SetPrefsKey has to be called before any selection, since it creates
 * PrefsData and fills the list with Race.None followed by the allowed races.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class RaceSelector : MonoBehaviour
{
	public UIPopupList list;
	public UIButton prevButton;
	public UIButton nextButton;

	public UI2DSprite texture;
	public UI2DSprite unitTexture;
	public UILabel raceName;
	public List<RaceIcon> raceIcons;

    Dictionary<Race, RaceIcon> dictRaceIcons = new Dictionary<Race, RaceIcon>();

	Race currentRace;

    private List<Race> allowedRaces = new List<Race>();
    private Dictionary<string, Race> racesDics = new Dictionary<string, Race>();

	public Action<Race> OnChange;
	PrefsInt PrefsData;

	void Awake()
	{
        dictRaceIcons.Clear();
        foreach(var icon in raceIcons)
        {
            dictRaceIcons.Add(icon.race, icon);
        }

		UIEventListener.Get(prevButton.gameObject).onClick = PrevRace;
        UIEventListener.Get(nextButton.gameObject).onClick = NextRace;
		EventDelegate.Set(list.onChange, ChangeList);

        UIEventListener.Get(list.gameObject).onScroll = Scroll;
        UIEventListener.Get(prevButton.gameObject).onScroll = Scroll;
        UIEventListener.Get(nextButton.gameObject).onScroll = Scroll;
    }

    void Scroll(GameObject go, float delta)
    {
        // A positive delta goes to the previous race; zero or a negative delta goes to the next.
        if (delta > 0)
        {
            PrevRace(go);
        }
        else
        {
            NextRace(go);
        }
    }

    void ChangeList()
    {
        // The list shows race keys, which racesDics, filled in SetAllowedRaces, maps back to
        // races.
        string value = UIPopupList.current.value;
        SetRace(racesDics[value]);
    }

	internal Race GetRace()
	{
		return currentRace;
	}
	
    void NextRace(GameObject go)
    {
        int index = (int)currentRace;
        
        int next = index + 1;
		// Steps past the last index wrap around to 0.
		if(next >= allowedRaces.Count)
        {
            next = 0;
        }

        SetRace((Race)next);
    }

    void PrevRace(GameObject go)
    {
		int index = (int)currentRace;

		int prev = index - 1;
		// Steps below 0 wrap around to the last index.
		if(prev < 0)
		{
            prev = allowedRaces.Count - 1;
		}

        SetRace((Race)prev);
	}

	void SetTextureForRace(Race race)
	{
        if(dictRaceIcons.ContainsKey(race))
        {
			texture.sprite2D = dictRaceIcons[race].icon;
		}
        else
        {
			Debug.Log("Image for race not found");
		}
	}

    void SetRace(Race race)
    {
		SetTextureForRace(race);
		
		currentRace = race;
		
		// The stored value is clamped to 0..Count−1.
		PrefsData.SetValue(Mathf.Clamp((int)race, 0, allowedRaces.Count-1));

		string key = Races.RaceKey(currentRace);


        // Written only when it differs, so a change that came from the list is not written back to
        // it.
        if (list.value != key) list.value = key;
		raceName.text = Races.RaceString(race);

		SetUnitTexture();

		if(OnChange != null)
		{
			OnChange(race);
		}
    }

	void SetUnitTexture()
	{
		if(unitTexture != null)
		{
			MonsterKind unitMonsterKind = GetMonster();
			SetUnitTexture(unitTexture, unitMonsterKind);
		}
	}

	public static void SetUnitTexture(UI2DSprite unitTexture, MonsterKind unitMonsterKind)
	{
		VersusImages.SetTexture(unitTexture, ref unitMonsterKind, VersusImageKind.Small);


		TweenPosition ren = unitTexture.GetComponent<TweenPosition>();
		if(ren != null)
		{
			// Restarts the position tween from its beginning each time the sprite changes.
			ren.tweenFactor = 0;
			ren.PlayForward();
			ren.enabled = true;
        }
	}

	public MonsterKind GetMonster()
    {
        return Races.RaceMonster(currentRace);
    }

	internal void SetPrefsKey(string newPrefKey, bool useSessionPlayer = false)
	{
        // Race.None goes first, so the stored default of 0 selects it.
        List<Race> races = new List<Race>() { Race.None };
        races.AddRange(Races.AllowedRaces);
		PrefsData = new PrefsInt(newPrefKey, 0);
		SetAllowedRaces(races, useSessionPlayer);
	}

	void SetAllowedRaces(List<Race> races, bool useSessionPlayer = false)
    {
        allowedRaces = races;

        List<string> names = new List<string>();
        foreach(var race in allowedRaces)
        {
            var name = Races.RaceKey(race);
            names.Add(name);
            racesDics.Add(name, race);
        }

        list.items = names;

        // Selects the stored race only if its index falls inside the list.
        if (allowedRaces.Count > PrefsData)
        {
            currentRace = allowedRaces[PrefsData];
            
            SetRace(currentRace);
        }
        else
        {
            Debug.Log("Current race not found:"+PrefsData);
        }
	}

	public static void GetPrefsTexture(UI2DSprite leftUnit, string newPrefKey, bool useSessionPlayer = false, int maxHeight = 0)
	{
		Race race = Races.GetRaceFromPrefs(newPrefKey);

        MonsterKind monsterKind = Races.RaceMonster(race);

		SetUnitTexture(leftUnit, monsterKind);
	}
}
