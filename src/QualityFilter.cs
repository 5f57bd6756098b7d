/*
 * Destroys its GameObject when the current quality falls outside MinQuality..MaxQuality, checked
 * in Awake and on each quality change. The object does not come back if quality later fits.
 */
using UnityEngine;

public class QualityFilter : MonoBehaviour {
	public Quality MinQuality;
	public Quality MaxQuality = Quality.Fantastic;
	
	void Awake() {
		CheckFilter();
	}
	
	public void CheckFilter() {
		Quality current = QualityLevel.GetQualityLevel();
		if (!FitQuality(current)) {
			Destroy(this.gameObject);
		}
	}
	
	public bool FitQuality(Quality current) {
		return current >= MinQuality && current <= MaxQuality;
	}

	public bool FitMaxAllowedQuality(Quality maxQuality)
	{
		return MinQuality <= maxQuality;
	}
}
