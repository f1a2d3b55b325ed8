/*
 * Tests the Google Play Games sign-in toggle and the calls that depend on sign-in: showing
 * achievements and leaderboards, revealing achievements on the level map, and pushing level
 * results. OpenMainMenu builds the toggle, the level listener and the start-screen buttons, then
 * loads the scene for one frame. Every sign-in or sign-out passes through a confirmation alert
 * that the tests answer with AnswerAlert. Nothing is pushed or shown until the player is signed
 * in.
 */
using UnityEngine;
using Xunit;

public class J18GooglePlayGamesTests : GameTest {
	/// <summary>The main menu's Play Games part: the sign-in toggle, the event listener, achievements and leaderboards buttons.</summary>
	static void OpenMainMenu() {
		Host.Scenes["MainMenuScene"] = () => {
			var gpg = new GameObject("GPG").AddComponent<GPGButtonBehaviour>();
			// Taps on the toggle go to OnGpg on the same behaviour, which gets the toggle as
			// _gpgbutton so that it can set its state.
			gpg._gpgbutton = Button<UIStateToggleBtn>("GPGButton", gpg, "OnGpg");
			new GameObject("GPGLevel").AddComponent<GPGLevelBehaviour>();
			var start = new GameObject("Start").AddComponent<StartSceneBehaviour>();
			Button<UIButton>("Achievements", start, "ShowAchievements");
			Button<UIButton>("Leaderboards", start, "ShowLeaderboards");
		};
		Application.LoadLevel("MainMenuScene");
		Host.Step();
	}

	static ControlBase Find(string name) { return GameObject.Find(name).GetComponent<ControlBase>(); }

	[Fact]
	public void J18_SignInAfterThePromptRevealsAchievementsAndShowsThem() {
		OpenMainMenu();
		Assert.Equal(1, ((UIStateToggleBtn) Find("GPGButton")).StateNum);

		Find("GPGButton").Tap();
		Assert.Equal("Do you want to sign in to enable highscores and Trophies?", EtceteraAndroid.Alerts[^1][1]);
		EtceteraAndroidManager.AnswerAlert("Yes");
		// RunFor lets the sign-in finish before its state is read.
		Host.RunFor(0.3f);
		Assert.True(PlayGameServices.isSignedIn());
		Assert.Equal(0, ((UIStateToggleBtn) Find("GPGButton")).StateNum);
		Assert.Contains("google", AndroidDevice.Current.Permissions);

		Find("Achievements").Tap();
		Find("Leaderboards").Tap();
		Assert.Equal(new[] { "achievements", "leaderboards" }, PlayGameServices.Shown);
		// Loading levelmap runs GPGInit, which reveals the 27 achievements and unlocks none for a
		// fresh slot.
		Host.Scenes["levelmap"] = () => new GameObject("GPGInit").AddComponent<GPGInit>();
		Application.LoadLevel("levelmap");
		Host.Step();
		Assert.Equal(27, PlayGameServices.Revealed.Count);
		Assert.Empty(PlayGameServices.Unlocked);
	}

	[Fact]
	public void SignInIsAskedSignOutConfirmedAndResultsPushedOnlyWhenSignedIn() {
		OpenMainMenu();
		// Without network the toggle only shows a toast and asks nothing.
		Application.internetReachability = NetworkReachability.NotReachable;
		Find("GPGButton").Tap();
		Assert.Equal("Not connected", Assert.Single(EtceteraAndroid.Toasts));
		Assert.Empty(EtceteraAndroid.Alerts);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Leaderboards while signed out asks to sign in; "No" leaves the player signed out, and
		// nothing is shown.
		Find("Leaderboards").Tap();
		EtceteraAndroidManager.AnswerAlert("No");
		// While signed out, the pushed result records no increments.
		GPGLevelBehaviour.PushLevelSuccess(5, 1, 40, 3, 2, 1, 0, 300, 4);
		Assert.False(PlayGameServices.isSignedIn());
		Assert.Empty(PlayGameServices.Shown);
		Assert.Empty(PlayGameServices.Increments);

		Find("GPGButton").Tap();
		EtceteraAndroidManager.AnswerAlert("Yes");
		GPGLevelBehaviour.PushLevelSuccess(5, 1, 40, 3, 2, 1, 0, 300, 4);
		GPGLevelBehaviour.PushLeaderboardSuccess(50, 2, 400, 30, 6, 7, 1, 3000, 40);
		// Once signed in, the first level value (5) and the eighth (300) become increments, and
		// the eighth leaderboard value (3000) becomes a score.
		Assert.Equal(5, PlayGameServices.Increments["CgkItLbkpNQEEAIQAg"]);
		Assert.Equal(300, PlayGameServices.Increments["CgkItLbkpNQEEAIQIw"]);
		Assert.Equal(3000, PlayGameServices.Scores["CgkItLbkpNQEEAIQIQ"]);

		Find("GPGButton").Tap();
		// While signed in, a tap asks to sign out; answering "No" keeps the session.
		EtceteraAndroidManager.AnswerAlert("No");
		Assert.True(PlayGameServices.isSignedIn());
		Find("GPGButton").Tap();
		Assert.Equal("Do you really want to sign out?", EtceteraAndroid.Alerts[^1][1]);
		EtceteraAndroidManager.AnswerAlert("Yes");
		Assert.False(PlayGameServices.isSignedIn());
	}
}
