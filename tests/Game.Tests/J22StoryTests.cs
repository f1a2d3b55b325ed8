/*
 * Tests the story scene. LoadStoryScene builds its manager, the frame canvas and the GUI buttons,
 * registers empty target scenes and loads it. Which movie plays and where the buttons lead depend
 * on the SceneChangeParameters keys set before loading: without keys the intro plays and Continue
 * starts the level, and from the map both buttons return there and clear the keys. The tests drive
 * the canvas through the events its animation would send.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static J10SaveSlotsTests;

public class J22StoryTests : GameTest {
	internal class StoryScene {
		public StorySceneManager Manager;
		public StoryCanvasManager Canvas;
		public GameObject Gui;
		public UIButton Continue, Back;
	}

	/// <summary>Registers the story scene and the scenes it leads to, and loads it.</summary>
	static StoryScene LoadStoryScene() {
		StoryScene s = null;
		Host.Scenes["StoryScene"] = () => {
			s = new StoryScene();
			var root = new GameObject("Story");
			s.Manager = root.AddComponent<StorySceneManager>();
			// Continue loads testscene when the scene was not opened from the map.
			s.Manager._sceneToLoad = "testscene";
			s.Gui = s.Manager._guiGroup = Child(root.transform, "Gui");
			s.Gui.SetActive(false);
			s.Continue = Button<UIButton>(s.Gui.transform, "Continue", s.Manager, "OnContinue");
			s.Back = Button<UIButton>(s.Gui.transform, "Back", s.Manager, "OnBack");
			var frames = Child<PackedSprite>(root.transform, "Canvas");
			frames.animations = new[] { new SpriteAnimation("story", 10, 0) };
			s.Canvas = frames.gameObject.AddComponent<StoryCanvasManager>();
			s.Canvas._storyTextSprite = Child<SpriteText>(root.transform, "Text");
			s.Canvas._buttonSkipText = Child<SpriteText>(s.Gui.transform, "SkipText");
		};
		// Empty builders let the buttons load these scenes and leave nothing behind.
		foreach (string scene in new[] { "testscene", "levelmap", "MainMenuScene" }) Host.Scenes[scene] = () => { };
		Host.LoadScene("StoryScene");
		Host.Step();
		return s;
	}

	[Fact]
	public void J22_IntroPlaysFramesAdvanceAndContinueStartsTheLevel() {
		EtceteraAndroid.Movies.Clear();
		StoryScene s = LoadStoryScene();
		Assert.Equal(new[] { "01_Intro.mp4" }, EtceteraAndroid.Movies);
		Assert.True(s.Gui.activeSelf);
		Assert.Equal("Skip", s.Canvas._buttonSkipText.Text);

		// the story animation's events
		s.Canvas.SendMessage("playInitAnim");
		s.Canvas.SendMessage("showText", 3);
		Assert.Equal("Nun bin ich Teil des Rettungsteams.", s.Canvas._storyTextSprite.Text);
		s.Canvas.SendMessage("showNextFrame");
		s.Canvas.SendMessage("showNextFrame");
		// Two showNextFrame calls move the frame position from 0 to 2.
		Assert.Equal(2, s.Canvas.GetComponent<PackedSprite>().GetCurAnim().GetCurPosition());
		// A second showText with index 10 leaves the text of index 3 unchanged.
		s.Canvas.SendMessage("showText", 10);
		Assert.Equal("Nun bin ich Teil des Rettungsteams.", s.Canvas._storyTextSprite.Text);

		Assert.True(s.Continue.Tap());
		Assert.Equal("testscene", Application.loadedLevelName);
		// Index 1 of the progress dialog holds its message.
		Assert.Equal("Loading...", EtceteraAndroid.ProgressDialog[1]);
	}

	[Fact]
	public void FromTheMapTheOutroPlaysAndBothButtonsReturnThere() {
		EtceteraAndroid.Movies.Clear();
		SceneChangeParameters._parameters["fromStoryScene"] = true;
		SceneChangeParameters._parameters["fromStorySceneOutro"] = false;
		LoadStoryScene().Back.Tap();
		Assert.Equal("levelmap", Application.loadedLevelName);
		// Returning to the map removes every key.
		Assert.Empty(SceneChangeParameters._parameters);

		SceneChangeParameters._parameters["fromStoryScene"] = true;
		SceneChangeParameters._parameters["fromStorySceneIntro"] = true;
		LoadStoryScene().Continue.Tap();
		Assert.Equal("levelmap", Application.loadedLevelName);
		Assert.Empty(SceneChangeParameters._parameters);
		// The load with the outro key played the outro movie and the load with the intro key
		// played the intro, in that order.
		Assert.Equal(new[] { "02_Outro.mp4", "01_Intro.mp4" }, EtceteraAndroid.Movies);

		// With the keys already cleared, Back goes to the main menu instead of the map.
		LoadStoryScene().Back.Tap();
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
	}
}
