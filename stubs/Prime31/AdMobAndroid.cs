// Stand-in for Prime31 AdMob (Android): an interstitial requested loads at once; shows and banner removals are counted.
public static class AdMobAndroid {
	public static bool InterstitialReady;
	public static int InterstitialsShown, BannersDestroyed;

	/// <summary>A fresh device: nothing loaded, shown or removed.</summary>
	public static void Reset() {
		InterstitialReady = false;
		InterstitialsShown = BannersDestroyed = 0;
	}

	public static void requestInterstitial(string adUnitId) { InterstitialReady = true; }
	public static void displayInterstitial() {
		if (!InterstitialReady) return;
		InterstitialReady = false;
		InterstitialsShown++;
	}
	public static void destroyBanner() { BannersDestroyed++; }
}
