/*
 * Buys coin and crystal packs in the shop and checks where each purchase lands. Shop builds the
 * buy manager, a hidden thanks text and one toggle button per product id. OpenShop loads the shop
 * for slot 1, with an optional fromScene. Each test decides through GoogleIAB.PaidAnswer whether a
 * purchase is answered as paid, and a PaymentsLogServer on payments.example records each logged
 * payment.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class J14BuyCoinsAndCrystalsTests : GameTest {
	readonly PaymentsLogServer _payments = new PaymentsLogServer("YOUR_SECRET_KEY");

	public J14BuyCoinsAndCrystalsTests() {
		WWW.Servers["payments.example"] = _payments.Handle;
	}

	/// <summary>The shop as buyCreditsScene (or the in-level buy menu) holds it: one toggle button per pack.</summary>
	static void Shop(bool inLevel) {
		new GameObject("PlayerSettings").AddComponent<PlayerSettingsManagerBehaviour>();
		new GameObject("MenuManager").AddComponent<MenuManagerBehaviour>()._useOnBackEvents = false;
		var thanks = new GameObject("Thanks");
		thanks.AddComponent<SpriteText>();
		thanks.AddComponent<AlertTextBehaviour>();
		thanks.SetActive(false);
		var buy = new GameObject("BuyManager").AddComponent<BuyManagerBehaviour>();
		buy._alertTextThanks = thanks.GetComponent<AlertTextBehaviour>();
		buy._levelChangeParameters = new List<LevelChangeParameters>();
		// In a level, the back button publishes CloseBuyMenu and stays in the scene instead of
		// loading another one.
		buy._onBackSendCloseEvent = inLevel;
		foreach (int id in new[] { 0, 1, 2, 100, 101, 102 }) {
			var go = new GameObject("Buy" + id);
			var button = go.AddComponent<UIStateToggleBtn>();
			button.scriptWithMethodToInvoke = go.AddComponent<BuyButtonBehaviour>();
			button.methodToInvoke = "OnPressed";
			go.GetComponent<BuyButtonBehaviour>()._productId = id;
		}
	}

	static UIStateToggleBtn Button(int productId) { return GameObject.Find("Buy" + productId).GetComponent<UIStateToggleBtn>(); }
	static PlayerSlotSettings Slot(int nr) { return Object.FindObjectOfType<PlayerSettingsManagerBehaviour>().GetSlot(nr); }

	static void OpenShop(string fromScene) {
		Host.Scenes["buyCreditsScene"] = () => Shop(false);
		Host.Scenes["UpgradeScene"] = Host.Scenes["levelmap"] = () => { };
		SceneChangeParameters._parameters["playerSlot"] = "1";
		// With no fromScene set, back leads to UpgradeScene.
		if (fromScene != null) SceneChangeParameters._parameters["fromScene"] = fromScene;
		Application.LoadLevel("buyCreditsScene");
		Host.Step();
	}

	[Fact]
	public void J14_PaidPackIsLoggedConsumedAddedToTheSlotAndBackReturns() {
		OpenShop("levelmap");
		Assert.Null(EtceteraAndroid.ProgressDialog);
		GoogleIAB.PaidAnswer = sku => true;

		Assert.True(Button(1).Tap());

		// Product 1 is the coins25000 pack: the coins reach slot 1 and the global statistics, the
		// sale is logged and consumed, and the button returns to state 0.
		Assert.Equal(25000, Slot(1)._coins);
		Assert.Equal(1, Slot(1)._purchases);
		Assert.Equal("coins25000", Assert.Single(_payments.Payments)["productId"]);
		Assert.Equal("coins25000", Assert.Single(GoogleIAB.Consumed).productId);
		Assert.Equal(0, Button(1).StateNum);
		Assert.Equal(25000, GlobalStatistics.Instance().GetStatisticsElement().totalCoins);
		Assert.Contains("25000", GameObject.Find("Thanks").GetComponent<SpriteText>().Text);

		Input.KeyDown(KeyCode.Escape);
		// Back waits 2.5 seconds before the scene changes; the Restart afterwards shows that the
		// coins and the PURCHASE_DONE flag were saved.
		Host.RunFor(2.5f);
		Assert.Equal("levelmap", Application.loadedLevelName);
		Restart();
		Assert.Equal(25000, new GameObject().AddComponent<PlayerSettingsManagerBehaviour>().GetSlot(1)._coins);
		Assert.Equal(1, PlayerPrefs.GetInt("PURCHASE_DONE"));
	}

	[Fact]
	public void UnpaidOrOfflinePurchasesGrantNothing() {
		OpenShop(null);
		// Without a PaidAnswer set in this test, the tap grants nothing and logs nothing.
		Button(0).Tap();
		Assert.Equal(0, Slot(1)._coins);
		Assert.Empty(_payments.Payments);
		Assert.False(PlayerPrefs.HasKey("PURCHASE_DONE"));

		Restart();
		// Offline, the shop only alerts and never binds billing, so even a paid answer adds no
		// gas.
		Application.internetReachability = NetworkReachability.NotReachable;
		OpenShop(null);
		Assert.Equal("Not connected", Assert.Single(EtceteraAndroid.Alerts)[0]);
		Assert.False(GoogleIAB.Bound);
		GoogleIAB.PaidAnswer = sku => true;
		Button(100).Tap();
		Assert.Equal(0, Slot(1)._gas);
	}

	[Fact]
	public void EachPaidPurchaseGrantsItsPackOnceAcrossVisits() {
		OpenShop("UpgradeScene");
		GoogleIAB.PaidAnswer = sku => true;
		Button(0).Tap();
		Object.FindObjectOfType<BuyManagerBehaviour>().OnBack();
		Host.RunFor(2.5f);
		Assert.Equal("UpgradeScene", Application.loadedLevelName);

		OpenShop("UpgradeScene");
		Button(101).Tap();
		Assert.Equal(900, GlobalStatistics.Instance().GetStatisticsElement().totalCrystals);
		Restart();
		OpenShop("UpgradeScene");

		// Products 0 and 101 together give 7000 coins and 900 gas. After a Restart and another
		// visit they are not granted again, and nothing stays owned.
		Assert.Equal(7000, Slot(1)._coins);
		Assert.Equal(900, Slot(1)._gas);
		Assert.Equal(2, Slot(1)._purchases);
		Assert.Equal(2, _payments.Payments.Count);
		Assert.Empty(GoogleIAB.Owned);
	}

	[Fact]
	public void BackWithoutOriginGoesToUpgradesAndInLevelClosesTheMenu() {
		OpenShop(null);
		Object.FindObjectOfType<BuyManagerBehaviour>().OnBack();
		Host.RunFor(2.5f);
		Assert.Equal("UpgradeScene", Application.loadedLevelName);

		int closed = 0;
		System.Action<int> onClose = x => closed++;
		EventAggregator.GetEvent<CloseBuyMenu>().Subscribe(onClose);
		Host.Build(() => Shop(true));
		Input.KeyDown(KeyCode.Escape);
		Host.RunFor(2.5f);
		// Unsubscribed so the counter does not pick up later publishes.
		EventAggregator.GetEvent<CloseBuyMenu>().Unsubscribe(onClose);
		Assert.Equal(1, closed);
		Assert.Equal("UpgradeScene", Application.loadedLevelName);
	}
}
