using UnityEngine;

/// <summary>
/// ScreenshotEditor - Initiate "Capture Screenshot" from Editor.
/// </summary>


[ExecuteInEditMode] 
public class ScreenshotEditor : MonoBehaviour
{
	/// <summary>
	/// Works as a one-shot trigger. Tick it in the inspector; Update runs in edit mode, captures
	/// once and clears the flag.
	/// </summary>
	public bool start = false;
	/// <summary>
	/// The supersize factor passed to Application.CaptureScreenshot.
	/// </summary>
	public int scale = 1;
	
	#region Generate Filename for Screenshot
	/// <summary>
	/// The timestamp only goes down to the second, so two captures within one second get the same
	/// name.
	/// </summary>
	private string GenerateFilenameForScreenshot()
	{
		// Default naming
		string Filename = this.transform.name;
		
		// Use the first child's name, or the popup type name if the child is a popup
		foreach (Transform t in gameObject.transform) // UIRoot child iteration
		{
			Filename = t.name;
			
			#region IngamePopup type name
			
			IngamePopup popup = t.GetComponent<IngamePopup>();
			
			if (popup != null) // Not all children have an IngamePopup component attached
			{
				Filename = popup.GetType().ToString();
				
			}
			
			#endregion
			
			break; // stop after the first child, don't go deeper
		}
		
		
		return string.Format("Screenshot_{0}_{1}.png",
		                     Filename,
		                     System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));

	}
	#endregion

	void Update()
	{
	    if (start)
	    {
			CaptureScreenshot();
			
			start = false;
	    }
	}

	private void CaptureScreenshot()
	{
	    string filename = GenerateFilenameForScreenshot();
		
	    // No directory is prepended; the bare file name goes straight to CaptureScreenshot.
	    string pathWithName = string.Empty + filename;
	        
	    Debug.Log("!Capturing screenshot: " + pathWithName);
	        
	    Application.CaptureScreenshot(pathWithName, scale);
	}

}
