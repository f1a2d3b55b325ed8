// Stand-in for Prime31 AdMob (Android): an interstitial requested loads at once; shows and banner removals are counted.
public static class AdMobAndroid {
	public static bool InterstitialReady;
	public static int InterstitialsShown, BannersDestroyed;

	public static void requestInterstitial(string adUnitId) { InterstitialReady = true; }
	public static void displayInterstitial() {
		if (!InterstitialReady) return;
		InterstitialReady = false;
		InterstitialsShown++;
	}
	public static void destroyBanner() { BannersDestroyed++; }
}
