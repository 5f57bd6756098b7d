/*
 * Button shown only when a rate-game popup exists; clicking opens it.
 */
using UnityEngine;

public class RateGameButton : MonoBehaviour {
	void Start() {
        NGUITools.SetActive(gameObject, RateGamePopup.PopupExists());
	}

    void OnClick() {
        RateGamePopup.ShowPopup();
    }

}
