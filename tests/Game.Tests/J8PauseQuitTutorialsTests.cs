/*
 * Covers the back key, tutorials and pause accounting. Escape opens a quit alert and pauses; "no"
 * resumes unless a tutorial is up. A tutorial appears near its earliest time and pauses until its
 * button is tapped. Every pause adds to the paused time. Quitting from the alert loads the upgrade
 * scene and keeps global statistics.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J8PauseQuitTutorialsTests : LevelTest {
	[Fact]
	public void J8_BackAsksBeforeQuittingAndTutorialsPauseTheLevel() {
		StartLevel(1);
		Input.KeyDown(KeyCode.Escape);
		Host.Step();
		Input.KeyUp(KeyCode.Escape);
		Assert.Equal("Quit Level", EtceteraAndroid.Alerts.Last()[0]);
		Assert.True(LevelLoader.Instance().IsPaused());
		EtceteraAndroidManager.AnswerAlert("no");
		Assert.False(LevelLoader.Instance().IsPaused());

		// The earliest tutorial time; the first tutorial must appear within 0.5 s of it.
		float first = LevelLoader.Instance().GetTutorials().Min(t => t._time);
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<TutorialBehaviour>() != null, 5000));
		Host.Step();
		Assert.InRange(Time.time, first, first + 0.5f);
		Assert.Equal(Language.Get("tutorial0"), Object.FindObjectOfType<TutorialBehaviour>().GetComponentInChildren<SpriteText>().Text);
		Assert.True(LevelLoader.Instance().IsPaused());
		Input.KeyDown(KeyCode.Escape);
		Host.Step();
		EtceteraAndroidManager.AnswerAlert("no");
		// Declining the quit does not end a tutorial's pause.
		Assert.True(LevelLoader.Instance().IsPaused());
		Object.FindObjectOfType<TutorialBehaviour>().GetComponentInChildren<UIButton>().Tap();
		Assert.False(LevelLoader.Instance().IsPaused());

		// every pause adds to the paused time
		float paused = LevelLoader.Instance().getPausedTime();
		foreach (float seconds in new[] { 1f, 2f }) {
			LevelLoader.Instance().pauseGame(true);
			Host.RunFor(seconds);
			LevelLoader.Instance().pauseGame(false);
		}
		// Compared to one decimal, so frame steps within a tenth pass.
		Assert.Equal(paused + 3f, LevelLoader.Instance().getPausedTime(), 1);

		GlobalStatistics.Instance().incEnemyKilled();
		Language.Current = "de"; // the dialog's buttons carry the player's language
		Input.KeyDown(KeyCode.Escape);
		Host.Step();
		// The answer is the alert's entry at index 2, whatever text it carries in German.
		EtceteraAndroidManager.AnswerAlert(EtceteraAndroid.Alerts.Last()[2]);
		Host.Step();
		Assert.Equal("UpgradeScene", Application.loadedLevelName);
		Restart();
		// The kill added before quitting is still counted after a restart.
		Assert.Equal(1, GlobalStatistics.Instance().getEnemyKilled());
	}

	[Fact]
	public void ReplaysShowNoTutorials() {
		// A level past the count of level settings is a replay.
		StartLevel(GoogleLevelManager.GetLevelSettings()._levelSettings.Count + 1);
		Host.RunFor(LevelLoader.Instance().GetTutorials()[0]._time + 1f);
		Assert.Null(Object.FindObjectOfType<TutorialBehaviour>());
	}
}
