/*
 * Shows the player's progress on the level map. Start reads the saved level, wraps it to the
 * number of configured levels and reveals the outro button once the player has gone past them all.
 * It then activates one spline path per block of ten levels up to the current one, trims the
 * current path to the level within its block, places the marker there, and centres the camera
 * within the drag bounds. Each button removes the ad banner before acting.
 */
using UnityEngine;

public class ShowProgressBehaviour : MonoBehaviour {

    public SplineMesh[] _spritePaths;
    public SplineMesh[] _spritePathsFull;

    PlayerSlotSettings _settings;

    public GameObject _marker;

    public GameObject _outroButton;

    public ShareViaShareDialogue _shareDialog;

	// Use this for initialization
	void Start ()
    {
        _settings = UpgradeHelper.GetPlayerSlotSettings();
        int gameProgress = _settings._level;

        LevelsSettings levelSettings = GoogleLevelManager.GetLevelSettings();
        int maxLevelIndex = levelSettings._levelSettings.Count - 1;
        // Example: with 30 configured levels and _level 65, numberOfLevelsDone is 2 and
        // gameProgress becomes 5.
        int numberOfLevelsDone = gameProgress / (maxLevelIndex + 1);
        if (numberOfLevelsDone > 0)
        {
            gameProgress %= (maxLevelIndex + 1);
            _outroButton.SetActive(true);
        }

        // Example: gameProgress 25 gives spriteIndex 2 and markerIndex 5, so paths 0 to 2 are
        // shown and path 2 is drawn up to parameter 0.5.
        int spriteIndex = gameProgress / 10;
        int markerIndex = gameProgress % 10;

        for (int i = 0; i < _spritePaths.Length; i++)
        {
            if (i <= spriteIndex)
                _spritePaths[i].gameObject.SetActive(true);
            else
                _spritePaths[i].gameObject.SetActive(false);
        }

        // spriteIndex indexes _spritePaths directly, so the array needs one path for every ten
        // levels of progress.
        _spritePaths[spriteIndex].splitMode = SplineMesh.SplitMode.BySplineParameter;
        _spritePaths[spriteIndex].segmentStart = 0;
        _spritePaths[spriteIndex].segmentEnd = (float)markerIndex/10f;
        Vector3 pos = _spritePaths[spriteIndex].spline.GetPositionOnSpline((float)markerIndex/10f);
        // The marker sits at the path position, shifted one unit along negative z.
        _marker.transform.position = pos - new Vector3(0, 0, 1);

        Vector3 campos = Camera.main.transform.position;
        campos.x = pos.x;
        campos.y = pos.y;
        // The camera keeps its z and clamps x and y to the same bounds used for dragging.
        Camera.main.transform.position = DragCameraBehaviour.RestrictBorders(campos);

        if (PlayerPrefs.GetInt("PURCHASE_DONE",0) == 0)
        {
        }

	}

	// Update is called once per frame
	public void Update () {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackButtonPressed();
        }
	}

    public void OnBackButtonPressed()
    {
        AdMobAndroid.destroyBanner();
        Application.LoadLevel("MainMenuScene");
    }

    public void OnContinueButtonPressed()
    {
        AdMobAndroid.destroyBanner();
        Application.LoadLevel("UpgradeScene");
    }

    public void OnShareButtonPressed()
    {
        AdMobAndroid.destroyBanner();
        _shareDialog.OnGetValuesAndSharePlusLevel(_settings._level);
    }

    public void OnReplayVidButtonPressed()
    {
        AdMobAndroid.destroyBanner();
        // Sets flags in the shared parameter table before loading StoryScene, which is where they
        // are read.
        SceneChangeParameters._parameters.Add("fromStoryScene", true);
        SceneChangeParameters._parameters.Add("fromStorySceneIntro", true);
        Application.LoadLevel("StoryScene");
    }

    public void OnReplayVidOutroButtonPressed()
    {
        AdMobAndroid.destroyBanner();
        SceneChangeParameters._parameters.Add("fromStoryScene", true);
        // The outro replay sets "fromStorySceneOutro" to false, unlike the intro replay, which
        // stores true for its own flag.
        SceneChangeParameters._parameters.Add("fromStorySceneOutro", false);
        Application.LoadLevel("StoryScene");
    }
}
