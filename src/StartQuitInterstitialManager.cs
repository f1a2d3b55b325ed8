/*
 * Requests an interstitial ad when the scene starts, unless a purchase has been recorded, and
 * shows the ad as soon as it arrives.
 */
using UnityEngine;
using StartApp;

public class StartQuitInterstitialManager : MonoBehaviour, StartApp.StartAppWrapper.AdEventListener
{
    private int _level;

    public int _lvlWhenToShowAds = 3;

    private bool _purchaseDone;

	// Use this for initialization
	void Start ()
    {
	    this.RequestAndDisplayInterstitial();
	}

    public void RequestAndDisplayInterstitial()
    {
        // The preference is re-read on every request and defaults to 0, so an unset key counts as
        // no purchase.
        _purchaseDone = PlayerPrefs.GetInt("PURCHASE_DONE", 0) == 1;

        Debug.Log("StartApp request Ad");

        if (!_purchaseDone)
        {
            Debug.Log("StartApp load Ad");
            StartAppWrapper.loadAd(this);
        }
    }

    public void onReceiveAd()
    {
        Debug.Log("StartApp loaded and show Ad");
        // The ad is shown as soon as loading succeeds. A failed load is only logged, and no retry
        // is made.
        StartAppWrapper.showAd();
    }

    public void onFailedToReceiveAd()
    {
        Debug.Log("StartApp failed loading Ad");
    }

    public void CancelAds()
    {
    }
}
