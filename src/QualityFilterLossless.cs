/*
 * Like QualityFilter, but it deactivates its GameObject instead of destroying it, so the object
 * returns when quality is back in range. It registers in QualityFilterLosslessList so that it is
 * reached even while inactive.
 */
using UnityEngine;

public class QualityFilterLossless : MonoBehaviour {
	public Quality MinQuality;
	public Quality MaxQuality = Quality.Fantastic;
	
	void Awake() {
		QualityDetection.QualityFilterLosslessList.Add(this);
		CheckFilter();
	}
	
	public void CheckFilter() {
		Quality current = QualityLevel.GetQualityLevel();
		var desiredActive = FitQuality(current);
		if (gameObject.activeSelf != desiredActive)
			gameObject.SetActive(desiredActive);
	}
	
	public bool FitQuality(Quality current) {
		return current >= MinQuality && current <= MaxQuality;
	}

	public bool FitMaxAllowedQuality(Quality maxQuality)
	{
		return MinQuality <= maxQuality;
	}
}
