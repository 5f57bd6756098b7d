using UnityEngine;

[ExecuteInEditMode]
public class TestDesign : MonoBehaviour {
	
	public UILabel label;
	
	// Update is called once per frame
	void Update ()
	{
		// Swings between -5 and +5 every 2π seconds of real time, in edit mode too.
		label.deformationStyleValue = Mathf.Sin(Time.realtimeSinceStartup) * 5;
	}
}
