/*
 * Positions and names a placeholder object, then sets up the LevelButtonNewUnity it references for
 * one campaign level. The button is active only while this object is visible to a camera.
 */
using UnityEngine;

public class LevelButtonNewLoaderUnity : MonoBehaviour
{
	public int levelIndex;
	public Campaign campaign;
	public int subLevelIndex = 0;

	public GameObject textureOnCompleted;
	public GameObject textureOnActive;
	
    public LevelButtonNewUnity levelButton;
	

	
	private void UpdatePrefabName() {
		if(subLevelIndex > 0) {
			// Campaign value 2, level 5 and sub-level 3 give "LevelButtonLoaderUnity2-5_3"; a
			// sub-level of 0 drops the suffix.
			transform.name = "LevelButtonLoaderUnity" + (int)campaign + "-" + levelIndex + "_" + subLevelIndex;				
		} else {
			transform.name = "LevelButtonLoaderUnity" + (int)campaign + "-" + levelIndex;				
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		UpdateLevelButton();
	}
	
	/// <summary>
	/// These callbacks need a renderer on this object. They also dereference levelButton without a
	/// null check.
	/// </summary>
	void OnBecameVisible() {
        NGUITools.SetActive(levelButton.gameObject, true);
	}

	void OnBecameInvisible() {
        NGUITools.SetActive(levelButton.gameObject, false);
	}

	internal void UpdateLevelButton() {
		// The depth follows the height, so y = 250 gives z = 2.5.
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.y / 100);
		
		UpdatePrefabName();
		
		if(levelButton != null)
		{
	        levelButton.levelIndex = levelIndex;
	        levelButton.campaign = campaign;
			levelButton.subLevelIndex = subLevelIndex;
			
			// Only textures the button lacks are filled in, so the button's own assignments take
			// precedence.
			if(levelButton.textureOnCompleted == null) {
				levelButton.textureOnCompleted = textureOnCompleted;
			}
			
			if(levelButton.textureOnActive == null) {
				levelButton.textureOnActive = textureOnActive;
			}

	        levelButton.SetLevelIndex(levelIndex);
		}

	}

}
