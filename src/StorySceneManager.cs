/*
 * Plays the intro or outro movie for the story scene and then leaves the scene. It goes to the
 * level map when the scene was entered with the fromStoryScene flag, and otherwise to the main
 * menu or a configured scene.
 */
using UnityEngine;

public class StorySceneManager : MonoBehaviour {

	public UnityEngine.GameObject _guiGroup;
	public string _sceneToLoad;
	
	void Awake() {
		
	}

	// Use this for initialization
	void Start () {
		// The outro plays only when both flags are set; any other combination plays the intro.
		if (SceneChangeParameters._parameters.ContainsKey("fromStoryScene")
			&& SceneChangeParameters._parameters.ContainsKey("fromStorySceneOutro")) {
			EtceteraAndroid.playMovie("02_Outro.mp4", 0, true, EtceteraAndroid.ScalingMode.AspectFit, false);
			_guiGroup.SetActive(true);
		} else {			
			EtceteraAndroid.playMovie("01_Intro.mp4", 0, true, EtceteraAndroid.ScalingMode.AspectFit, false);
			_guiGroup.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnContinue() {
		loadLevel();
	}
	
	public void OnBack() {
		LoadingIndicatorHelper.ShowIndicator("", "Loading...");	
		if (SceneChangeParameters._parameters.ContainsKey("fromStoryScene")) {
			RemoveParameter();
			Application.LoadLevel("levelmap");
		} else {
			Application.LoadLevel("MainMenuScene");
		}
	}
	
	/// <summary>
	/// Clears the story flags so later scene changes are not treated as entries from the story
	/// scene.
	/// </summary>
	public void RemoveParameter() {
		SceneChangeParameters._parameters.Remove("fromStoryScene");
		SceneChangeParameters._parameters.Remove("fromStorySceneIntro");
		SceneChangeParameters._parameters.Remove("fromStorySceneOutro");
	}
	
	/// <summary>
	/// Works like OnBack, except that without the flag it loads _sceneToLoad instead of the main
	/// menu.
	/// </summary>
	public void loadLevel() {
		LoadingIndicatorHelper.ShowIndicator("", "Loading...");	
		if (SceneChangeParameters._parameters.ContainsKey("fromStoryScene")) {
			RemoveParameter();
			Application.LoadLevel("levelmap");
		} else {
			Application.LoadLevel(_sceneToLoad);
		}
	}
	
	public void OnIntroFinished() {
	}
}
