/*
 * Tests interstitial ads. The StartApp ads are shown on the main menu, where the back key first
 * shows another ad and only a second press quits. The AdMob full-screen ad on the upgrade screen
 * is shown by a random draw. Banners are destroyed when the shop opens, and after a saved purchase
 * no ads are shown. OpenMainMenu and OpenUpgrades each build and load their scene for one frame
 * before a test inspects the ad counters.
 */
using StartApp;
using UnityEngine;
using Xunit;

public class J16AdsTests : GameTest {
	/// <summary>The main menu's ad objects: the StartApp interstitial manager and back-key plugin.</summary>
	static void OpenMainMenu() {
		Host.Scenes["MainMenuScene"] = () => {
			new GameObject("StartQuitAds").AddComponent<StartQuitInterstitialManager>();
			new GameObject("StartAppBack").AddComponent<StartAppBackPlugin>();
		};
		Application.LoadLevel("MainMenuScene");
		Host.Step();
	}

	static void Back() {
		// Down and up are sent in separate frames so that the game sees one complete key press.
		Input.KeyDown(KeyCode.Escape);
		Host.Step();
		Input.KeyUp(KeyCode.Escape);
		Host.Step();
	}

	/// <summary>The upgrade screen of slot 0 at this level, its full-screen ad always winning the draw.</summary>
	static J12UpgradesTests.UpgradeScene OpenUpgrades(int level) {
		// With _chance set to 1, every draw falls under the chance, so opening the screen always
		// shows the interstitial.
		return J12UpgradesTests.LoadUpgradeScene(0, level, 0, 0, () => GameObject.Find("FullScreenAdManager").GetComponent<FullScreenAdBehaviour>()._chance = 1f);
	}

	[Fact]
	public void J16_InterstitialsShowTheAdLayerTakesTheBackKeyAndBannersGo() {
		OpenMainMenu();
		Assert.Equal(1, StartAppWrapper.AdsShown);
		// The first back press is taken by the ad layer: it shows a second ad and does not quit.
		Back();
		Assert.False(Host.QuitRequested);
		Assert.Equal(2, StartAppWrapper.AdsShown);
		Back();
		Assert.True(Host.QuitRequested);

		J12UpgradesTests.UpgradeScene upgrades = OpenUpgrades(3);
		Assert.Equal(1, AdMobAndroid.InterstitialsShown);
		int banners = AdMobAndroid.BannersDestroyed;
		upgrades.Shop.Tap();
		Assert.Equal(banners + 1, AdMobAndroid.BannersDestroyed);
	}

	[Fact]
	public void FullScreenAdByChanceAndNoAdsAfterAPurchase() {
		OpenUpgrades(0);
		// A fixed seed makes the 20 draws at 30% repeatable; the asserted range from 2 to 20 only
		// requires that some draws pass.
		Random.seed = 7;
		var ad = GameObject.Find("FullScreenAdManager").GetComponent<FullScreenAdBehaviour>();
		ad._chance = 0.3f;
		for (int i = 0; i < 20; i++) ad.OnChanceShowAd(5);
		int shown = AdMobAndroid.InterstitialsShown;
		Assert.InRange(shown, 2, 20);

		Restart();
		// With PURCHASE_DONE saved, neither the menu nor the upgrade screen shows an ad, so both
		// counters stay where they were.
		PlayerPrefs.SetInt("PURCHASE_DONE", 1);
		OpenMainMenu();
		OpenUpgrades(3);
		Assert.Equal(0, StartAppWrapper.AdsShown);
		Assert.Equal(shown, AdMobAndroid.InterstitialsShown);
	}
}
