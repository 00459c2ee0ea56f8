/*
 * Trades a video ad for a free continue: a press starts the ad and clears the bubbles, or shows a
 * notice if the ad fails to show.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class SaveMeFreeButton : MonoBehaviour {
    public GameController2 GameController;
		private bool adShown;
		private bool isShowing;
    public GameObject adsNotWorking;
    public DestroyBubble bubbleDestroyer;

    void Start() {
        adShown = false;
        adsNotWorking.SetActive(false);
    }

    public void SaveMeFree() {
        if (!AdsController.IsShowing()) {
            Vibration.Vibrate(25);
            adShown = AdsController.ShowAds("video");
            if (adShown) {
                bubbleDestroyer.DestroyAllBubbles();
            } else {
                adsNotWorking.SetActive(true);
            }
        }
    }

		void Update() {
				isShowing = AdsController.IsShowing();
        // Continues only after the ad closes; clearing adShown makes this run once per ad.
        if (adShown && !isShowing) {
            adShown = false;
            GameController.ContinueFree();
        }
		}
}
