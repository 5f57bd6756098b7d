/*
 * A per-object version of QualityGroup. Each element has its own inclusive MinQuality..MaxQuality
 * range, with MaxQuality defaulting to Fantastic. CheckFilter turns each object on only while the
 * current level is inside its range.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class QualtyGroupElement
{
	public GameObject	Object;
	public Quality		MinQuality;
	public Quality		MaxQuality = Quality.Fantastic;


	public bool FitQuality(Quality current) {
		return current >= MinQuality && current <= MaxQuality;
	}
}


public class QualityGroup2 : MonoBehaviour
{
	public List<QualtyGroupElement> Objects;
	
	void Awake() {
		CheckFilter();
	}
	
	public void CheckFilter()
	{
		Quality current = QualityLevel.GetQualityLevel();
		foreach (QualtyGroupElement element in this.Objects)
		{
			bool desiredValue = element.FitQuality(current);
			if (desiredValue != element.Object.activeSelf)
			{
				element.Object.SetActive(desiredValue);
			}
		}
	}
}
