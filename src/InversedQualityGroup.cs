/*
 * Does the reverse of QualityGroup. Each object listed for the current quality level is switched
 * off, and every other listed object is switched on. Awake builds one set per level, and
 * CheckFilter applies them again when quality changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class InversedQualityGroup : MonoBehaviour {
	public QualityLOD[] Qualities = new QualityLOD[(int)QualityLevel.QualityCount];
	
	HashSet<GameObject> AllObjects = new HashSet<GameObject>();
	HashSet<GameObject>[] groups = new HashSet<GameObject>[(int)QualityLevel.QualityCount];
	
	void Awake() {
		for (int i = 0; i < (int)QualityLevel.QualityCount; ++i) {
			groups[i] = new HashSet<GameObject>();
			foreach (GameObject member in Qualities[i].objects) {
				AllObjects.Add(member);
				groups[i].Add(member);
			}
		}
		CheckFilter();
	}

	public void CheckFilter() {
		int currentQuality = QualityLevel.GetLevel();
		// GetLevel is clamped to MinQualityLevel..MaxQualityLevel, and that range must stay below
		// QualityCount to index groups.
		HashSet<GameObject> filteredSet = groups[currentQuality];
		
		foreach (GameObject member in AllObjects)
		{
			bool desiredValue = !filteredSet.Contains(member);
			if (desiredValue != member.activeSelf)
				member.SetActive(desiredValue);
		}
	}
}
