/*
 * Tests Facebook login, profile loading, share-for-credits and friend invites against the FB test
 * double. Open registers a builder as MainMenuScene and loads it for one frame. Each test then
 * drives the button handlers and checks the FB double, the static FBInitGlobal profile fields and
 * the saved slot that Slot returns. ShareOverlay is called again after Restart to see whether the
 * overlay reappears, which shows how its shown state is persisted.
 */
using System;
using UnityEngine;
using Xunit;

public class J17FacebookTests : GameTest {
	static void Open(Action scene) {
		Host.Scenes["MainMenuScene"] = scene;
		Application.LoadLevel("MainMenuScene");
		Host.Step();
	}

	static SpriteText Text(string name) { return new GameObject(name).AddComponent<SpriteText>(); }
	static PlayerSlotSettings Slot() { return UpgradeHelper.GetPlayerSlotSettings(); }

	[Fact]
	public void J17_FacebookButtonLogsInFetchesProfileAndLogsOutAfterAsking() {
		// The double's account has one friend and already grants publish permission, which the
		// profile fetch should report as _postActionGranted.
		FB.AccountName = "Ann";
		FB.Friends["200"] = "Bob";
		FB.Permissions.Add("publish_actions");
		UIStateToggleBtn button = null;
		Open(() => {
			var fb = new GameObject("FB").AddComponent<FBButtonBehaviour>();
			fb._gpgbutton = button = Button<UIStateToggleBtn>("FBButton", fb, "OnFB");
		});
		// The toggle's state 1 is the logged-out look and state 0 the logged-in look, as the
		// assertions after the tap show.
		Assert.Equal(1, button.StateNum);

		button.Tap();
		// RunFor lets the login and profile callbacks complete before the profile fields are read.
		Host.RunFor(0.3f);
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(0, button.StateNum);
		Assert.Equal("Ann", FBInitGlobal._username);
		Assert.Single(FBInitGlobal._friends);
		Assert.True(FBInitGlobal._postActionGranted);
		Assert.Contains("facebook", AndroidDevice.Current.Permissions);
		SpriteText play = null;
		Open(() => {
			// The name button puts the account name on its own line in front of the existing text,
			// so "Play" becomes the name plus "\nPlay".
			new GameObject("Play").AddComponent<AddFBNameButtonBehaviour>()._text = play = Text("PlayText");
			play.Text = "Play";
		});
		Assert.Equal("Ann\nPlay", play.Text);

		Open(() => {
			var fb = new GameObject("FB").AddComponent<FBButtonBehaviour>();
			fb._gpgbutton = button = Button<UIStateToggleBtn>("FBButton", fb, "OnFB");
		});
		button.Tap();
		// The last entry of Alerts is the most recent dialog, and index 1 holds its message.
		Assert.Equal("Do you really want to sign out?", EtceteraAndroid.Alerts[^1][1]);
		EtceteraAndroidManager.AnswerAlert("Yes");
		Host.RunFor(0.3f);
		Assert.False(FB.IsLoggedIn);
		Assert.Equal(1, button.StateNum);
		// a profile request that keeps failing is tried again a few times, not endlessly
		FB.API("/me?fields=id,first_name", Facebook.HttpMethod.GET, FBInitGlobal.APICallback);
		Assert.Equal("Ann", FBInitGlobal._username);
	}

	static GameObject ShareOverlay() {
		// Each call builds a fresh overlay, so the overlay's visibility on load depends only on
		// saved state.
		GameObject overlay = null;
		Open(() => {
			new GameObject("PlayerSettings").AddComponent<PlayerSettingsManagerBehaviour>();
			overlay = new GameObject("ShareOverlay");
			var share = overlay.AddComponent<FacebookShareForCreditsBehaviour>();
			share._coinsText = Text("Coins");
			Button<UIButton>("Share", share, "OnShareToFacebook").transform.SetParent(overlay.transform);
			Button<UIButton>("NextTime", share, "OnShowNextTime").transform.SetParent(overlay.transform);
		});
		return overlay;
	}

	static void Tap(string button) { Assert.True(GameObject.Find(button).GetComponent<UIButton>().Tap()); }

	[Fact]
	public void ShareForCreditsGives100CoinsOnceAndIsNotShownAgain() {
		Assert.True(ShareOverlay().activeSelf);
		// The first visit shows the overlay and the second does not, so the first display is
		// remembered.
		Assert.False(ShareOverlay().activeSelf);
		Restart();
		ShareOverlay();
		Tap("NextTime");
		// GameObject.Find skips inactive objects, so after "next time" the overlay is either
		// destroyed or deactivated.
		Assert.Null(GameObject.Find("ShareOverlay"));
		Restart();

		GameObject overlay = ShareOverlay();
		Assert.True(overlay.activeSelf);
		FB.AcceptDialogs = false; // logged out: the share asks for the login first, and the person cancels it
		Tap("Share");
		Assert.True(overlay.activeSelf);
		// Logged in but with the share dialog refused, no credit is given and the overlay stays
		// visible.
		FB.IsLoggedIn = true;
		Tap("Share");
		Assert.True(overlay.activeSelf);
		FB.AcceptDialogs = true;
		Tap("Share");
		Assert.False(overlay.activeSelf);
		Assert.Equal("100", GameObject.Find("Coins").GetComponent<SpriteText>().Text);
		// Entry 4 of a feed post holds the level text, here slot 0's level 0.
		Assert.Equal("Level 0", Assert.Single(FB.Feeds)[4]);
		Restart();
		// After a successful share the overlay is never shown again, and the 100 coins are saved.
		Assert.False(ShareOverlay().activeSelf);
		Assert.Equal(100, Slot()._coins);
	}

	[Fact]
	public void InvitesGive5GasPerNewFriendAndTheLevelShareGivesNone() {
		Open(() => {
			var manager = new GameObject("PlayerSettings").AddComponent<PlayerSettingsManagerBehaviour>();
			var thanks = Text("Thanks").gameObject.AddComponent<AlertTextBehaviour>();
			var share = new GameObject("Share").AddComponent<ShareViaShareDialogue>();
			share._alertTextTimeReward = thanks;
			share._playerSettingsManager = manager;
			Button<UIButton>("Invite", share, "FriendInviteCreds");
		});
		// Two new friends at 5 gas each give the 10 gas asserted below.
		FB.InviteAnswer.AddRange(new[] { "f1", "f2" });
		Tap("Invite");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(10, Slot()._gas);
		Assert.EndsWith(" 10", GameObject.Find("Thanks").GetComponent<SpriteText>().Text);
		// The second invite returns f3 as the only friend not yet counted, so it adds 5; the
		// refused third invite adds nothing, which leaves 15.
		FB.InviteAnswer.Add("f3");
		Tap("Invite");
		FB.AcceptDialogs = false;
		Tap("Invite");
		FB.AcceptDialogs = true;
		Slot()._level = 4;
		// The level share posts a feed with "Level 4" but adds no gas: the reload below still
		// finds 15.
		UnityEngine.Object.FindObjectOfType<ShareViaShareDialogue>().OnGetValuesAndSharePlusLevel();
		Assert.Equal("Level 4", Assert.Single(FB.Feeds)[4]);
		Restart();
		new GameObject().AddComponent<PlayerSettingsManagerBehaviour>();
		Assert.Equal(15, Slot()._gas);
	}
}
