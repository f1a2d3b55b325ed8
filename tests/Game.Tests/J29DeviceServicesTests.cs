/*
 * Starts a scene of device services and checks their first-frame effects. These are fixed
 * landscape orientation at load, then after one step the permission request, the push service's
 * log line and refreshed last-played time, a review prompt, an analytics session, no screen sleep
 * and a 25 fps target. The second half checks that a scene change through the menu manager shows a
 * loading dialog until the next scene's HideLoadingIndicatorOnStart closes it. It also checks that
 * the change carries its parameters plus the scene it came from.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class J29DeviceServicesTests : GameTest {
	[Fact]
	public void J29_DeviceServicesStartAndTheLoadingIndicatorLastsUntilTheNextScene() {
		AndroidDevice.Current.LastPlayed = DateTime.UtcNow.AddHours(-2);
		Host.Scenes["StartScene"] = () => {
			var services = new GameObject("Services");
			services.AddComponent<SetupAndroidBehaviour>();
			services.AddComponent<PushNotificationService>();
			services.AddComponent<AskForReview>();
			services.AddComponent<FlurryInit>();
			services.AddComponent<NeverSleepManager>();
		};
		Application.LoadLevel("StartScene");
		// Orientation is checked before any step, so it must already be set while the scene loads
		// rather than in a later update.
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		Assert.False(Screen.autorotateToPortrait || Screen.autorotateToPortraitUpsideDown);
		Host.Step();
		Assert.Contains("init", AndroidDevice.Current.Permissions);
		Assert.Contains(Host.Log, line => line.StartsWith("pushtest gethourssincelast:720"));
		Assert.InRange(DateTime.UtcNow - AndroidDevice.Current.LastPlayed.Value, TimeSpan.Zero, TimeSpan.FromMinutes(1));
		Assert.Equal(1, AndroidDevice.Current.NotificationsCancelled);
		Assert.Equal("Please review", Assert.Single(EtceteraAndroid.ReviewPrompts)[0]);
		Assert.Single(FlurryAndroid.Sessions);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal(25, Application.targetFrameRate);

		string indicatorWhileLoading = null;
		Host.Scenes["MainMenuScene"] = () => {
			new GameObject("MenuManager").AddComponent<MenuManagerBehaviour>();
			var play = new GameObject("Play").AddComponent<StartSceneBehaviour>();
			play._scene = "levelmap";
			play._parameters = new List<LevelChangeParameters> { new LevelChangeParameters("playerSlot", "2") };
		};
		Host.Scenes["levelmap"] = () => {
			indicatorWhileLoading = EtceteraAndroid.ProgressDialog?[1];
			new GameObject("HideIndicator").AddComponent<HideLoadingIndicatorOnStart>();
		};
		Application.LoadLevel("MainMenuScene");
		Host.Step();
		UnityEngine.Object.FindObjectOfType<StartSceneBehaviour>().OnPressed();
		// A second scene request right after the first. The asserts below show only levelmap gets
		// loaded, somewhere between 1.9 and 2.1 seconds later.
		UnityEngine.Object.FindObjectOfType<MenuManagerBehaviour>().StartScene("UpgradeScene", new List<LevelChangeParameters>());
		Host.RunFor(1.9f);
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		Host.RunFor(0.2f);
		Assert.Equal("levelmap", Application.loadedLevelName);
		Assert.Equal("Loading...", indicatorWhileLoading);
		Assert.Null(EtceteraAndroid.ProgressDialog);
		Assert.Equal("2", SceneChangeParameters._parameters["playerSlot"]);
		Assert.Equal("MainMenuScene", SceneChangeParameters._parameters["fromScene"]);
	}
}
