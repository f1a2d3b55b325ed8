/*
 * Each OnChanceShowAd call requests and shows an interstitial with probability _chance, unless the
 * component is disabled or the PURCHASE_DONE pref is 1. Disabling the component destroys the
 * banner.
 */
using UnityEngine;

public class FullScreenAdBehaviour : MonoBehaviour {
	public string _adUnitId = "<ADMOB_INTERSTITIAL_ID>";
	public float _chance = 0.3f;
	bool _disabled;

	public void OnChanceShowAd(int level) {
		// Random.value lies between 0 and 1, so a chance of 0.3 shows an ad on about 30% of calls.
		if (_disabled || PlayerPrefs.GetInt("PURCHASE_DONE", 0) == 1 || Random.value >= _chance) {
			return;
		}
		AdMobAndroid.requestInterstitial(_adUnitId);
		AdMobAndroid.displayInterstitial();
	}

	public void DisableAdmob() {
		_disabled = true;
	}

	public void OnDisable() {
		AdMobAndroid.destroyBanner();
	}
}
