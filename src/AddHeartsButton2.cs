/*
 * Shows the saved heart count and adds one heart each time a rewarded ad starts, saving right
 * after. If no ad is ready, it shows a warning object instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddHeartsButton2 : MonoBehaviour
{
    public Text heartsDisplay;
    public GameObject adsNotWorking;

	void Start () {
        SaveLoad.LoadHearts();
        if(SaveLoad.savedHearts.Count > 0)
        {
            // Only the first saved entry is used; with none saved, the current count is left as
            // is.
            Hearts.current.numHearts = SaveLoad.savedHearts[0].numHearts;
        }
        UpdateHeartsDisplay();
        adsNotWorking.SetActive(false);
	}

    public void AddHearts()
    {
        if(AdsController.ShowAds("rewardedVideo"))
        {
            Hearts.current.numHearts++;
            SaveLoad.SaveHearts();
            UpdateHeartsDisplay();
        }
        else
        {
            adsNotWorking.SetActive(true);
        }

    }

    private void UpdateHeartsDisplay()
    {
       heartsDisplay.text = ":" + Hearts.current.numHearts;
    }

}
