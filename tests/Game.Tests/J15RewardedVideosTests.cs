/*
 * Tests the shop's two rewarded-video buttons against the Chartboost and Vungle test doubles. Shop
 * builds the scene objects, and Open registers Shop under the given scene name, loads the scene
 * and runs one frame so the behaviours start. SavedCoins restarts the game and reads slot 0
 * through a new settings manager, so it reports only coins that were actually saved. Each test
 * follows the same order: open the scene, tap a button, feed in the ad result, then check the coin
 * count.
 */
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine;
using Xunit;

public class J15RewardedVideosTests : GameTest {
	/// <summary>The shop's video part as the scene holds it: a buy button, the Chartboost and Vungle managers and their buttons.</summary>
	static void Shop() {
		new GameObject("PlayerSettings").AddComponent<PlayerSettingsManagerBehaviour>();
		var thanks = new GameObject("Thanks");
		thanks.AddComponent<SpriteText>();
		var alert = thanks.AddComponent<AlertTextBehaviour>();
		// The alert object starts inactive; the tests read its text only after a reward has been
		// granted.
		thanks.SetActive(false);
		var buy = new GameObject("BuyManager").AddComponent<BuyManagerBehaviour>();
		buy._alertTextThanks = alert;
		buy._levelChangeParameters = new List<LevelChangeParameters>();
		// The box collider stands in for a buy button, which the Chartboost manager gets in its
		// _buyButtons list so that it can disable it while a video runs.
		new GameObject("Buy0").AddComponent<BoxCollider>();

		var chartboost = new GameObject("Chartboost").AddComponent<ChartboostManager>();
		chartboost._buyButtons = new[] { GameObject.Find("Buy0").GetComponent<BoxCollider>() };
		// A tap on the Chartboost video button goes to the buy manager's method, not to the
		// Chartboost manager itself.
		chartboost.videoButton = Button<UIButton>("VideoButton", buy, "OnGetFreeCoinsVungle").gameObject;
		chartboost.videoButtonBG = new GameObject("VideoButtonBG");
		chartboost._alertTextThanks = alert;
		var vungle = new GameObject("Vungle").AddComponent<VungleManagerBehaviour>();
		vungle.vungleButton = Button<UIButton>("VungleButton", vungle, "PlayAd").gameObject;
		vungle.vungleButtonBG = new GameObject("VungleButtonBG");
		vungle._alertTextThanks = alert;
	}

	static void Open(string scene) {
		// The same builder serves any scene name, so buyCreditsScene and UpgradeScene get the same
		// objects and only the scene name differs.
		Host.Scenes[scene] = Shop;
		Application.LoadLevel(scene);
		Host.Step();
	}

	static int SavedCoins() {
		// Restart drops the live objects, so the new manager below loads slot 0 from what was
		// saved, not from memory.
		Restart();
		return new GameObject().AddComponent<PlayerSettingsManagerBehaviour>().GetSlot(0)._coins;
	}

	[Fact]
	public void J15_ChartboostVideoLocksTheShopAndGrants25Coins() {
		bool lockedDuringVideo = false;
		Chartboost.didCompleteRewardedVideo += (location, reward) => lockedDuringVideo = !GameObject.Find("Buy0").GetComponent<BoxCollider>().enabled;
		Open("buyCreditsScene");
		Assert.True(GameObject.Find("VideoButton").activeSelf);

		Assert.True(GameObject.Find("VideoButton").GetComponent<UIButton>().Tap());

		Assert.Equal(1, Chartboost.VideosShown);
		Assert.True(lockedDuringVideo);
		Assert.True(GameObject.Find("Buy0").GetComponent<BoxCollider>().enabled);
		Assert.Contains("25", GameObject.Find("Thanks").GetComponent<SpriteText>().Text);
		Assert.Equal(25, SavedCoins());
	}

	[Fact]
	public void VideosPayOnceWhenWatchedAndOnlyInTheShop() {
		Open("buyCreditsScene");
		Host.RunFor(0.7f);
		Assert.True(GameObject.Find("VungleButton").GetComponent<UIButton>().Tap());
		// Equal watched and total lengths (15000 of 15000) report a fully watched first ad; the 25
		// coins asserted below come from this view alone.
		VungleAndroidManager.onVideoViewEvent(15000, 15000);
		// The next ad closes after 10000, and the coin total stays at 25 after it, so an ad that
		// is not watched to the end pays nothing.
		VungleAndroid.ClosedAfter = 10000;
		Host.RunFor(0.7f);
		Assert.True(GameObject.Find("VungleButton").GetComponent<UIButton>().Tap());
		Assert.Equal(2, VungleAndroid.AdsPlayed);
		Assert.Equal(25, SavedCoins());

		Open("UpgradeScene");
		Host.RunFor(0.7f);
		GameObject.Find("VideoButton").GetComponent<UIButton>().Tap();
		// In UpgradeScene the Vungle button is no longer found, even though Shop built it there
		// too.
		Assert.Null(GameObject.Find("VungleButton"));
		// The two Vungle plays remain the only videos: the Chartboost tap in UpgradeScene showed
		// none.
		Assert.Equal(2, Chartboost.VideosShown + VungleAndroid.AdsPlayed);
		Assert.Equal(25, SavedCoins());
	}
}
