/*
 * Starts a configured scene through the menu manager and passes on its parameters. It also opens
 * the achievement and leaderboard views.
 */
using System.Collections.Generic;

using UnityEngine;

public class StartSceneBehaviour : MonoBehaviour
{
    public string _scene;

    public List<LevelChangeParameters> _parameters;

    public void OnPressed()
    {
        Debug.Log("OnPress Button");

        MenuManagerBehaviour menuManager = (MenuManagerBehaviour)FindObjectOfType(typeof(MenuManagerBehaviour));

        // A new "fromScene" entry is appended on each press. StartScene writes the entries in
        // order, so the last one wins.
        _parameters.Add(new LevelChangeParameters("fromScene", Application.loadedLevelName));

        menuManager.StartScene(_scene, _parameters);
	}

    public void ShowAchievements()
    {
        GPGLevelBehaviour.ShowAchievements();
    }

    public void ShowLeaderboards()
    {
        GPGLevelBehaviour.ShowLeaderboards();
    }
}
