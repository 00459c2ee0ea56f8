/*
 * Initializes the ads service on demand and reports whether an ad for a zone could be shown, or is
 * showing now.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public static class AdsController
{
	
	public static bool ShowAds (string zoneID)
    {
        if(!Advertisement.isInitialized)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        }

        if (Advertisement.IsReady(zoneID))
        {
            Advertisement.Show(zoneID);
            // True means the ad was started, not that it was watched to the end.
            return true;
        }
        return false;

    }

    public static bool IsShowing()
    {
        if (Advertisement.isShowing)
            return true;
        return false;
    }
}
