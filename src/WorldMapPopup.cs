/*
 * Creates no popup: ShowPopup logs the campaign and flag, then loads the map scene.
 */
using UnityEngine;

public class WorldMapPopup : IngamePopup {

    #region static
    public static void ShowPopup(Campaign campaign, bool moveToMainMenu=false)
    {
        Debug.LogWarning("Showing popup for campaign" + campaign + " move:" + moveToMainMenu);
		ScenesLogic.LoadMap();
    }
    #endregion 
}
