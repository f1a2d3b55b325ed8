/*
 * Tests the in-level screenshot button. The first confirmed tap only logs in to Facebook and
 * resumes the game without uploading; the second uploads one photo and shows the screenshot alert.
 * The test also checks that the answered dialogs leave the pause state alone afterwards.
 */
using UnityEngine;
using Xunit;

public class J17ScreenshotTests : LevelTest {
	[Fact]
	public void J17_AScreenshotOfTheLevelIsUploadedAfterLogin() {
		StartLevel(1);
		GameObject.Find("ScreenshotButton").GetComponent<UIButton>().Tap();
		Assert.True(LevelLoader.Instance().IsPaused());
		// The tap pauses the level and asks a question; answering it resumes the game, but this
		// first answer only logs in.
		EtceteraAndroidManager.AnswerAlert(Language.Get("Yes"));
		Assert.True(FB.IsLoggedIn);
		Assert.Empty(FB.Photos);
		Assert.False(LevelLoader.Instance().IsPaused());

		GameObject.Find("ScreenshotButton").GetComponent<UIButton>().Tap();
		EtceteraAndroidManager.AnswerAlert(Language.Get("Yes"));
		// The capture and the upload need two frames before the photo appears.
		Host.Steps(2);
		Assert.Single(FB.Photos);
		Assert.False(LevelLoader.Instance().IsPaused());
		Assert.True(Settings._alertTextScreenshot._shown);
		// the answered dialogs leave no handler behind: a later dialog's cancel does not resume the game
		LevelLoader.Instance().pauseGame(true);
		EtceteraAndroidManager.CancelAlert();
		Assert.True(LevelLoader.Instance().IsPaused());
	}
}
