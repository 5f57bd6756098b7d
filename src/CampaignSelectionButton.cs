/*
 * Campaign tile on the campaign selection screen. When enabled, it shows its enabled or disabled
 * panel depending on whether progress exists and the campaign is unlocked. StartCampaign locks
 * every tile, plays a one-second zoom-and-spin tween, opens the world-map popup at once, and then
 * closes the selection screen.
 */
using UnityEngine;

public class CampaignSelectionButton : MonoBehaviour
{
    public Campaign campaign;
    public GameObject enabledPanel;
    public GameObject enabledSubPanel;
    public GameObject disabledPanel;

    private void OnEnable()
    {
        if (The.progress != null && ProgressLogic.IsCampaignUnlocked(campaign))
        {
            NGUITools.SetActive(enabledPanel, true);
            NGUITools.SetActive(disabledPanel, false);
            UIUtils.SetEnabled(transform, true);
        }
        else
        {
            NGUITools.SetActive(enabledPanel, false);
            NGUITools.SetActive(disabledPanel, true);
            UIUtils.SetEnabled(transform, false);
        }
    }

    /// <summary>
    /// All buttons are disabled before the tweens start, so no tile reacts while the selection
    /// screen is being left. The two panels turn in opposite directions (24 and -48 degrees) while
    /// growing sixfold.
    /// </summary>
    public void StartCampaign()
    {
        Disable();
        CampaignSelectionScreen.GetInstance().DisableAllButtons();

        if (enabledPanel != null)
        {
            TweenAlpha.Begin(enabledPanel, 1f, 0f).method = UITweener.Method.EaseIn;
            TweenScale.Begin(enabledPanel, 1f, Vector3.one*6f).method = UITweener.Method.EaseIn;
            TweenRotation.Begin(enabledPanel, 1f, Quaternion.Euler(0, 0, 24)).method = UITweener.Method.EaseIn;

        }
        if (enabledSubPanel != null)
        {
            TweenScale.Begin(enabledSubPanel, 1f, Vector3.one*6f).method = UITweener.Method.EaseIn;
            TweenRotation.Begin(enabledSubPanel, 1f, Quaternion.Euler(0, 0, -48)).method = UITweener.Method.EaseIn;
        }

        

        WorldMapPopup.ShowPopup(campaign, false);
        UIUtils.SetTimeout(CloseCampaignSelectionScreen, 1000);
    }

    /// <summary>
    /// The instance is fetched again and checked for null, because the screen may already be gone
    /// when the delayed call runs.
    /// </summary>
    private void CloseCampaignSelectionScreen()
    {
        if (CampaignSelectionScreen.GetInstance() != null)
        {
            CampaignSelectionScreen.GetInstance().Close();
        }
    }

    /// <summary>
    /// Turns off every UIButtonScale on this object as well as the tile's enabled state, so no
    /// scale effect plays on it.
    /// </summary>
    public void Disable()
    {
        UIButtonScale[] scales = GetComponents<UIButtonScale>();
        foreach (var scale in scales)
        {
            scale.enabled = false;
        }
        UIUtils.SetEnabled(transform, false);
    }

    public void CenterCampaignButton()
    {
        if (gameObject.GetComponent<UICenterOnClick>() != null)
        {
            gameObject.GetComponent<UICenterOnClick>().Center(false);
        }
    }
}
