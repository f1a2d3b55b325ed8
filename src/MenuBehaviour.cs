/*
 * Handles a simple menu. Escape quits the app. Each savegame button records its slot and then
 * loads the selection scene.
 */
using UnityEngine;

public class MenuBehaviour : MonoBehaviour
{
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void OnStart()
    {
        LoadingIndicatorHelper.ShowIndicator(string.Empty, "Loading...");

        Application.LoadLevel("SelectScene");
    }

    public void OnLoadSavegame0()
    {
        // The static save index and the "playerSlot" scene parameter are both set, as an int and
        // as a string, before the scene change.
        SavedProgress._saveIndex = 0;
        SceneChangeParameters._parameters["playerSlot"] = "0";
        OnStart();
    }

    public void OnLoadSavegame1()
    {
        SavedProgress._saveIndex = 1;
        SceneChangeParameters._parameters["playerSlot"] = "1";
        OnStart();
    }

    public void OnLoadSavegame2()
    {
        SavedProgress._saveIndex = 2;
        SceneChangeParameters._parameters["playerSlot"] = "2";
        OnStart();
    }
}
