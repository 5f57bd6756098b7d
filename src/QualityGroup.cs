/*
 * Shows only the objects listed for the current quality level. Awake builds one set per level plus
 * the union of all of them, and CheckFilter turns on the members of the current set and turns off
 * the rest.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class QualityLOD {
	public List<GameObject> objects;
}

public class QualityGroup : MonoBehaviour {
	public QualityLOD[] Qualities = new QualityLOD[(int)QualityLevel.QualityCount];

	HashSet<GameObject> AllObjects = new HashSet<GameObject>();
	HashSet<GameObject>[] groups = new HashSet<GameObject>[(int)QualityLevel.QualityCount];
	
	void Awake() {
		for (int i = 0; i < (int)QualityLevel.QualityCount; ++i) {
			groups[i] = new HashSet<GameObject>();
			// Qualities needs QualityCount entries, each with a non-null list. An object may
			// appear under several levels.
			foreach (GameObject member in Qualities[i].objects) {
				AllObjects.Add(member);
				groups[i].Add(member);
			}
		}
		CheckFilter();
	}

	public void CheckFilter() {
		int currentQuality = QualityLevel.GetLevel();
		HashSet<GameObject> filteredSet = groups[currentQuality];

		foreach (GameObject member in AllObjects)
		{
			bool desiredValue = filteredSet.Contains(member);
			if (desiredValue != member.activeSelf)
			{
				member.SetActive(desiredValue);
			}
		}
	}
}
