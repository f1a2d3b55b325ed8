// Stand-in for the StartApp SDK (StartApp.StartAppWrapper): an interstitial loads at once and tells its listener;
// a loaded ad is shown on request or on the back key (which the ad layer then takes).
namespace StartApp {
	public static class StartAppWrapper {
		public interface AdEventListener {
			void onReceiveAd();
			void onFailedToReceiveAd();
		}

		public static bool AdLoaded;
		public static int AdsShown;

		/// <summary>A fresh device: no ad loaded or shown.</summary>
		public static void Reset() {
			AdLoaded = false;
			AdsShown = 0;
		}

		public static void loadAd() { AdLoaded = true; }
		public static void loadAd(AdEventListener listener) {
			AdLoaded = true;
			listener.onReceiveAd();
		}
		public static bool showAd() {
			if (!AdLoaded) return false;
			AdLoaded = false;
			AdsShown++;
			return true;
		}
		/// <summary>True when the back key showed an ad (the ad layer took the key).</summary>
		public static bool onBackPressed(string gameObjectName) { return showAd(); }
	}
}
