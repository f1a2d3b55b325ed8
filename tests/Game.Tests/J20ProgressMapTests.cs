/*
 * Tests the progress map. LoadLevelMap saves slot 0 at a level, builds the map with two spline
 * paths, a marker, a camera and buttons, and loads it. The tests then check where the marker and
 * camera sit, camera dragging, and where each button leads. Scenes that the buttons open are
 * registered as empty builders, so a test can check loadedLevelName and the SceneChangeParameters
 * left behind. LoadLevelMapAgain removes the story keys before reloading so that the map opens as
 * a plain visit.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static J10SaveSlotsTests;

public class J20ProgressMapTests : GameTest {
	/// <summary>The progress map as the scene holds it.</summary>
	internal class LevelMap {
		public ShowProgressBehaviour Progress;
		public Camera Camera;
		public SplineMesh[] Paths;
		public UIButton Share, Intro, Outro, Continue, Back;
	}

	/// <summary>Saves slot 0 at the level, registers the map and the scenes it leads to, and loads the map.</summary>
	internal static LevelMap LoadLevelMap(int level) {
		// The seed manager saves the level before the map is built, so the map's own manager reads
		// it from the saved slot.
		var seed = new GameObject("Seed").AddComponent<PlayerSettingsManagerBehaviour>();
		seed.GetSlot(0)._level = level;
		seed.SaveSlot(0);
		LevelMap m = null;
		Host.Scenes["levelmap"] = () => m = BuildLevelMap();
		// Empty builders let the buttons load these scenes without building anything.
		foreach (string scene in new[] { "StoryScene", "UpgradeScene", "MainMenuScene" }) Host.Scenes[scene] = () => { };
		Host.LoadScene("levelmap");
		Host.Step();
		return m;
	}

	static LevelMap BuildLevelMap() {
		var m = new LevelMap();
		var root = new GameObject("LevelMap");
		root.AddComponent<PlayerSettingsManagerBehaviour>();
		var cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.transform.position = new Vector3(0, 0, -10);
		m.Camera = cam.AddComponent<Camera>();
		cam.AddComponent<DragCameraBehaviour>().rayCamera = new GameObject("GUICamera").AddComponent<Camera>();
		var p = m.Progress = root.AddComponent<ShowProgressBehaviour>();
		// Each path has three nodes at x 0, 10 and 20, starting at y -30 for path 0 and y 0 for
		// path 1 and rising 2 per node; path 0 runs (0,-30), (10,-28), (20,-26).
		m.Paths = p._spritePaths = new SplineMesh[2];
		for (int i = 0; i < 2; i++) {
			var spline = Child<Spline>(root.transform, "Path" + i);
			for (int n = 0; n < 3; n++) spline.AddSplineNode().transform.position = new Vector3(10 * n, -30 + 30 * i + 2 * n, 0);
			p._spritePaths[i] = spline.gameObject.AddComponent<SplineMesh>();
			p._spritePaths[i].spline = spline;
		}
		p._marker = Child(root.transform, "Marker");
		p._shareDialog = Child<ShareViaShareDialogue>(root.transform, "ShareDialog");
		m.Outro = Button<UIButton>(root.transform, "Outro", p, "OnReplayVidOutroButtonPressed");
		p._outroButton = m.Outro.gameObject;
		// The outro button starts hidden; the map shows it only after the whole game.
		p._outroButton.SetActive(false);
		m.Share = Button<UIButton>(root.transform, "Share", p, "OnShareButtonPressed");
		m.Intro = Button<UIButton>(root.transform, "Intro", p, "OnReplayVidButtonPressed");
		m.Continue = Button<UIButton>(root.transform, "Continue", p, "OnContinueButtonPressed");
		m.Back = Button<UIButton>(root.transform, "Back", p, "OnBackButtonPressed");
		return m;
	}

	[Fact]
	public void J20_MapShowsProgressAndDrags() {
		FB.Reset();
		LevelMap m = LoadLevelMap(3);
		Assert.True(m.Paths[0].gameObject.activeSelf);
		Assert.False(m.Paths[1].gameObject.activeSelf);
		// Level 3 fills path 0 up to 0.3 and leaves path 1 inactive.
		Assert.Equal(0.3f, m.Paths[0].segmentEnd, 4);
		Vector3 at = m.Paths[0].spline.GetPositionOnSpline(0.3f);
		// The marker sits at the path point, one unit nearer the camera on z.
		Assert.Equal(at - new Vector3(0, 0, 1), GameObject.Find("Marker").transform.position);
		// The camera follows the marker on x only; y is held at -25 and z at the camera's -10.
		Assert.Equal(new Vector3(at.x, -25, -10), m.Camera.transform.position);
		Assert.False(m.Outro.gameObject.activeSelf);

		// a drag by 0.5 screen right and up moves the camera left and down, stopped at the bottom border
		Input.MouseDown(new Vector3(400, 240, 0));
		Host.Step();
		Input.mousePosition = new Vector3(800, 480, 0);
		Host.Step();
		// Moving the mouse 400 px right moves the camera 5*800/480, about 8.33 units, to the left.
		Assert.Equal(new Vector3(at.x - 5f * 800 / 480, -25, -10), m.Camera.transform.position);
		Input.MouseUp(Input.mousePosition);
		Host.Step();
		// A press without any movement leaves the camera where it is.
		Input.MouseDown(new Vector3(0, 0, 0));
		Host.Steps(2);
		Assert.Equal(new Vector3(at.x - 5f * 800 / 480, -25, -10), m.Camera.transform.position);
		Input.MouseUp(Input.mousePosition);

		m.Share.Tap();
		Assert.Equal("Level 3", FB.Feeds.Single()[4]);
		m.Intro.Tap();
		Assert.Equal("StoryScene", Application.loadedLevelName);
		// The intro button marks its visit with fromStorySceneIntro, which the story scene reads.
		Assert.True(SceneChangeParameters._parameters.ContainsKey("fromStorySceneIntro"));
		m = LoadLevelMapAgain();
		m.Continue.Tap();
		Assert.Equal("UpgradeScene", Application.loadedLevelName);
		LoadLevelMapAgain();
		Input.KeyDown(KeyCode.Escape);
		Host.Step();
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
	}

	static LevelMap LoadLevelMapAgain() {
		// Both keys go, so the reload is not treated as a return from the story.
		SceneChangeParameters._parameters.Remove("fromStoryScene");
		SceneChangeParameters._parameters.Remove("fromStorySceneIntro");
		return LoadLevelMap(3);
	}

	[Fact]
	public void OutroButtonAfterTheWholeGame() {
		int levels = GoogleLevelManager.GetLevelSettings()._levelSettings.Count;
		// The outro button appears only once the saved level equals the level count, not one
		// before.
		Assert.False(LoadLevelMap(levels - 1).Outro.gameObject.activeSelf);
		LevelMap m = LoadLevelMap(levels);
		Assert.True(m.Outro.gameObject.activeSelf);
		m.Outro.Tap();
		Assert.Equal("StoryScene", Application.loadedLevelName);
		Assert.True(SceneChangeParameters._parameters.ContainsKey("fromStorySceneOutro"));
	}
}
